/*
 * Holds a morph fill that draws one bitmap with a pair of matrices and turns it into a plain
 * bitmap fill at a given morph ratio. Subclasses pass their own bitmap fill to ToFillStyle, which
 * sets the shared bitmap and the matrix for that ratio.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>A morph bitmap fill: one bitmap, a matrix at each end.</summary>
	internal abstract class SwfBitmapMorphFillStyle : SwfMorphFillStyle {
		public SwfDefineBitsBaseTag Character;
		public SwfRatioMatrix Matrix;

		protected SwfBitmapMorphFillStyle() { }

		/// <summary>The bitmap fill of this kind at a ratio.</summary>
		protected ISwfFillStyle ToFillStyle(SwfBitmapFillStyle style, ushort ratio) {
			style.Character = Character;
			// Ratios 0 and 65535 take the end matrices as they stand, so the ends come out exact
			// with no rounding.
			style.Matrix = ratio == 0 ? Matrix.Value0 : ratio == ushort.MaxValue ? Matrix.Value1 : Interpolate(ratio);
			return style;
		}

		SwfMatrix Interpolate(ushort ratio) {
			double t = ratio / RatioMath.MaxRatio;
			var a = Matrix.Value0;
			var b = Matrix.Value1;
			var m = new SwfMatrix();
			// Each field is blended as a + (b - a) * t on its raw integer value and then rounded.
			// Scale and skew differences are computed in double so they cannot overflow int. For
			// example, a TranslateX going from 0 to 100 at t = 0.25 gives 25.
			m.ScaleX.RawInt32 = (int)System.Math.Round(a.ScaleX.RawInt32 + ((double)b.ScaleX.RawInt32 - a.ScaleX.RawInt32) * t);
			m.ScaleY.RawInt32 = (int)System.Math.Round(a.ScaleY.RawInt32 + ((double)b.ScaleY.RawInt32 - a.ScaleY.RawInt32) * t);
			m.RotateSkew0.RawInt32 = (int)System.Math.Round(a.RotateSkew0.RawInt32 + ((double)b.RotateSkew0.RawInt32 - a.RotateSkew0.RawInt32) * t);
			m.RotateSkew1.RawInt32 = (int)System.Math.Round(a.RotateSkew1.RawInt32 + ((double)b.RotateSkew1.RawInt32 - a.RotateSkew1.RawInt32) * t);
			m.TranslateX = (int)System.Math.Round(a.TranslateX + (b.TranslateX - a.TranslateX) * t);
			m.TranslateY = (int)System.Math.Round(a.TranslateY + (b.TranslateY - a.TranslateY) * t);
			return m;
		}
	}
}
