/*
 * Marks a gradient fill as radial; it declares nothing beyond the gradient base class.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>A radial gradient fill.</summary>
	internal sealed class SwfRadialGradientFillStyle : SwfGradientFillStyle {
		public SwfRadialGradientFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.RadialGradient; }
		}
	}
}
