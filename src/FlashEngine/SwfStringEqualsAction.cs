/*
 * Turns two popped values into text and pushes whether they match character for character.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops two strings and pushes whether they are the same.</summary>
	internal sealed class SwfStringEqualsAction : SwfAction {

		public SwfStringEqualsAction() { }

		public override string ToString() {
			return "[StringEquals]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.StringEquals; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData a, b;
			var error = context.PopTwo(out a, out b);
			string x = null, y = null;
			if (error == null)
				error = a._ToString(context, out x);
			if (error == null)
				error = b._ToString(context, out y);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// CompareOrdinal compares UTF-16 code units, with no culture rules or case folding, so
			// "a" and "A" are unequal.
			return context.Push(string.CompareOrdinal(x, y) == 0);
		}
	}
}
