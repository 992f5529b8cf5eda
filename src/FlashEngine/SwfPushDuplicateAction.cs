/*
 * Pushes a second copy of the top stack value.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pushes the top value again.</summary>
	internal sealed class SwfPushDuplicateAction : SwfAction {

		public SwfPushDuplicateAction() { }

		public override string ToString() {
			return "[PushDuplicate]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.PushDuplicate; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData value;
			// If Peek gives an error, ?? returns it and nothing is pushed. Otherwise the peeked
			// value goes on again.
			return context.Peek(out value) ?? context.Push(value);
		}
	}
}
