namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The kinds of colour transform: the three record kinds read from a movie and their
	/// double-precision counterparts.
	/// </summary>
	internal enum SwfColorTransformType {
		Rgb,
		Rgba,
		Matrix,
		RgbD,
		RgbaD,
		MatrixD,
	}
}
