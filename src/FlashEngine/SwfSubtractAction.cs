/*
 * Implements the subtract action: it pops two operands, converts each to a double and pushes left
 * minus right. A pop or conversion error is passed to PushUndefinedIfSilent, and that call's
 * result is returned instead.
 */
using System.Runtime.CompilerServices;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfSubtractAction : SwfAction {

		public SwfSubtractAction() {
		}

		public override string ToString() {
			return am.bkh(-0x19138F86);
		}

		public sealed override SwfActionType ActionType {
			get {
				return SwfActionType.Subtract;
			}
		}

		public sealed override SwfData Execute(SwfContext context) {
			SwfData right, left;
			SwfData error = context.PopTwo(out left, out right);
			if (error != null) {
				return context.PushUndefinedIfSilent(error);
			}

			double l;
			error = left.ToDouble(context, out l);
			if (error != null) {
				return context.PushUndefinedIfSilent(error);
			}

			double r;
			error = right.ToDouble(context, out r);
			if (error != null) {
				return context.PushUndefinedIfSilent(error);
			}

			return context.Push(l - r);
		}
	}
}
