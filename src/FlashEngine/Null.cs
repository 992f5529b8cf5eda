/*
 * Holds the single null value of the engine and its conversions: false, the text "null", the
 * number 0, and a new plain object when an object is asked for.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>The null value: "null" as text, 0 as a number, false as a boolean.</summary>
	public sealed class Null : Primitive
	{
		public static readonly Null Instance = new Null();

		/// <summary>
		/// The constructor is private, so Instance is the only Null there is.
		/// </summary>
		Null() { }

		public override SwfDataType DataType => SwfDataType.Null;
		public override String TypeName => new String("null");

		public override bool ToBoolean()
		{
			return false;
		}

		public override string _ToString(GlobalObject global)
		{
			return "null";
		}

		public override double ToDouble(GlobalObject global)
		{
			return 0.0;
		}

		public override SwfData? ToObject(GlobalObject global, out Object outV)
		{
			// Gives a new empty object and no error, rather than failing.
			outV = new Object(global);
			return null;
		}
	}
}
