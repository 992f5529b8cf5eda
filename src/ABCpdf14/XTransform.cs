using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// A world transform: the matrix [a b c d e f] of the PDF cm operator, mapping a point (x, y)
	/// to (a x + c y + e, b x + d y + f). Its string form is "a b c d e f".
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ABCpdf14.XTransform")]
	[Category("Component")]
	[Description("XTransform Class.")]
	[DebuggerDisplay("{String}")]
	public sealed class XTransform
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal MatrixD mTrans = new MatrixD();

		/// <summary>
		/// Create the identity transform.
		/// </summary>
		public XTransform() { }

		/// <summary>
		/// Create a transform from its string form "a b c d e f".
		/// </summary>
		public XTransform(string matrix)
		{
			String = matrix;
		}

		/// <summary>
		/// Create a transform from its six matrix values.
		/// </summary>
		public XTransform(double a, double b, double c, double d, double e, double f)
		{
			mTrans = new MatrixD(a, b, c, d, e, f);
		}

		/// <summary>
		/// A string representation of the matrix: "a b c d e f".
		/// </summary>
		[Category("Settings"), Description("A string representation of the matrix.")]
		public string String
		{
			get
			{
				return Internal.NRect.Format(mTrans.Matrix00) + " " + Internal.NRect.Format(mTrans.Matrix01) + " "
					+ Internal.NRect.Format(mTrans.Matrix10) + " " + Internal.NRect.Format(mTrans.Matrix11) + " "
					+ Internal.NRect.Format(mTrans.Matrix20) + " " + Internal.NRect.Format(mTrans.Matrix21);
			}
			set
			{
				string s = (value ?? "").Trim();
				if (s.StartsWith("[", StringComparison.Ordinal) && s.EndsWith("]", StringComparison.Ordinal))
					s = s.Substring(1, s.Length - 2);
				string[] parts = s.Split(new char[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				double[] v = new double[6];
				bool ok = parts.Length == 6;
				for (int i = 0; ok && i < 6; i++)
					ok = double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
				if (!ok)
					throw new ArgumentException("Invalid transform string '" + value + "'.", "value");
				mTrans = new MatrixD(v[0], v[1], v[2], v[3], v[4], v[5]);
			}
		}

		/// <summary>
		/// The six entries of the matrix in PDF order (a b c d e f).
		/// </summary>
		[Category("Settings"), Description("The six entries of the matrix.")]
		public double[] Elements
		{
			get { return new double[] { mTrans.Matrix00, mTrans.Matrix01, mTrans.Matrix10, mTrans.Matrix11, mTrans.Matrix20, mTrans.Matrix21 }; }
		}

		/// <summary>
		/// Invert the transform, so it maps points back to where they came from.
		/// </summary>
		[Category("Settings"), Description("Invert the transform.")]
		public void Invert()
		{
			if (!mTrans.Invert())
				throw new InvalidOperationException("The transform cannot be inverted.");
		}

		/// <summary>
		/// Map points through the transform.
		/// </summary>
		public XPoint[] TransformPoints(XPoint[] points)
		{
			XPoint[] result = new XPoint[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				double x, y;
				mTrans.Transform(points[i].X, points[i].Y, out x, out y);
				result[i] = new XPoint(x, y);
			}
			return result;
		}

		/// <summary>
		/// The string form.
		/// </summary>
		public override string ToString()
		{
			return String;
		}
	}
}
