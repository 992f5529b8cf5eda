namespace WebAlvetor.FlashEngine {
	/// <summary>A bevel: a shadow and a highlight offset in opposite directions.</summary>
	internal sealed class SwfBevelFilter : SwfBorderFilter {

		// fields
		public Argb ShadowColor;
		public Argb HighlightColor;

		// methods
		public SwfBevelFilter() { }

		public override SwfFilterType FilterType {
			get {
				return SwfFilterType.Bevel;
			}
		}
	}
}
