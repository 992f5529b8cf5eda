/*
 * Produces the plain aliased tiled bitmap fill at a morph ratio by passing a new
 * SwfAliasedBitmapTileFillStyle and the ratio to the inherited ToFillStyle overload.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>The morph form of <see cref="SwfAliasedBitmapTileFillStyle" />.</summary>
	internal sealed class SwfAliasedBitmapTileMorphFillStyle : SwfBitmapMorphFillStyle {
		public SwfAliasedBitmapTileMorphFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.AliasedBitmapTile; }
		}

		public override ISwfFillStyle ToFillStyle(ushort ratio) {
			return ToFillStyle(new SwfAliasedBitmapTileFillStyle(), ratio);
		}
	}
}
