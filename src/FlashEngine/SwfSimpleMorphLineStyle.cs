namespace WebAlvetor.FlashEngine {
	/// <summary>A morph line of one width and colour at each end.</summary>
	internal sealed class SwfSimpleMorphLineStyle : SwfMorphLineStyle {
		public RatioColor Color;

		public SwfSimpleMorphLineStyle() { }

		public override ISwfLineStyle ToLineStyle(ushort ratio) {
			var style = new SwfSimpleLineStyle();
			style.Width = (ushort)System.Math.Round(Width.Interpolate(ratio));
			style.Color = Color.Interpolate(ratio);
			return style;
		}
	}
}
