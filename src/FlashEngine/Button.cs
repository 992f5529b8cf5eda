using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// The script class Button: instances are plain objects of its prototype, which the
	/// constructor function of the same name makes.
	/// </summary>
	public partial class Button : Object
	{
		protected Button(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		/// <summary>The shared prototype of the class.</summary>
		public static Button NewButtonPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			var prototype = new Button(info, objectPrototype, null);
			// The display properties (_x, _y, _alpha, ...) are accessors on the prototype.
			DisplayProperties.AddContainerPropertiesTo(info, funcPrototype, prototype);
			return prototype;
		}

		public override string Class => "Button";
	}
}
