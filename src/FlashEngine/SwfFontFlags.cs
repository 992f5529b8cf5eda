/*
 * Decodes the one-byte flag field of a DefineFont2 or DefineFont3 tag into named bits, from
 * HasLayout at 0x80 down to Bold at 0x01.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>The flags of DefineFont2 and DefineFont3.</summary>
	internal struct SwfFontFlags {
		/// <summary>
		/// The byte as read; each property tests one bit, so 0x81 gives HasLayout and Bold true and
		/// all others false.
		/// </summary>
		public byte RawByte;

		public bool HasLayout { get { return (RawByte & 0x80) != 0; } }
		public bool ShiftJis { get { return (RawByte & 0x40) != 0; } }
		public bool SmallText { get { return (RawByte & 0x20) != 0; } }
		public bool Ansi { get { return (RawByte & 0x10) != 0; } }
		public bool WideOffset { get { return (RawByte & 0x08) != 0; } }
		public bool WideCode { get { return (RawByte & 0x04) != 0; } }
		public bool Italic { get { return (RawByte & 0x02) != 0; } }
		public bool Bold { get { return (RawByte & 0x01) != 0; } }
	}
}
