namespace WebAlvetor.FlashEngine {
	/// <summary>The clip events a placed clip has scripts for (16 bits before version 6, 32 from it).</summary>
	internal struct SwfClipEventFlags {
		public uint RawUInt32;

		public ushort RawUInt16 {
			get { return (ushort)RawUInt32; }
			set { RawUInt32 = value; }
		}
	}
}
