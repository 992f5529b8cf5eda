namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	/// <summary>A single-precision number, as a push record can hold.</summary>
	public sealed class Single : Number
	{
		public float Value;

		public Single() { }
		public Single(float v) { Value = v; }

		public override SwfDataType DataType => SwfDataType.Single;
		public override double DoubleValue => Value;
	}
}
