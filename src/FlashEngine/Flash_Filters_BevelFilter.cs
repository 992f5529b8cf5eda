using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// The script class BevelFilter: instances are plain objects of its prototype, which the
	/// constructor function of the same name makes.
	/// </summary>
	public partial class Flash_Filters_BevelFilter : Object
	{
		protected Flash_Filters_BevelFilter(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		/// <summary>The shared prototype of the class.</summary>
		public static Flash_Filters_BevelFilter NewBevelFilterPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			return new Flash_Filters_BevelFilter(info, objectPrototype, null);
		}

		public override string Class => "BevelFilter";
	}
}
