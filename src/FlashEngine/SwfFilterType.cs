namespace WebAlvetor.FlashEngine {
	/// <summary>The filter ids of a filter list in a place-object or button record.</summary>
	internal enum SwfFilterType : byte {
		DropShadow = 0,
		Blur = 1,
		Glow = 2,
		Bevel = 3,
		GradientGlow = 4,
		Convolution = 5,
		ColorMatrix = 6,
		GradientBevel = 7,
	}
}
