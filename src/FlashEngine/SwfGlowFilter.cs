namespace WebAlvetor.FlashEngine {
	/// <summary>A glow: a blurred copy of the object in one colour, not offset.</summary>
	internal sealed class SwfGlowFilter : ISwfFilter {

		// fields
		public Argb Color;
		public Fixed32 BlurX;
		public Fixed32 BlurY;
		public Fixed16 Strength;
		public SwfFilterFlags FilterFlags;

		// methods
		public SwfGlowFilter() { }

		public SwfFilterType FilterType {
			get {
				return SwfFilterType.Glow;
			}
		}
	}
}
