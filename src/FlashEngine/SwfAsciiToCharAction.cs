/*
 * Executes AsciiToChar. It pops a number, turns it into one UTF-16 character, and pushes that
 * character as a string. A failed pop is passed to PushUndefinedIfSilent.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a character code and pushes the one-character string.</summary>
	internal sealed class SwfAsciiToCharAction : SwfAction {

		public SwfAsciiToCharAction() { }

		public override string ToString() {
			return "[AsciiToChar]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.AsciiToChar; }
		}

		public override SwfData Execute(SwfContext context) {
			double code;
			var error = context.PopDouble(out code);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// The ushort cast keeps the low 16 bits of the integer, so 65601 becomes code 65.
			return context.Push(((char)(ushort)SwfContext.DoubleToInt32(code)).ToString());
		}
	}
}
