using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a string and pushes the code of its first character (0 for an empty string).</summary>
	internal sealed class SwfCharToAsciiAction : SwfAction {

		public SwfCharToAsciiAction() { }

		public override string ToString() {
			return "[CharToAscii]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.CharToAscii; }
		}

		public override SwfData Execute(SwfContext context) {
			string s;
			var error = context.PopString(out s);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(s.Length == 0 ? 0 : (int)s[0]);
		}
	}
}
