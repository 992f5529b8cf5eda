namespace WebAlvetor.FlashEngine {
	/// <summary>Interpolation between the start (ratio 0) and end (ratio 65535) values of a morph.</summary>
	internal static class RatioMath {

		public const double MaxRatio = 65535.0;

		public static double Interpolate(ushort ratio, double v0, double v1) {
			return v0 + (v1 - v0) * (ratio / MaxRatio);
		}

		public static byte Interpolate(ushort ratio, byte v0, byte v1) {
			return (byte)(Interpolate(ratio, (double)v0, (double)v1) + 0.5);
		}
	
		/// <summary>A rectangle between two rectangles at the ratio, each side interpolated.</summary>
		public static RectD Interpolate(ushort ratio, RectI v0, RectI v1) {
			return new RectD(Interpolate(ratio, (double)v0.X, v1.X), Interpolate(ratio, (double)v0.Y, v1.Y), Interpolate(ratio, (double)v0.Width, v1.Width), Interpolate(ratio, (double)v0.Height, v1.Height));
		}
	}
}
