using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops two values and pushes whether they are equal by the script's loose equality.</summary>
	internal sealed class SwfEquals2Action : SwfAction {

		public SwfEquals2Action() { }

		public override string ToString() {
			return "[Equals2]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Equals2; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData a, b;
			var error = context.PopTwo(out a, out b);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			bool result;
			error = LooseEquals(context, a, b, out result);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(result);
		}

		/// <summary>
		/// Loose equality: null and undefined equal each other; numbers, strings and booleans
		/// compare as numbers unless both are strings; objects equal only themselves, or a
		/// primitive equal to their primitive value.
		/// </summary>
		public static SwfData LooseEquals(SwfContext context, SwfData a, SwfData b, out bool result) {
			result = false;
			bool aNull = a == SwfData.Undefined.Instance || a == SwfData.Null.Instance;
			bool bNull = b == SwfData.Undefined.Instance || b == SwfData.Null.Instance;
			if (aNull || bNull) {
				result = aNull && bNull;
				return null;
			}
			var aObj = a as SwfData.Object;
			var bObj = b as SwfData.Object;
			if (aObj != null && bObj != null) {
				result = aObj == bObj;
				return null;
			}
			SwfData.Primitive pa, pb;
			var error = a.ToPrimitive(context, SwfDataType.Number, out pa);
			if (error != null)
				return error;
			error = b.ToPrimitive(context, SwfDataType.Number, out pb);
			if (error != null)
				return error;
			if (pa is SwfData.String && pb is SwfData.String) {
				result = pa._ToString(context.GlobalObject) == pb._ToString(context.GlobalObject);
				return null;
			}
			result = pa.ToDouble(context.GlobalObject) == pb.ToDouble(context.GlobalObject);
			return null;
		}
	}
}
