/*
 * Handles the String constructor in its two roles. A plain call pushes the text of its first
 * argument. new wraps that text in a String object. With no argument, both use the empty string.
 * If the conversion fails, the error goes to PushUndefinedIfSilent and its result is returned.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The String constructor function.</summary>
	public sealed class StringConstructorFunction : ConstructorFunction
	{
		public StringConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 1)
		{
		}

		public override SwfData Call(SwfContext context, ref CallArgs args)
		{
			if (args.Length <= 0)
				return context.Push(string.Empty);
			args.Get(context, 0, out var value);
			var error = value._ToString(context, out var s);
			return error != null ? context.PushUndefinedIfSilent(error) : context.Push(s);
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			var s = string.Empty;
			if (args.Length > 0) {
				args.Get(context, 0, out var value);
				var error = value._ToString(context, out s);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
			}
			// The new object is created only after the conversion has succeeded.
			return context.Push(new StringObject(context.GlobalObject, s));
		}
	}
}
