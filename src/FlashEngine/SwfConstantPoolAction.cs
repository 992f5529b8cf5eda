using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Defines the constant pool; the reader has already put the constants into the push actions, so it does nothing when run.</summary>
	internal sealed class SwfConstantPoolAction : SwfAction {
		public string[] Constants;

		public SwfConstantPoolAction() { }

		public override string ToString() {
			return "[ConstantPool]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.ConstantPool; }
		}

		public override SwfData Execute(SwfContext context) {
			return null;
		}
	}
}
