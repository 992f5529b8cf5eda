using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The BitmapData constructor function. new makes a plain object of the class prototype.</summary>
	public sealed class BitmapDataConstructorFunction : ConstructorFunction
	{
		public BitmapDataConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 0)
		{
		}
	}
}
