using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// The script class BitmapData: instances are plain objects of its prototype, which the
	/// constructor function of the same name makes.
	/// </summary>
	public partial class Flash_Display_BitmapData : Object
	{
		protected Flash_Display_BitmapData(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		/// <summary>The shared prototype of the class.</summary>
		public static Flash_Display_BitmapData NewBitmapDataPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			return new Flash_Display_BitmapData(info, objectPrototype, null);
		}

		public override string Class => "BitmapData";
	}
}
