/*
 * Represents the script boolean primitive with exactly two shared instances, so From returns True
 * or False instead of allocating and any two equal Booleans are the same object. Conversions give
 * 1 or 0 and "true" or "false", and boxing makes a new BooleanObject each time.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>A boolean value; the two instances are shared (see From).</summary>
	public sealed class Boolean : Primitive
	{
		public static readonly Boolean True = new Boolean(true);
		public static readonly Boolean False = new Boolean(false);

		public readonly bool Value;

		Boolean(bool value) { Value = value; }

		public static Boolean From(bool value)
		{
			return value ? True : False;
		}

		public override SwfDataType DataType => SwfDataType.Boolean;
		public override String TypeName => new String("boolean");

		public override bool ToBoolean()
		{
			return Value;
		}

		public override string _ToString(GlobalObject global)
		{
			return Value ? "true" : "false";
		}

		public override double ToDouble(GlobalObject global)
		{
			return Value ? 1.0 : 0.0;
		}

		public override SwfData? ToObject(GlobalObject global, out Object outV)
		{
			// The null return signals no error; the wrapper is handed back through outV.
			outV = new BooleanObject(global, Value);
			return null;
		}
	}
}
