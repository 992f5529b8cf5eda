/*
 * Pops a value as a string and pushes its length in UTF-16 code units, so a character outside the
 * basic plane counts as two.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a string and pushes its length in characters.</summary>
	internal sealed class SwfMbStringLengthAction : SwfAction {

		public SwfMbStringLengthAction() { }

		public override string ToString() {
			return "[MbStringLength]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.MbStringLength; }
		}

		public override SwfData Execute(SwfContext context) {
			string s;
			var error = context.PopString(out s);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(s.Length);
		}
	}
}
