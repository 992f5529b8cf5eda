/*
 * Gives TextField its class name and defines its prototype: a TextField with no constructor that
 * receives the display properties when it is built.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	internal abstract partial class SwfData
	{
		public partial class TextField
		{
			public override string Class => "TextField";

			/// <summary>TextField.prototype: the display properties every text field has.</summary>
			internal sealed class TextFieldPrototype : TextField
			{
				public TextFieldPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype) :
					base(info, objectPrototype, null)
				{
					DisplayProperties.AddPropertiesTo(info, funcPrototype, this);
				}
			}
		}
	}
}
