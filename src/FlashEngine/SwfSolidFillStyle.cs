/*
 * Holds one colour; the solid morph fill builds one of these with the colour interpolated at a
 * ratio.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>A fill of one colour.</summary>
	internal sealed class SwfSolidFillStyle : SwfFillStyle {
		public Argb Color;

		public SwfSolidFillStyle() { }

		public override SwfFillStyleType StyleType {
			get { return SwfFillStyleType.Solid; }
		}
	}
}
