/*
 * Pops a number and pushes the one-character string with that character code.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>As AsciiToChar.</summary>
	internal sealed class SwfMbAsciiToCharAction : SwfAction {

		public SwfMbAsciiToCharAction() { }

		public override string ToString() {
			return "[MbAsciiToChar]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.MbAsciiToChar; }
		}

		public override SwfData Execute(SwfContext context) {
			double code;
			var error = context.PopDouble(out code);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// The number becomes an Int32 and is then cut to 16 bits, so 65601 (0x10041) gives
			// "A".
			return context.Push(((char)(ushort)SwfContext.DoubleToInt32(code)).ToString());
		}
	}
}
