/*
 * Executes the And action. It pops two values, converts each with ToBoolean, and pushes the
 * result. A failed pop is passed to PushUndefinedIfSilent.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops two values and pushes whether both are true (SWF 4 logical and).</summary>
	internal sealed class SwfAndAction : SwfAction {

		public SwfAndAction() { }

		public override string ToString() {
			return "[And]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.And; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData a, b;
			var error = context.PopTwo(out a, out b);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// Both values are already popped, so the stack loses two entries even when a is false.
			return context.Push(a.ToBoolean() && b.ToBoolean());
		}
	}
}
