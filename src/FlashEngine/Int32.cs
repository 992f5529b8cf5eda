namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>A 32-bit integer number.</summary>
	public sealed class Int32 : Number
	{
		/// <summary>Shared zero; its Value is public and must never be changed.</summary>
		public static readonly Int32 Zero = new Int32(0);

		public int Value;

		public Int32() { }
		public Int32(int v) { Value = v; }

		public override SwfDataType DataType => SwfDataType.Int32;
		public override double DoubleValue => Value;

		public override int ToInt32()
		{
			return Value;
		}

		public override bool TryToInteger(out int outV)
		{
			outV = Value;
			return true;
		}

		public override bool TryTruncateToInt32(out int outV)
		{
			outV = Value;
			return true;
		}
	}
}
