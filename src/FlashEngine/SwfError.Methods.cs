/*
 * Error.prototype.toString: reads the message property of the this object and pushes it converted
 * to a string.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public partial class SwfError
	{
		/// <summary>Error.prototype.toString: the error's message property as text.</summary>
		static SwfData __ErrorPrototype_ToString(SwfContext context, ref CallArgs args)
		{
			var obj = args.Object;
			if (obj == null)
				return context.Push(VM2Strings.Error);
			var error = obj.Get(context, obj, VM2Data.SwfError_message, out var message, out _);
			// A failing property read or string conversion goes through PushUndefinedIfSilent.
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			error = message._ToString(context, out var text);
			return error != null ? context.PushUndefinedIfSilent(error) : context.Push(text);
		}
	}
}
