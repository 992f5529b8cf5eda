using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a clip path and makes that clip the target of the actions that follow.</summary>
	internal sealed class SwfSetTarget2Action : SwfAction {

		public SwfSetTarget2Action() { }

		public override string ToString() {
			return "[SetTarget2]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.SetTarget2; }
		}

		public override SwfData Execute(SwfContext context) {
			string path;
			var error = context.PopString(out path);
			return error ?? SwfSetTargetAction.SetTarget(context, path);
		}
	}
}
