/*
 * Builds the Boolean wrapper class. NewBooleanPrototype makes the prototype, itself a
 * BooleanObject whose Value stays false, and attaches valueOf and toString to it. Each of those
 * two raises a type error instead of converting when this is not a BooleanObject.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>A Boolean wrapper object (new Boolean(x)); valueOf gives the boolean back.</summary>
	public partial class BooleanObject : Object
	{
		public readonly bool Value;

		/// <summary>
		/// Used for the prototype; Value keeps its default of false.
		/// </summary>
		protected BooleanObject(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		/// <summary>
		/// Instances link to the global Boolean prototype and constructor, so they inherit valueOf
		/// and toString from it.
		/// </summary>
		public BooleanObject(GlobalObject global, bool value) : base(global.ConstructInfo, global.BooleanPrototype, global.BooleanConstructor)
		{
			Value = value;
		}

		public override string Class => "Boolean";

		public static BooleanObject NewBooleanPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			var prototype = new BooleanObject(info, objectPrototype, null);
			prototype.AddProperty("valueOf", new Function.DelegateFunction(info, funcPrototype, __ValueOf, 0), PropertyAttributes.DefaultMethod);
			prototype.AddProperty("toString", new Function.DelegateFunction(info, funcPrototype, __ToString, 0), PropertyAttributes.DefaultMethod);
			return prototype;
		}

		static SwfData __ValueOf(SwfContext context, ref CallArgs args)
		{
			var obj = GetNativeObject<BooleanObject>(args.Object);
			// A null result from GetNativeObject leads to a type error naming Boolean and valueOf;
			// otherwise the stored bool is pushed.
			return obj == null ? context.NewTypeErrorInMember(true, "Boolean", "valueOf") : context.Push(obj.Value);
		}

		static SwfData __ToString(SwfContext context, ref CallArgs args)
		{
			var obj = GetNativeObject<BooleanObject>(args.Object);
			return obj == null ? context.NewTypeErrorInMember(true, "Boolean", "toString") : context.Push(obj.Value ? "true" : "false");
		}
	}
}
