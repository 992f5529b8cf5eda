namespace WebAlvetor.FlashEngine {
	/// <summary>An 8.8 fixed value of a morph shape: in the start shape and the end shape.</summary>
	internal struct RatioFixed16 {
		public Fixed16 Value0;
		public Fixed16 Value1;

		public float Interpolate(ushort ratio) {
			return Value0.Float + (Value1.Float - Value0.Float) * (ratio / 65535.0f);
		}
	}
}
