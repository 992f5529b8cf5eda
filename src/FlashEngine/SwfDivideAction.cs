using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops two numbers and pushes the first divided by the second (IEEE rules: x/0 is an infinity or NaN).</summary>
	internal sealed class SwfDivideAction : SwfAction {

		public SwfDivideAction() { }

		public override string ToString() {
			return "[Divide]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Divide; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData a, b;
			var error = context.PopTwo(out a, out b);
			double x = 0, y = 0;
			if (error == null)
				error = a.ToDouble(context, out x);
			if (error == null)
				error = b.ToDouble(context, out y);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(x / y);
		}
	}
}
