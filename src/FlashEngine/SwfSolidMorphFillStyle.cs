namespace WebAlvetor.FlashEngine {
	/// <summary>A morph fill of one colour at each end.</summary>
	internal sealed class SwfSolidMorphFillStyle : SwfMorphFillStyle {
		public RatioColor Color;

		public SwfSolidMorphFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.Solid; }
		}

		public override ISwfFillStyle ToFillStyle(ushort ratio) {
			var style = new SwfSolidFillStyle();
			style.Color = Color.Interpolate(ratio);
			return style;
		}
	}
}
