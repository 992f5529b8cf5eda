/*
 * Wraps a double as a script number value, reporting its data type as Double and giving its raw
 * value through DoubleValue.
 */
namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>A double-precision number.</summary>
	public sealed class Double : Number
	{
		public static readonly Double NaN = new Double(double.NaN);
		public static readonly Double PositiveInfinity = new Double(double.PositiveInfinity);
		public static readonly Double NegativeInfinity = new Double(double.NegativeInfinity);

		public double Value;

		/// <summary>
		/// A new instance holds 0.0 until Value is set.
		/// </summary>
		public Double() { }
		public Double(double v) { Value = v; }

		public override SwfDataType DataType => SwfDataType.Double;
		public override double DoubleValue => Value;
	}
}
