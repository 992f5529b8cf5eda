namespace WebAlvetor.FlashEngine {
	/// <summary>A 16-bit value of a morph shape: in the start shape (Value0) and the end shape (Value1).</summary>
	internal struct RatioUInt16 {
		public ushort Value0;
		public ushort Value1;

		/// <summary>The value at the ratio (0 start, 65535 end).</summary>
		public double Interpolate(ushort ratio) {
			return Value0 + (Value1 - Value0) * (ratio / RatioMath.MaxRatio);
		}
	}
}
