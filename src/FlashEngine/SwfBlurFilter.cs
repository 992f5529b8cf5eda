namespace WebAlvetor.FlashEngine {
	/// <summary>A box blur of the object.</summary>
	internal sealed class SwfBlurFilter : ISwfFilter {

		// fields
		public Fixed32 BlurX;
		public Fixed32 BlurY;
		public SwfFilterFlags FilterFlags;

		// methods
		public SwfBlurFilter() { }

		public SwfFilterType FilterType {
			get {
				return SwfFilterType.Blur;
			}
		}
	}
}
