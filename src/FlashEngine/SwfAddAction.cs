/*
 * Numeric add: pops two values, converts each to double through the context and pushes the sum, so
 * strings are not joined here. Any pop or conversion error returns through PushUndefinedIfSilent
 * before anything is pushed.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfAddAction : SwfAction {
		public SwfAddAction() : base() { }
		public override string ToString() {
			return Strings.TraceAdd;
		}
		public override SwfActionType ActionType {
			get { return SwfActionType.Add; }
		}
		public override SwfData Execute(SwfContext context) {
			SwfData a, b;
			SwfData ret = context.PopTwo(out a, out b);
			if (ret != null)
				return context.PushUndefinedIfSilent(ret);
			double d1, d2;
			ret = a.ToDouble(context, out d1);
			if (ret != null)
				return context.PushUndefinedIfSilent(ret);
			ret = b.ToDouble(context, out d2);
			if (ret != null)
				return context.PushUndefinedIfSilent(ret);
			return context.Push(d1 + d2);
		}
	}
}
