/*
 * Makes script Error objects: a first argument other than undefined is stored as the message, then
 * the error is pushed as the result.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The Error constructor function.</summary>
	public sealed class ErrorConstructorFunction : ConstructorFunction
	{
		public ErrorConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 1)
		{
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			var error = new SwfError(context.GlobalObject);
			if (args.Length > 0) {
				args.Get(context, 0, out var message);
				if (message != Undefined.Instance) {
					var failure = error.Put(context, VM2Data.SwfError_message, message);
					// If storing the message fails, the error object is dropped; a silent failure
					// pushes undefined in its place.
					if (failure != null)
						return context.PushUndefinedIfSilent(failure);
				}
			}
			return context.Push(error);
		}
	}
}
