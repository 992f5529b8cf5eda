/*
 * Pops a value as a string and pushes its length.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a string and pushes its length.</summary>
	internal sealed class SwfStringLengthAction : SwfAction {

		public SwfStringLengthAction() { }

		public override string ToString() {
			return "[StringLength]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.StringLength; }
		}

		public override SwfData Execute(SwfContext context) {
			string s;
			var error = context.PopString(out s);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// Length counts UTF-16 code units, so a character outside the basic plane counts as
			// two.
			return context.Push(s.Length);
		}
	}
}
