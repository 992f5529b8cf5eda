using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a shift count and a value and pushes the value shifted right with its sign.</summary>
	internal sealed class SwfBitRShiftAction : SwfAction {

		public SwfBitRShiftAction() { }

		public override string ToString() {
			return "[BitRShift]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.BitRShift; }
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
			return context.Push(x >> (y & 31));
		}
	}
}
