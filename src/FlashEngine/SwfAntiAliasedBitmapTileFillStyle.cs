/*
 * Reports the AntiAliasedBitmapTile style type. All other data and behaviour are inherited from
 * SwfBitmapFillStyle.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>Represents a smoothed bitmap fill, clipped.</summary>
	internal sealed class SwfAntiAliasedBitmapTileFillStyle : SwfBitmapFillStyle {
		public SwfAntiAliasedBitmapTileFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.AntiAliasedBitmapTile; }
		}
	}
}
