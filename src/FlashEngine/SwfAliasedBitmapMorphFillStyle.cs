/*
 * Produces the plain aliased bitmap fill at a morph ratio by passing a new
 * SwfAliasedBitmapFillStyle and the ratio to the inherited ToFillStyle overload.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>The morph form of <see cref="SwfAliasedBitmapFillStyle" />.</summary>
	internal sealed class SwfAliasedBitmapMorphFillStyle : SwfBitmapMorphFillStyle {
		public SwfAliasedBitmapMorphFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.AliasedBitmap; }
		}

		public override ISwfFillStyle ToFillStyle(ushort ratio) {
			return ToFillStyle(new SwfAliasedBitmapFillStyle(), ratio);
		}
	}
}
