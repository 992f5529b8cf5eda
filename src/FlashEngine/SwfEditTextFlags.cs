/*
 * Reads the DefineEditText flag bits out of one 16-bit value in which the first flag byte sits in
 * the low 8 bits and the second in the high 8. Each property tests a single mask, and the first
 * flag of each byte is that byte's top bit.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>The flags of DefineEditText.</summary>
	internal struct SwfEditTextFlags {
		/// <summary>
		/// For example, 0x4080 gives HasText (0x0080) and AutoSize (0x4000), with every other flag
		/// false.
		/// </summary>
		public ushort RawUInt16;

		// first byte
		public bool HasText { get { return (RawUInt16 & 0x0080) != 0; } }
		public bool WordWrap { get { return (RawUInt16 & 0x0040) != 0; } }
		public bool Multiline { get { return (RawUInt16 & 0x0020) != 0; } }
		public bool Password { get { return (RawUInt16 & 0x0010) != 0; } }
		public bool ReadOnly { get { return (RawUInt16 & 0x0008) != 0; } }
		public bool HasColor { get { return (RawUInt16 & 0x0004) != 0; } }
		public bool HasMaxLength { get { return (RawUInt16 & 0x0002) != 0; } }
		public bool HasFont { get { return (RawUInt16 & 0x0001) != 0; } }
		// second byte
		public bool HasFontClass { get { return (RawUInt16 & 0x8000) != 0; } }
		public bool AutoSize { get { return (RawUInt16 & 0x4000) != 0; } }
		public bool HasLayout { get { return (RawUInt16 & 0x2000) != 0; } }
		public bool NoSelect { get { return (RawUInt16 & 0x1000) != 0; } }
		public bool Border { get { return (RawUInt16 & 0x0800) != 0; } }
		public bool WasStatic { get { return (RawUInt16 & 0x0400) != 0; } }
		public bool Html { get { return (RawUInt16 & 0x0200) != 0; } }
		public bool UseOutlines { get { return (RawUInt16 & 0x0100) != 0; } }
	}
}
