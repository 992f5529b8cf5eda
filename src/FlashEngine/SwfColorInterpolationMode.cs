namespace WebAlvetor.FlashEngine {
	/// <summary>The colour space gradient stops are interpolated in.</summary>
	internal enum SwfColorInterpolationMode {
		SRgbLinearInterpolation = 0,
		ScRgbLinearInterpolation = 1,
	}
}
