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
	}
}
