/*
 * Pops two values, compares them strictly and pushes the boolean result; StrictEquals is static,
 * so it can be called without an action.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops two values and pushes whether they are the same type and value.</summary>
	internal sealed class SwfStrictEqualsAction : SwfAction {

		public SwfStrictEqualsAction() { }

		public override string ToString() {
			return "[StrictEquals]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.StrictEquals; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData a, b;
			var error = context.PopTwo(out a, out b);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(StrictEquals(context, a, b));
		}

		/// <summary>
		/// Numbers compare by double value, so NaN never equals itself; strings compare by exact
		/// text and booleans by value. Any other pair, mixed types included, compares by reference,
		/// so the number 1 and the string "1" are unequal, and so are two distinct objects.
		/// </summary>
		public static bool StrictEquals(SwfContext context, SwfData a, SwfData b) {
			if (a is SwfData.Number && b is SwfData.Number)
				return ((SwfData.Number)a).DoubleValue == ((SwfData.Number)b).DoubleValue;
			if (a is SwfData.String && b is SwfData.String)
				return ((SwfData.String)a).Value == ((SwfData.String)b).Value;
			if (a is SwfData.Boolean && b is SwfData.Boolean)
				return ((SwfData.Boolean)a).Value == ((SwfData.Boolean)b).Value;
			return a == b;
		}
	}
}
