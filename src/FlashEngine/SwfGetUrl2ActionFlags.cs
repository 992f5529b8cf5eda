namespace WebAlvetor.FlashEngine {
	/// <summary>The flags of GetURL2: how variables are sent and whether the target is a clip or the URL is loaded as variables.</summary>
	internal struct SwfGetUrl2ActionFlags {
		public byte RawByte;

		/// <summary>0 none, 1 GET, 2 POST.</summary>
		public int SendVarsMethod { get { return RawByte >> 6; } }
		public bool LoadTargetFlag { get { return (RawByte & 0x02) != 0; } }
		public bool LoadVariablesFlag { get { return (RawByte & 0x01) != 0; } }
	}
}
