/*
 * Runs RandomNumber: the popped maximum, made an integer, bounds the random value that is pushed.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a maximum and pushes a random integer from 0 up to (not including) it.</summary>
	internal sealed class SwfRandomNumberAction : SwfAction {

		public SwfRandomNumberAction() { }

		public override string ToString() {
			return "[RandomNumber]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.RandomNumber; }
		}

		public override SwfData Execute(SwfContext context) {
			double max;
			var error = context.PopDouble(out max);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			int n = SwfContext.DoubleToInt32(max);
			// A maximum of 0 or less pushes 0, since Random.Next throws for a negative bound; a
			// maximum of 5 pushes 0 to 4.
			return context.Push(n <= 0 ? 0 : context.Random.Next(n));
		}
	}
}
