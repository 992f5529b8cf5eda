/*
 * Implements new Date. With no argument the time is the current moment; otherwise the first
 * argument, converted to a number, is taken as milliseconds since 1970 UTC.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The Date constructor function: new Date() is now, new Date(ms) that time.</summary>
	public sealed class DateConstructorFunction : ConstructorFunction
	{
		public DateConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 0)
		{
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			// The current time is read before the argument, so it also stands in when the argument
			// is missing.
			double time = Date.Now();
			if (args.Length > 0) {
				var error = args.Get(context, 0, out var data);
				if (error == null)
					error = data.ToDouble(context, out time);
				// A conversion error stops construction; PushUndefinedIfSilent decides what is
				// pushed instead.
				if (error != null)
					return context.PushUndefinedIfSilent(error);
			}
			return context.Push(new Date(context.GlobalObject, time));
		}
	}
}
