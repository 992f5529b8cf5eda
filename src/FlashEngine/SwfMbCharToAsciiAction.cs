/*
 * Pops a value as a string and pushes the UTF-16 code of its first character.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>As CharToAscii.</summary>
	internal sealed class SwfMbCharToAsciiAction : SwfAction {

		public SwfMbCharToAsciiAction() { }

		public override string ToString() {
			return "[MbCharToAscii]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.MbCharToAscii; }
		}

		public override SwfData Execute(SwfContext context) {
			string s;
			var error = context.PopString(out s);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// An empty string pushes 0. Only the first code unit is read, so a surrogate pair
			// gives its high surrogate.
			return context.Push(s.Length == 0 ? 0 : (int)s[0]);
		}
	}
}
