/*
 * Wraps a double in a script object whose prototype is Number.prototype. The prototype's valueOf
 * and toString read the wrapped value back, and since an object's ToPrimitive calls valueOf first
 * for a number hint, arithmetic on a wrapper sees the number.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>A Number wrapper object (new Number(x)); valueOf gives the number back.</summary>
	public partial class NumberObject : Object
	{
		public readonly double Value;

		/// <summary>
		/// Used by NewNumberPrototype; the prototype's own Value is left at 0.
		/// </summary>
		protected NumberObject(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		public NumberObject(GlobalObject global, double value) : base(global.ConstructInfo, global.NumberPrototype, global.NumberConstructor)
		{
			Value = value;
		}

		public override string Class => "Number";

		public static NumberObject NewNumberPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			var prototype = new NumberObject(info, objectPrototype, null);
			// Both methods are DontEnum and DontDelete, so for-in skips them and script delete
			// leaves them.
			prototype.AddProperty("valueOf", new Function.DelegateFunction(info, funcPrototype, __ValueOf, 0), PropertyAttributes.DefaultMethod);
			prototype.AddProperty("toString", new Function.DelegateFunction(info, funcPrototype, __ToString, 0), PropertyAttributes.DefaultMethod);
			return prototype;
		}

		static SwfData __ValueOf(SwfContext context, ref CallArgs args)
		{
			// GetNativeObject also accepts a script subclass instance whose NativeSuperObject is a
			// NumberObject; any other this gives a TypeError.
			var obj = GetNativeObject<NumberObject>(args.Object);
			return obj == null ? context.NewTypeErrorInMember(true, "Number", "valueOf") : context.Push(obj.Value);
		}

		static SwfData __ToString(SwfContext context, ref CallArgs args)
		{
			var obj = GetNativeObject<NumberObject>(args.Object);
			// Uses the same formatting as Number's _ToString, so a wrapper and its primitive print
			// alike.
			return obj == null ? context.NewTypeErrorInMember(true, "Number", "toString") : context.Push(SwfContext.DoubleToString(obj.Value));
		}
	}
}
