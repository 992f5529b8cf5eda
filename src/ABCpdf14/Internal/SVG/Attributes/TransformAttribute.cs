using System;
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Attributes {
	/// <summary>
	/// An SVG transform attribute: a list of matrix, translate, scale, rotate, skewX and skewY
	/// functions. The list applies right to left, so "translate(10 0) scale(2)" scales a point first.
	/// Functions that cannot be read are skipped.
	/// </summary>
	internal sealed class TransformAttribute {
		private readonly MatrixD mMatrix = new MatrixD();

		public TransformAttribute(String transform) {
			List<MatrixD> list = new List<MatrixD>();
			String s = transform ?? String.Empty;
			int pos = 0;
			while (pos < s.Length) {
				int open = s.IndexOf('(', pos);
				if (open < 0) break;
				int close = s.IndexOf(')', open);
				if (close < 0) break;
				String name = s.Substring(pos, open - pos).Trim(' ', ',', '\t', '\r', '\n');
				double[] v = ParseNumbers(s.Substring(open + 1, close - open - 1));
				MatrixD m = MakeMatrix(name, v);
				if (m != null) list.Add(m);
				pos = close + 1;
			}
			for (int i = list.Count - 1; i >= 0; i--)
				mMatrix.PostMultiply(list[i], null);
		}

		/// <summary>The transform as one matrix.</summary>
		public MatrixD Matrix {
			get { return mMatrix; }
		}

		private static double[] ParseNumbers(String text) {
			String[] parts = text.Split(new char[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			List<double> values = new List<double>(parts.Length);
			foreach (String part in parts) {
				double d;
				if (Double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) values.Add(d);
			}
			return values.ToArray();
		}

		private static MatrixD MakeMatrix(String name, double[] v) {
			switch (name) {
				case "matrix":
					return v.Length == 6 ? new MatrixD(v[0], v[1], v[2], v[3], v[4], v[5]) : null;
				case "translate":
					return v.Length >= 1 ? new MatrixD(1, 0, 0, 1, v[0], v.Length > 1 ? v[1] : 0) : null;
				case "scale":
					return v.Length >= 1 ? new MatrixD(v[0], 0, 0, v.Length > 1 ? v[1] : v[0], 0, 0) : null;
				case "rotate": {
					if (v.Length < 1) return null;
					double a = v[0] * Math.PI / 180, cos = Math.Cos(a), sin = Math.Sin(a);
					MatrixD r = new MatrixD(cos, sin, -sin, cos, 0, 0);
					if (v.Length < 3) return r;
					// rotate(a cx cy) turns about (cx, cy): move it to the origin, turn, move back.
					MatrixD m = new MatrixD(1, 0, 0, 1, -v[1], -v[2]);
					m.PostMultiply(r, null);
					m.PostTranslate(v[1], v[2]);
					return m;
				}
				case "skewX":
					return v.Length >= 1 ? new MatrixD(1, 0, Math.Tan(v[0] * Math.PI / 180), 1, 0, 0) : null;
				case "skewY":
					return v.Length >= 1 ? new MatrixD(1, Math.Tan(v[0] * Math.PI / 180), 0, 1, 0, 0) : null;
				default:
					return null;
			}
		}
	}
}
