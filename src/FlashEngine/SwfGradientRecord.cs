namespace WebAlvetor.FlashEngine {
	/// <summary>One gradient stop: its position (0 to 255 along the gradient) and colour.</summary>
	internal struct SwfGradientRecord {

		public byte Ratio;
		public Argb Color;
	}
}
