namespace WebAlvetor.FlashEngine {
	/// <summary>The paragraph alignment of an edit text.</summary>
	internal enum SwfStringAlignment : byte {
		Left = 0,
		Right = 1,
		Center = 2,
		Justify = 3,
	}
}
