using System;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The double-precision colour transforms held as a 4 x 5 colour matrix (see SwfColorMatrix
	/// for the layout). A combination of two transforms applies the second, then the first:
	/// Combine(v0, v1)(c) = v0(v1(c)).
	/// </summary>
	internal abstract class MatrixColorTransformD : ColorTransformD {

		// fields: m[input, output]
		protected readonly double[,] m = new double[5, 4];

		// methods
		protected MatrixColorTransformD(ISwfColorTransform v0, ISwfColorTransform v1) {
			double[,] a = ToMatrix(v0), b = ToMatrix(v1);
			for (int o = 0; o < 4; o++) {
				for (int i = 0; i < 5; i++) {
					double sum = i == 4 ? a[4, o] : 0;
					for (int k = 0; k < 4; k++) {
						sum += a[k, o] * b[i, k];
					}
					m[i, o] = sum;
				}
			}
		}

		protected MatrixColorTransformD(MatrixColorTransformD other) {
			Array.Copy(other.m, m, m.Length);
		}

		/// <summary>The colour matrix of any kind of transform.</summary>
		internal static double[,] ToMatrix(ISwfColorTransform v) {
			var r = new double[5, 4];
			switch (v.TransformType) {
				case SwfColorTransformType.Rgb: {
						var t = (SwfRgbTransform)v;
						r[0, 0] = t.ScaleRed.Float; r[1, 1] = t.ScaleGreen.Float; r[2, 2] = t.ScaleBlue.Float; r[3, 3] = 1;
						r[4, 0] = t.TranslateRed; r[4, 1] = t.TranslateGreen; r[4, 2] = t.TranslateBlue;
						break;
					}
				case SwfColorTransformType.Rgba: {
						var t = (SwfRgbaTransform)v;
						r[0, 0] = t.ScaleRed.Float; r[1, 1] = t.ScaleGreen.Float; r[2, 2] = t.ScaleBlue.Float; r[3, 3] = t.ScaleAlpha.Float;
						r[4, 0] = t.TranslateRed; r[4, 1] = t.TranslateGreen; r[4, 2] = t.TranslateBlue; r[4, 3] = t.TranslateAlpha;
						break;
					}
				case SwfColorTransformType.Matrix: {
						var t = (SwfColorMatrix)v;
						r[0, 0] = t.Matrix00; r[1, 0] = t.Matrix10; r[2, 0] = t.Matrix20; r[3, 0] = t.Matrix30; r[4, 0] = t.Matrix40;
						r[0, 1] = t.Matrix01; r[1, 1] = t.Matrix11; r[2, 1] = t.Matrix21; r[3, 1] = t.Matrix31; r[4, 1] = t.Matrix41;
						r[0, 2] = t.Matrix02; r[1, 2] = t.Matrix12; r[2, 2] = t.Matrix22; r[3, 2] = t.Matrix32; r[4, 2] = t.Matrix42;
						r[0, 3] = t.Matrix03; r[1, 3] = t.Matrix13; r[2, 3] = t.Matrix23; r[3, 3] = t.Matrix33; r[4, 3] = t.Matrix43;
						break;
					}
				default: {
						var t = (ColorTransformD)v;
						t.GetColorMatrix(out r[0, 0], out r[1, 0], out r[2, 0], out r[3, 0], out r[0, 1], out r[1, 1], out r[2, 1], out r[3, 1],
							out r[0, 2], out r[1, 2], out r[2, 2], out r[3, 2], out r[0, 3], out r[1, 3], out r[2, 3], out r[3, 3],
							out r[4, 0], out r[4, 1], out r[4, 2], out r[4, 3]);
						break;
					}
			}
			return r;
		}

		internal static byte Clamp(double v) {
			if (!(v > 0)) {
				return 0;
			}
			return v >= 255 ? (byte)255 : (byte)(v + 0.5);
		}

		/// <summary>
		/// The matrix, mIO being the weight of input I in output O; m40..m43 are the constant
		/// terms in 0-255 units.
		/// </summary>
		public override void GetColorMatrix(out double m00, out double m01, out double m02, out double m03, out double m10, out double m11, out double m12, out double m13, out double m20, out double m21, out double m22, out double m23, out double m30, out double m31, out double m32, out double m33, out double m40, out double m41, out double m42, out double m43) {
			m00 = m[0, 0]; m01 = m[0, 1]; m02 = m[0, 2]; m03 = m[0, 3];
			m10 = m[1, 0]; m11 = m[1, 1]; m12 = m[1, 2]; m13 = m[1, 3];
			m20 = m[2, 0]; m21 = m[2, 1]; m22 = m[2, 2]; m23 = m[2, 3];
			m30 = m[3, 0]; m31 = m[3, 1]; m32 = m[3, 2]; m33 = m[3, 3];
			m40 = m[4, 0]; m41 = m[4, 1]; m42 = m[4, 2]; m43 = m[4, 3];
		}

		public override Argb Transform(Argb v) {
			double[] c = { v.R, v.G, v.B, v.A, 1 };
			var o = new byte[4];
			for (int j = 0; j < 4; j++) {
				double sum = 0;
				for (int i = 0; i < 5; i++) {
					sum += c[i] * m[i, j];
				}
				o[j] = Clamp(sum);
			}
			return Argb.FromArgb(o[3], o[0], o[1], o[2]);
		}

		public override AlphaColorTransformD ToAlphaColorTransformD() {
			return new AlphaColorTransformD(m[3, 3], m[4, 3]);
		}

		public override bool IsIdentity {
			get {
				for (int i = 0; i < 5; i++) {
					for (int o = 0; o < 4; o++) {
						if (m[i, o] != (i == o ? 1 : 0)) {
							return false;
						}
					}
				}
				return true;
			}
		}

		/// <summary>True if an opaque colour stays opaque.</summary>
		public override bool IsOpaque {
			get {
				return AlphaIsIndependent && m[3, 3] * 255 + m[4, 3] >= 255;
			}
		}

		/// <summary>True if the colour channels do not depend on alpha.</summary>
		public override bool ColorIsIndependent {
			get {
				return m[3, 0] == 0 && m[3, 1] == 0 && m[3, 2] == 0;
			}
		}

		/// <summary>True if alpha does not depend on the colour channels.</summary>
		public override bool AlphaIsIndependent {
			get {
				return m[0, 3] == 0 && m[1, 3] == 0 && m[2, 3] == 0;
			}
		}

		/// <summary>The factor alpha is multiplied by.</summary>
		public override double Alpha {
			get {
				return m[3, 3];
			}
		}
	}
}
