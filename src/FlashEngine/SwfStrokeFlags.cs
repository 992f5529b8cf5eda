namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The flags of a LINESTYLE2 record: cap styles, join style, whether a fill follows, scaling
	/// and close behaviour.
	/// </summary>
	internal struct SwfStrokeFlags {
		public ushort RawUInt16;

		/// <summary>The start cap: 0 round, 1 none, 2 square.</summary>
		public int StartCap {
			get { return (RawUInt16 >> 14) & 3; }
		}

		/// <summary>The join: 0 round, 1 bevel, 2 miter (then a miter limit follows).</summary>
		public int Join {
			get { return (RawUInt16 >> 12) & 3; }
		}

		/// <summary>Whether a fill style follows in place of a colour.</summary>
		public bool HasFill {
			get { return (RawUInt16 & 0x0800) != 0; }
		}

		public bool NoHScale {
			get { return (RawUInt16 & 0x0400) != 0; }
		}

		public bool NoVScale {
			get { return (RawUInt16 & 0x0200) != 0; }
		}

		public bool PixelHinting {
			get { return (RawUInt16 & 0x0100) != 0; }
		}

		public bool NoClose {
			get { return (RawUInt16 & 0x0004) != 0; }
		}

		/// <summary>The end cap: 0 round, 1 none, 2 square.</summary>
		public int EndCap {
			get { return RawUInt16 & 3; }
		}
	}
}
