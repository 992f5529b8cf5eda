/*
 * Runs new Array. A single numeric argument sets the length, filling the array with holes; any
 * other argument list becomes the elements in order. So new Array(3) gives three holes, while new
 * Array("3") gives one element.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The Array constructor function.</summary>
	public sealed class ArrayConstructorFunction : ConstructorFunction
	{
		public ArrayConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 1)
		{
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			var array = new Array(context.GlobalObject);
			if (args.Length == 1) {
				args.Get(context, 0, out var first);
				if (first is Number number) {
					// This goes through Array.Put, so a negative or oversized length is silently
					// ignored and an empty array is pushed.
					var error = array.Put(context, "length", number);
					return error != null ? context.PushUndefinedIfSilent(error) : context.Push(array);
				}
			}
			for (int i = 0; i < args.Length; i++) {
				args.Get(context, i, out var value);
				array.Elements.Add(value);
			}
			return context.Push(array);
		}
	}
}
