namespace WebAlvetor.FlashEngine {
	/// <summary>The fill style type byte of a fill style record.</summary>
	internal enum SwfFillStyleType : byte {
		Solid = 0x00,
		LinearGradient = 0x10,
		RadialGradient = 0x12,
		FocalGradient = 0x13,
		AntiAliasedBitmapTile = 0x40,
		AntiAliasedBitmap = 0x41,
		AliasedBitmapTile = 0x42,
		AliasedBitmap = 0x43,
	}
}
