namespace WebAlvetor.FlashEngine {
	/// <summary>A radial gradient fill whose focal point is moved along the x axis (-1 to 1).</summary>
	internal sealed class SwfFocalGradientFillStyle : SwfGradientFillStyle {
		public float FocalPoint;

		public SwfFocalGradientFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.FocalGradient; }
		}
	}
}
