namespace WebAlvetor.FlashEngine {
	/// <summary>A byte with a start and an end value in a morph.</summary>
	internal struct RatioByte {

		public byte Value0;
		public byte Value1;

		public byte Interpolate(ushort ratio) {
			return RatioMath.Interpolate(ratio, Value0, Value1);
		}
	}
}
