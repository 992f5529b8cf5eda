using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// The script class StyleSheet: instances are plain objects of its prototype, which the
	/// constructor function of the same name makes.
	/// </summary>
	public partial class TextField_StyleSheet : Object
	{
		protected TextField_StyleSheet(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		/// <summary>The shared prototype of the class.</summary>
		public static TextField_StyleSheet NewStyleSheetPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			return new TextField_StyleSheet(info, objectPrototype, null);
		}

		public override string Class => "StyleSheet";
	}
}
