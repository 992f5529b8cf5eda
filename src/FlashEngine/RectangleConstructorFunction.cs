using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The Rectangle constructor function. new makes a plain object of the class prototype.</summary>
	public sealed class RectangleConstructorFunction : ConstructorFunction
	{
		public RectangleConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 0)
		{
		}
	}
}
