namespace WebAlvetor.FlashEngine {
	/// <summary>A colour with a start and an end value in a morph; each channel is interpolated.</summary>
	internal struct RatioColor {

		public Argb Value0;
		public Argb Value1;

		public Argb Interpolate(ushort ratio) {
			return Argb.FromArgb(
				RatioMath.Interpolate(ratio, Value0.A, Value1.A),
				RatioMath.Interpolate(ratio, Value0.R, Value1.R),
				RatioMath.Interpolate(ratio, Value0.G, Value1.G),
				RatioMath.Interpolate(ratio, Value0.B, Value1.B));
		}
	}
}
