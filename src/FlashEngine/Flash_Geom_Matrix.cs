using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// The script class Matrix: instances are plain objects of its prototype, which the
	/// constructor function of the same name makes.
	/// </summary>
	public partial class Flash_Geom_Matrix : Object
	{
		protected Flash_Geom_Matrix(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
		{
		}

		/// <summary>The shared prototype of the class.</summary>
		public static Flash_Geom_Matrix NewMatrixPrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
		{
			return new Flash_Geom_Matrix(info, objectPrototype, null);
		}

		public override string Class => "Matrix";
	}
}
