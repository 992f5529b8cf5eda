namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The movie header: signature (compressed or not), version and file length, then the frame
	/// bounds in twips, frame rate (8.8 fixed) and frame count.
	/// </summary>
	internal struct SwfHeader {

		public bool Compressed;
		public byte Version;
		public uint MovieLength;
		public RectI FrameBounds;
		public UFixed16 FrameRate;
		public ushort FrameCount;
	}
}
