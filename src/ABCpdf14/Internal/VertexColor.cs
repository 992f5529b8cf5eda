/*
 * Stores an RGBA color as four doubles and builds one as opaque black by default, as a copy of
 * another instance, from raw components, or by scaling an Argb's channels into the 0 to 1 range.
 */
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal {
	internal sealed class VertexColor {
		// constructors
		public VertexColor() {
			R = G = B = 0;
			A = 1;
		}
		public VertexColor(VertexColor cIn) {
			R = cIn.R;
			G = cIn.G;
			B = cIn.B;
			A = cIn.A;
		}
		public VertexColor(double r, double g, double b, double a) {
			R = r;
			G = g;
			B = b;
			A = a;
		}
		/// <summary>
		/// Each channel is divided by 255, so 255 becomes 1.0 and 128 becomes about 0.502.
		/// </summary>
		public VertexColor(Argb cIn) {
			R = (double)cIn.R / 255;
			G = (double)cIn.G / 255;
			B = (double)cIn.B / 255;
			A = (double)cIn.A / 255;
		}
		/// <summary>
		/// Uses exact double equality on all four channels, so tiny rounding differences make
		/// colors unequal; a null argument returns false.
		/// </summary>
		public bool IsSameColor(VertexColor vertex) {
			if (vertex != null && R == vertex.R && G == vertex.G && B == vertex.B && A == vertex.A) {
				return true;
			}
			return false;
		}
		// properties
		double _R;
		public double R {
			get {
				return _R;
			}
			set {
				_R = value;
			}
		}
		double _G;
		public double G {
			get {
				return _G;
			}
			set {
				_G = value;
			}
		}
		double _B;
		public double B {
			get {
				return _B;
			}
			set {
				_B = value;
			}
		}
		double _A;
		public double A {
			get {
				return _A;
			}
			set {
				_A = value;
			}
		}
	}
}
