/*
 * Implements the BitXor script action. Execute pops two operands, converts each one to a 32-bit
 * integer and pushes their bitwise exclusive or. For example, 12 ^ 10 pushes 6.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops two values and pushes the bitwise exclusive or of their 32-bit integers.</summary>
	internal sealed class SwfBitXorAction : SwfAction {

		public SwfBitXorAction() { }

		public override string ToString() {
			return "[BitXor]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.BitXor; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData a, b;
			var error = context.PopTwo(out a, out b);
			int x = 0, y = 0;
			if (error == null)
				error = a.ToInt32(context, out x);
			if (error == null)
				error = b.ToInt32(context, out y);
			// A pop or conversion error skips the result and is handed to PushUndefinedIfSilent
			// instead.
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(x ^ y);
		}
	}
}
