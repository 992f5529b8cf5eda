namespace WebAlvetor.FlashEngine {
	/// <summary>A DefineButton2 record: also a colour transform, and filters and blend mode.</summary>
	internal sealed class SwfButton2Record : SwfButtonRecord {
		public ISwfColorTransform ColorTransform;
		public ISwfFilter[] Filters;
		public SwfBlendMode BlendMode;

		public SwfButton2Record() { }
	}
}
