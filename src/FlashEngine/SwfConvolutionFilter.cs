namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A convolution: each pixel becomes the weighted sum of its neighbours (Matrix), divided by
	/// Divisor, plus Bias; Color fills in outside the object.
	/// </summary>
	internal sealed class SwfConvolutionFilter : ISwfFilter {

		// fields
		public float Divisor;
		public float Bias;
		public float[,] Matrix;
		public Argb Color;
		public SwfFilterFlags FilterFlags;

		// methods
		public SwfConvolutionFilter() { }

		public SwfFilterType FilterType {
			get {
				return SwfFilterType.Convolution;
			}
		}
	}
}
