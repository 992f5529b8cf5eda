/*
 * A bitmap fill style that only reports the AntiAliasedBitmap kind; bitmap and matrix are
 * inherited.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>Represents a smoothed bitmap fill, repeating.</summary>
	internal sealed class SwfAntiAliasedBitmapFillStyle : SwfBitmapFillStyle {
		public SwfAntiAliasedBitmapFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.AntiAliasedBitmap; }
		}
	}
}
