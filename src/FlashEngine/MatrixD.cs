using System;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// An affine transform in PDF order [a b c d e f] = [Matrix00 Matrix01 Matrix10 Matrix11
	/// Matrix20 Matrix21]: a point (x, y) maps to (a x + c y + e, b x + d y + f). Post* calls
	/// apply their transform after this one; Scale and Translate apply theirs before it.
	/// </summary>
	internal sealed class MatrixD : ISwfMatrix
	{
		public double Matrix00;
		public double Matrix01;
		public double Matrix10;
		public double Matrix11;
		public double Matrix20;
		public double Matrix21;

		/// <summary>
		/// The identity.
		/// </summary>
		public MatrixD() : this(1, 0, 0, 1, 0, 0) { }

		public MatrixD(double a, double b, double c, double d, double e, double f)
		{
			Matrix00 = a; Matrix01 = b;
			Matrix10 = c; Matrix11 = d;
			Matrix20 = e; Matrix21 = f;
		}

		/// <summary>
		/// The matrix itself (it is already in double precision).
		/// </summary>
		public MatrixD ToMatrixD()
		{
			return this;
		}

		public MatrixD Clone()
		{
			return new MatrixD(Matrix00, Matrix01, Matrix10, Matrix11, Matrix20, Matrix21);
		}

		/// <summary>
		/// The determinant.
		/// </summary>
		public double Determinant
		{
			get { return Matrix00 * Matrix11 - Matrix01 * Matrix10; }
		}

		/// <summary>
		/// Whether the matrix is the identity.
		/// </summary>
		public bool IsIdentity
		{
			get { return Matrix00 == 1 && Matrix01 == 0 && Matrix10 == 0 && Matrix11 == 1 && Matrix20 == 0 && Matrix21 == 0; }
		}

		/// <summary>
		/// Whether the matrix can be inverted without the result blowing up.
		/// </summary>
		public bool IsVeryInvertible
		{
			get
			{
				double det = Determinant;
				return !double.IsNaN(det) && Math.Abs(det) > 1e-12;
			}
		}

		/// <summary>
		/// This matrix becomes this followed by m. The owner of m is kept alive across the call.
		/// </summary>
		public void PostMultiply(MatrixD m, object owner)
		{
			Set(Multiply(this, m));
			GC.KeepAlive(owner);
		}

		/// <summary>
		/// This matrix becomes this followed by a scale.
		/// </summary>
		public void PostScale(double sx, double sy)
		{
			Set(Multiply(this, new MatrixD(sx, 0, 0, sy, 0, 0)));
		}

		/// <summary>
		/// This matrix becomes this followed by a translation.
		/// </summary>
		public void PostTranslate(double tx, double ty)
		{
			Matrix20 += tx;
			Matrix21 += ty;
		}

		/// <summary>
		/// This matrix becomes a scale followed by this.
		/// </summary>
		public void Scale(double sx, double sy)
		{
			Set(Multiply(new MatrixD(sx, 0, 0, sy, 0, 0), this));
		}

		/// <summary>
		/// This matrix becomes a translation followed by this.
		/// </summary>
		public void Translate(double tx, double ty)
		{
			Set(Multiply(new MatrixD(1, 0, 0, 1, tx, ty), this));
		}

		/// <summary>
		/// Invert the matrix; false (and no change) when it cannot be inverted.
		/// </summary>
		public bool Invert()
		{
			double det = Determinant;
			if (det == 0 || double.IsNaN(det))
				return false;
			double a = Matrix11 / det, b = -Matrix01 / det, c = -Matrix10 / det, d = Matrix00 / det;
			double e = -(Matrix20 * a + Matrix21 * c);
			double f = -(Matrix20 * b + Matrix21 * d);
			Matrix00 = a; Matrix01 = b; Matrix10 = c; Matrix11 = d; Matrix20 = e; Matrix21 = f;
			return true;
		}

		/// <summary>
		/// Map a point.
		/// </summary>
		public void Transform(double x, double y, out double outX, out double outY)
		{
			outX = Matrix00 * x + Matrix10 * y + Matrix20;
			outY = Matrix01 * x + Matrix11 * y + Matrix21;
		}

		/// <summary>
		/// The bounds of a mapped rectangle given as position and size.
		/// </summary>
		public void GetRectBounds(double x, double y, double width, double height, out double outX, out double outY, out double outWidth, out double outHeight)
		{
			double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
			for (int i = 0; i < 4; i++)
			{
				double px, py;
				Transform(x + ((i & 1) != 0 ? width : 0), y + ((i & 2) != 0 ? height : 0), out px, out py);
				minX = Math.Min(minX, px); maxX = Math.Max(maxX, px);
				minY = Math.Min(minY, py); maxY = Math.Max(maxY, py);
			}
			outX = minX; outY = minY;
			outWidth = maxX - minX; outHeight = maxY - minY;
		}

		public void GetRectBounds(RectD rect, out double outX, out double outY, out double outWidth, out double outHeight)
		{
			GetRectBounds(rect.X, rect.Y, rect.Width, rect.Height, out outX, out outY, out outWidth, out outHeight);
		}

		public void GetRectBounds(RefRectD rect, out double outX, out double outY, out double outWidth, out double outHeight)
		{
			GetRectBounds(rect.X, rect.Y, rect.Width, rect.Height, out outX, out outY, out outWidth, out outHeight);
		}

		private void Set(MatrixD m)
		{
			Matrix00 = m.Matrix00; Matrix01 = m.Matrix01;
			Matrix10 = m.Matrix10; Matrix11 = m.Matrix11;
			Matrix20 = m.Matrix20; Matrix21 = m.Matrix21;
		}

		/// <summary>
		/// first followed by second.
		/// </summary>
		private static MatrixD Multiply(MatrixD p, MatrixD q)
		{
			return new MatrixD(
				p.Matrix00 * q.Matrix00 + p.Matrix01 * q.Matrix10,
				p.Matrix00 * q.Matrix01 + p.Matrix01 * q.Matrix11,
				p.Matrix10 * q.Matrix00 + p.Matrix11 * q.Matrix10,
				p.Matrix10 * q.Matrix01 + p.Matrix11 * q.Matrix11,
				p.Matrix20 * q.Matrix00 + p.Matrix21 * q.Matrix10 + q.Matrix20,
				p.Matrix20 * q.Matrix01 + p.Matrix21 * q.Matrix11 + q.Matrix21);
		}
	}
}
