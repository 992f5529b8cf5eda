namespace WebAlvetor.FlashEngine {
	/// <summary>A drop shadow: a blurred, offset copy of the object in one colour.</summary>
	internal sealed class SwfDropShadowFilter : SwfBorderFilter {

		// fields
		public Argb Color;

		// methods
		public SwfDropShadowFilter() { }

		public override SwfFilterType FilterType {
			get {
				return SwfFilterType.DropShadow;
			}
		}
	}
}
