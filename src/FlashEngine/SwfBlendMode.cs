namespace WebAlvetor.FlashEngine {
	/// <summary>The blend modes of PlaceObject3 and button records.</summary>
	internal enum SwfBlendMode : byte {
		Normal = 0,
		Normal1 = 1,
		Layer = 2,
		Multiply = 3,
		Screen = 4,
		Lighten = 5,
		Darken = 6,
		Difference = 7,
		Add = 8,
		Subtract = 9,
		Invert = 10,
		Alpha = 11,
		Erase = 12,
		Overlay = 13,
		HardLight = 14,
	}
}
