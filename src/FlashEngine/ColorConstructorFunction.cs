/*
 * Constructs Color objects. new ignores its arguments and makes an SwfColor with a null second
 * argument; calling Color without new reaches the same New through the base Call.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The Color constructor function.</summary>
	public sealed class ColorConstructorFunction : ConstructorFunction
	{
		public ColorConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 1)
		{
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			return context.Push(new SwfColor(context.GlobalObject, null));
		}
	}
}
