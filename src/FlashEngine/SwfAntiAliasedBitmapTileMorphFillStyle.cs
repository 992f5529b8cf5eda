/*
 * Produces the plain smoothed tiled bitmap fill at a morph ratio by passing a new
 * SwfAntiAliasedBitmapTileFillStyle and the ratio to the inherited ToFillStyle overload.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>The morph form of <see cref="SwfAntiAliasedBitmapTileFillStyle" />.</summary>
	internal sealed class SwfAntiAliasedBitmapTileMorphFillStyle : SwfBitmapMorphFillStyle {
		public SwfAntiAliasedBitmapTileMorphFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.AntiAliasedBitmapTile; }
		}

		public override ISwfFillStyle ToFillStyle(ushort ratio) {
			return ToFillStyle(new SwfAntiAliasedBitmapTileFillStyle(), ratio);
		}
	}
}
