using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The DropShadowFilter constructor function. new makes a plain object of the class prototype.</summary>
	public sealed class DropShadowFilterConstructorFunction : ConstructorFunction
	{
		public DropShadowFilterConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 0)
		{
		}
	}
}
