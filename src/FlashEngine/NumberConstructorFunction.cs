/*
 * Implements Number(x) as a conversion and new Number(x) as a wrapper object; both read only the
 * first argument and push their result on the context stack.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The Number constructor function.</summary>
	public sealed class NumberConstructorFunction : ConstructorFunction
	{
		public NumberConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 1)
		{
		}

		public override SwfData Call(SwfContext context, ref CallArgs args)
		{
			// Number() with no arguments gives 0, not NaN.
			if (args.Length <= 0)
				return context.Push(0.0);
			args.Get(context, 0, out var value);
			// A failed conversion, such as an error from an object's valueOf, is passed to
			// PushNaNIfSilent instead of pushing a value.
			var error = value.ToDouble(context, out var d);
			return error != null ? context.PushNaNIfSilent(error) : context.Push(d);
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			double d = 0.0;
			if (args.Length > 0) {
				args.Get(context, 0, out var value);
				var error = value.ToDouble(context, out d);
				// On a conversion error no wrapper is made.
				if (error != null)
					return context.PushUndefinedIfSilent(error);
			}
			return context.Push(new NumberObject(context.GlobalObject, d));
		}
	}
}
