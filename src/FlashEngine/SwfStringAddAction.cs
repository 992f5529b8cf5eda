/*
 * Turns the two popped values into text and pushes them joined.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops two strings and pushes them joined.</summary>
	internal sealed class SwfStringAddAction : SwfAction {

		public SwfStringAddAction() { }

		public override string ToString() {
			return "[StringAdd]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.StringAdd; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData a, b;
			var error = context.PopTwo(out a, out b);
			string x = null, y = null;
			// The deeper value is converted first and becomes the left part: with "ab" pushed
			// before "cd" the result is "abcd". The first failure skips the rest.
			if (error == null)
				error = a._ToString(context, out x);
			if (error == null)
				error = b._ToString(context, out y);
			// A failure pushes undefined only when the context treats the error as silent.
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(x + y);
		}
	}
}
