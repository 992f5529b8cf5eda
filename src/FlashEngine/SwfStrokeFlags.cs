namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The flags of a LINESTYLE2 record: cap styles, join style, whether a fill follows, scaling
	/// and close behaviour. RawUInt16 holds the two bytes as read little-endian: the first byte
	/// (start cap, join, fill, scaling, hinting) is the low one.
	/// </summary>
	internal struct SwfStrokeFlags {
		public ushort RawUInt16;

		/// <summary>The start cap: 0 round, 1 none, 2 square.</summary>
		public int StartCap {
			get { return (RawUInt16 >> 6) & 3; }
		}

		/// <summary>The join: 0 round, 1 bevel, 2 miter (then a miter limit follows).</summary>
		public int Join {
			get { return (RawUInt16 >> 4) & 3; }
		}

		/// <summary>Whether a fill style follows in place of a colour.</summary>
		public bool HasFill {
			get { return (RawUInt16 & 0x08) != 0; }
		}

		public bool NoHScale {
			get { return (RawUInt16 & 0x04) != 0; }
		}

		public bool NoVScale {
			get { return (RawUInt16 & 0x02) != 0; }
		}

		public bool PixelHinting {
			get { return (RawUInt16 & 0x01) != 0; }
		}

		public bool NoClose {
			get { return (RawUInt16 & 0x0400) != 0; }
		}

		/// <summary>The end cap: 0 round, 1 none, 2 square.</summary>
		public int EndCap {
			get { return (RawUInt16 >> 8) & 3; }
		}
	}
}
