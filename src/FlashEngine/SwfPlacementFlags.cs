namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// What a PlaceObject2 (one byte) or PlaceObject3 (two bytes) tag holds.
	/// </summary>
	internal struct SwfPlacementFlags {
		public ushort RawUInt16;

		public byte RawByte {
			get { return (byte)RawUInt16; }
			set { RawUInt16 = value; }
		}

		public bool HasClipActions { get { return (RawUInt16 & 0x80) != 0; } }
		public bool HasClipDepth { get { return (RawUInt16 & 0x40) != 0; } }
		public bool HasName { get { return (RawUInt16 & 0x20) != 0; } }
		public bool HasRatio { get { return (RawUInt16 & 0x10) != 0; } }
		public bool HasColorTransform { get { return (RawUInt16 & 0x08) != 0; } }
		public bool HasMatrix { get { return (RawUInt16 & 0x04) != 0; } }
		public bool HasCharacter { get { return (RawUInt16 & 0x02) != 0; } }
		/// <summary>The tag changes the character at its depth rather than placing a new one.</summary>
		public bool Move { get { return (RawUInt16 & 0x01) != 0; } }
		public bool HasFilters { get { return (RawUInt16 & 0x0100) != 0; } }
		public bool HasBlendMode { get { return (RawUInt16 & 0x0200) != 0; } }
		public bool HasCacheAsBitmap { get { return (RawUInt16 & 0x0400) != 0; } }
		public bool HasClassName { get { return (RawUInt16 & 0x0800) != 0; } }
		public bool HasImage { get { return (RawUInt16 & 0x1000) != 0; } }
	}
}
