using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a shift count and a value and pushes the value shifted right without sign (a number from 0 to 2^32-1).</summary>
	internal sealed class SwfBitURShiftAction : SwfAction {

		public SwfBitURShiftAction() { }

		public override string ToString() {
			return "[BitURShift]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.BitURShift; }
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
			return context.Push((uint)x >> (y & 31));
		}
	}
}
