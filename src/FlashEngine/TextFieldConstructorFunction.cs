/*
 * The TextField constructor: new ignores its arguments and pushes a fresh TextField, and the
 * StyleSheet constructor is kept on it as a property.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// The TextField constructor function; TextField.StyleSheet is reached through it.
	/// </summary>
	public sealed class TextFieldConstructorFunction : ConstructorFunction
	{
		public TextFieldConstructorFunction(ConstructInfoT info, Function funcPrototype, Object prototype, Function styleSheetConstructor) : base(info, funcPrototype, prototype, 0)
		{
			AddProperty("StyleSheet", styleSheetConstructor, PropertyAttributes.DefaultMethod);
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			return context.Push(new TextField(context.GlobalObject));
		}
	}
}
