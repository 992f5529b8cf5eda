namespace WebAlvetor.FlashEngine {
	/// <summary>A colour matrix applied to every pixel of the object.</summary>
	internal sealed class SwfColorMatrixFilter : ISwfFilter {

		// fields
		public SwfColorMatrix ColorMatrix;

		// methods
		public SwfColorMatrixFilter() { }

		public SwfFilterType FilterType {
			get {
				return SwfFilterType.ColorMatrix;
			}
		}
	}
}
