/*
 * Ends the running function, with the popped value as its result.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops the result of the function and ends it.</summary>
	internal sealed class SwfReturnAction : SwfAction {

		public SwfReturnAction() { }

		public override string ToString() {
			return "[Return]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Return; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData value;
			// A failed pop returns its error and Return is skipped; otherwise the context's Return
			// result becomes the action's result.
			return context.Pop(out value) ?? context.Return(value);
		}
	}
}
