namespace WebAlvetor.FlashEngine {
	/// <summary>The flags byte of DefineShape4 and DefineMorphShape2 (scaling and non-scaling strokes).</summary>
	internal struct SwfStrokeInfoFlags {
		public byte RawByte;

		public bool UsesNonScalingStrokes {
			get { return (RawByte & 2) != 0; }
		}

		public bool UsesScalingStrokes {
			get { return (RawByte & 1) != 0; }
		}
	}
}
