/*
 * Shared base of number values: each subclass supplies only DoubleValue, and every conversion here
 * reads it.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>A number value, held as a double, a 32-bit integer or a single.</summary>
	public abstract class Number : Primitive
	{
		public abstract double DoubleValue { get; }

		public override String TypeName => new String("number");

		public override bool ToBoolean()
		{
			var d = DoubleValue;
			// NaN and both zeros are false; every other value, infinities included, is true.
			return d != 0.0 && !double.IsNaN(d);
		}

		public override string _ToString(GlobalObject global)
		{
			return SwfContext.DoubleToString(DoubleValue);
		}

		public override double ToDouble(GlobalObject global)
		{
			return DoubleValue;
		}

		public override SwfData? ToObject(GlobalObject global, out Object outV)
		{
			// Boxes the number in a new Number wrapper object and returns no error.
			outV = new NumberObject(global, DoubleValue);
			return null;
		}
	}
}
