/*
 * Implements Boolean called as a function, which yields a primitive, and with new, which yields a
 * wrapper object. In both cases a missing first argument means false and any later arguments are
 * ignored.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The Boolean constructor function.</summary>
	public sealed class BooleanConstructorFunction : ConstructorFunction
	{
		public BooleanConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 1)
		{
		}

		public override SwfData Call(SwfContext context, ref CallArgs args)
		{
			// Boolean() with no arguments gives false, not undefined.
			if (args.Length <= 0)
				return context.Push(false);
			args.Get(context, 0, out var value);
			return context.Push(value.ToBoolean());
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			var value = false;
			if (args.Length > 0) {
				args.Get(context, 0, out var arg);
				value = arg.ToBoolean();
			}
			return context.Push(new BooleanObject(context.GlobalObject, value));
		}
	}
}
