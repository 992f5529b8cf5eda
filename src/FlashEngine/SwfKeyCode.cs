namespace WebAlvetor.FlashEngine {
	/// <summary>The key of a key-press button event or clip event (a key code or a character).</summary>
	internal enum SwfKeyCode : byte {
		None = 0,
		Left = 1,
		Right = 2,
		Home = 3,
		End = 4,
		Insert = 5,
		Delete = 6,
		Backspace = 8,
		Enter = 13,
		Up = 14,
		Down = 15,
		PageUp = 16,
		PageDown = 17,
		Tab = 18,
		Escape = 19,
	}
}
