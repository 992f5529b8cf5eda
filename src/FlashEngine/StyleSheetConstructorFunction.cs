using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The StyleSheet constructor function. new makes a plain object of the class prototype.</summary>
	public sealed class StyleSheetConstructorFunction : ConstructorFunction
	{
		public StyleSheetConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype) : base(info, funcPrototype, prototype, 0)
		{
		}
	}
}
