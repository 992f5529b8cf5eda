namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The condition flags of a DefineButton2 script: the state transitions it runs on (low nine
	/// bits) and the key it runs on (high seven bits).
	/// </summary>
	internal struct SwfButtonEventFlags {
		public ushort RawUInt16;

		public int NonKeyPressEventTypeFlags {
			get { return RawUInt16 & 0x1FF; }
		}

		public SwfKeyCode KeyCode {
			get { return (SwfKeyCode)(RawUInt16 >> 9); }
		}
	}
}
