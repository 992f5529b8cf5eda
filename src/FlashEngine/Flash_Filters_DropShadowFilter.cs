using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// The script class DropShadowFilter: instances are plain objects of its prototype, which the
	/// constructor function of the same name makes.
	/// </summary>
	public partial class Flash_Filters_DropShadowFilter : Object
	{
		protected Flash_Filters_DropShadowFilter(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		/// <summary>The shared prototype of the class.</summary>
		public static Flash_Filters_DropShadowFilter NewDropShadowFilterPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			return new Flash_Filters_DropShadowFilter(info, objectPrototype, null);
		}

		public override string Class => "DropShadowFilter";
	}
}
