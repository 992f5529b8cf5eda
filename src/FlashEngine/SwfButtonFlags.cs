namespace WebAlvetor.FlashEngine {
	/// <summary>The flags byte of DefineButton2.</summary>
	internal struct SwfButtonFlags {
		public byte RawByte;

		/// <summary>Whether the button acts as a menu (tracks the mouse while pressed outside).</summary>
		public bool TrackAsMenu {
			get { return (RawByte & 1) != 0; }
		}
	}
}
