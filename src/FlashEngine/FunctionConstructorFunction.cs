using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// The Function constructor. Functions cannot be made from text, so calling it gives a function
	/// that does nothing.
	/// </summary>
	public sealed class FunctionConstructorFunction : ConstructorFunction
	{
		public FunctionConstructorFunction(ConstructInfoT info, Function funcPrototype) : base(info, funcPrototype, funcPrototype, 1)
		{
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			var function = new Function(context.GlobalObject, 0);
			function.AddProperty("prototype", new Object(context.GlobalObject), PropertyAttributes.DontEnum);
			return context.Push(function);
		}
	}
}
