/*
 * Carries out the Decrement action: it pops the top value as a number and pushes that number less
 * one.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a number and pushes it less one.</summary>
	internal sealed class SwfDecrementAction : SwfAction {

		public SwfDecrementAction() { }

		public override string ToString() {
			return "[Decrement]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Decrement; }
		}

		public override SwfData Execute(SwfContext context) {
			double v;
			var error = context.PopDouble(out v);
			// When the conversion fails, the error goes to PushUndefinedIfSilent and no result is
			// pushed.
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(v - 1);
		}
	}
}
