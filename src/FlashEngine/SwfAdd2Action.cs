/*
 * Adds the top two stack values: if either primitive is a string, their string forms are joined;
 * otherwise both are converted to double and summed. A failed pop returns through
 * PushUndefinedIfSilent.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfAdd2Action : SwfAction {
		public SwfAdd2Action() : base() { }
		public override string ToString() {
			return Strings.TraceAdd2;
		}
		public override SwfActionType ActionType {
			get { return SwfActionType.Add2; }
		}
		public override SwfData Execute(SwfContext context) {
			SwfData.Primitive a, b;
			SwfData ret = context.PopTwoPrimitive(out a, out b, Strings.ErrorAdd2);
			if (ret != null)
				return context.PushUndefinedIfSilent(ret);
			if (a is SwfData.String || b is SwfData.String) {
				var str = a._ToString(context.GlobalObject) + b._ToString(context.GlobalObject);
				return context.Push(str);
			} else {
				var res = a.ToDouble(context.GlobalObject) + b.ToDouble(context.GlobalObject);
				return context.Push(res);
			}
		}
	}
}
