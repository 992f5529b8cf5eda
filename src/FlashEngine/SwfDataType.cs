namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The value types of a push action record (codes 0 to 9), and Number, the conversion hint
	/// used when operands are turned into primitives.
	/// </summary>
	internal enum SwfDataType : byte {
		String = 0,
		Single = 1,
		Null = 2,
		Undefined = 3,
		Register = 4,
		Boolean = 5,
		Double = 6,
		Int32 = 7,
		ConstantIndex8 = 8,
		ConstantIndex16 = 9,
		/// <summary>Not a push type: asks for a number when a value is made primitive.</summary>
		Number = 16,
	}
}
