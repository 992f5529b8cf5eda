using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The Point constructor function. new makes a plain object of the class prototype.</summary>
	public sealed class PointConstructorFunction : ConstructorFunction
	{
		public PointConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 0)
		{
		}
	}
}
