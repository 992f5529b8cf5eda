/*
 * Produces the plain smoothed bitmap fill at a morph ratio by passing a new
 * SwfAntiAliasedBitmapFillStyle and the ratio to the inherited ToFillStyle overload.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>The morph form of <see cref="SwfAntiAliasedBitmapFillStyle" />.</summary>
	internal sealed class SwfAntiAliasedBitmapMorphFillStyle : SwfBitmapMorphFillStyle {
		public SwfAntiAliasedBitmapMorphFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.AntiAliasedBitmap; }
		}

		public override ISwfFillStyle ToFillStyle(ushort ratio) {
			return ToFillStyle(new SwfAntiAliasedBitmapFillStyle(), ratio);
		}
	}
}
