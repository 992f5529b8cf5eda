namespace WebAlvetor.FlashEngine {
	/// <summary>The styles a run of shape edges is drawn with: two fills (left, right) and a line.</summary>
	internal sealed class SwfStyle<TFill, TLine> where TFill : class where TLine : class {
		public TFill FillStyle0;
		public TFill FillStyle1;
		public TLine LineStyle;

		public SwfStyle<TFill, TLine> Clone() {
			return (SwfStyle<TFill, TLine>)MemberwiseClone();
		}
	}
}
