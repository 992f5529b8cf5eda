/*
 * The single undefined value: it is false as a boolean, and converts to a string and a number
 * through the global object, or to "undefined" and NaN when there is none; ToObject gives a new
 * plain object through outV and returns null.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>
	/// The undefined value; its string and number forms depend on the movie version (see
	/// VersionDependency).
	/// </summary>
	public sealed class Undefined : Primitive
	{
		public static readonly Undefined Instance = new Undefined();

		/// <summary>
		/// The private constructor keeps Instance the only value of this class.
		/// </summary>
		Undefined() { }

		public override SwfDataType DataType => SwfDataType.Undefined;
		public override String TypeName => new String("undefined");

		public override bool ToBoolean()
		{
			return false;
		}

		public override string _ToString(GlobalObject global)
		{
			return global == null ? "undefined" : global.UndefinedString;
		}

		public override double ToDouble(GlobalObject global)
		{
			return global == null ? double.NaN : global.UndefinedDouble;
		}

		public override SwfData? ToObject(GlobalObject global, out Object outV)
		{
			outV = new Object(global);
			return null;
		}
	}
}
