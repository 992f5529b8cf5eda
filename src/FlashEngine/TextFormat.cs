using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// The script class TextFormat: instances are plain objects of its prototype, which the
	/// constructor function of the same name makes.
	/// </summary>
	public partial class TextFormat : Object
	{
		protected TextFormat(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		/// <summary>The shared prototype of the class.</summary>
		public static TextFormat NewTextFormatPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			return new TextFormat(info, objectPrototype, null);
		}

		public override string Class => "TextFormat";
	}
}
