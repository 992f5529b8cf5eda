/*
 * Turns two popped values into text and pushes whether the deeper one sorts after the top one.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops two strings and pushes whether the first sorts after the second (by character code).</summary>
	internal sealed class SwfStringGreaterAction : SwfAction {

		public SwfStringGreaterAction() { }

		public override string ToString() {
			return "[StringGreater]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.StringGreater; }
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
			// The comparison uses code units, so "Z" (90) sorts before "a" (97), and "Z" then "a"
			// pushes false; pushing "b" before "a" gives true.
			return context.Push(string.CompareOrdinal(x, y) > 0);
		}
	}
}
