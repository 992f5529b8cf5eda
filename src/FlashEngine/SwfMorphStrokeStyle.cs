/*
 * Builds a plain stroke style for one point of a morph: the width is interpolated by the ratio,
 * and the flags and miter limit are copied unchanged.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>A morph LINESTYLE2 line: widths, flags, miter limit and a morph fill.</summary>
	internal sealed class SwfMorphStrokeStyle : SwfMorphLineStyle {
		public SwfStrokeFlags StrokeFlags;
		public UFixed16 MiterLimit;
		public SwfMorphFillStyle FillStyle;

		public SwfMorphStrokeStyle() { }

		public override ISwfLineStyle ToLineStyle(ushort ratio) {
			var style = new SwfStrokeStyle();
			style.Width = (ushort)System.Math.Round(Width.Interpolate(ratio));
			style.StrokeFlags = StrokeFlags;
			style.MiterLimit = MiterLimit;
			// When the morph fill's result is not a SwfFillStyle, the stroke has no fill.
			style.FillStyle = FillStyle == null ? null : FillStyle.ToFillStyle(ratio) as SwfFillStyle;
			return style;
		}
	}
}
