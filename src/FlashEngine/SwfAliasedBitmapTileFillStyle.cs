/*
 * A bitmap fill style that only reports the AliasedBitmapTile kind; bitmap and matrix are
 * inherited.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>Represents an aliased bitmap fill, clipped.</summary>
	internal sealed class SwfAliasedBitmapTileFillStyle : SwfBitmapFillStyle {
		public SwfAliasedBitmapTileFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.AliasedBitmapTile; }
		}
	}
}
