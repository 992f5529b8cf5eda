namespace WebAlvetor.FlashEngine {
	/// <summary>The flags of a button record: the states it shows in, filters and blend mode.</summary>
	internal struct SwfButtonRecordFlags {
		public byte RawByte;

		public bool HasBlendMode { get { return (RawByte & 0x20) != 0; } }
		public bool HasFilters { get { return (RawByte & 0x10) != 0; } }
		public bool StateHitTest { get { return (RawByte & 0x08) != 0; } }
		public bool StateDown { get { return (RawByte & 0x04) != 0; } }
		public bool StateOver { get { return (RawByte & 0x02) != 0; } }
		public bool StateUp { get { return (RawByte & 0x01) != 0; } }
	}
}
