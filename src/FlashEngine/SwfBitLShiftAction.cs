using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a shift count and a value and pushes the value shifted left (count taken modulo 32).</summary>
	internal sealed class SwfBitLShiftAction : SwfAction {

		public SwfBitLShiftAction() { }

		public override string ToString() {
			return "[BitLShift]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.BitLShift; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData a, b;
			var error = context.PopTwo(out a, out b);
			int x = 0, y = 0;
			if (error == null)
				error = a.ToInt32(context, out x);
			if (error == null)
				error = b.ToInt32(context, out y);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(x << (y & 31));
		}
	}
}
