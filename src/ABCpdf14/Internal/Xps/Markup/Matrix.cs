/*
 * Holds a 2D affine transform in the row-vector layout drawn below, with the translation in the
 * bottom row, and changes it in place. Scale, Rotate, Translate and Multiply compose the new
 * operation after the existing one. PreScale and PreRotate compose it before the existing one and
 * leave tx and ty untouched. ToString yields the six numbers comma-separated in field order, the
 * form Path and PathGeometry write as transform attributes.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup {
	internal sealed class Matrix {

		// A Matrix is:
		//
		// /  m11    m12    0   \
		// |  m21    m22    0   |
		// \  tx     ty     1   /


		public double m11;
		public double m12;
		public double m21;
		public double m22;
		public double tx;
		public double ty;

		public Matrix() {
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			tx = 0;
			ty = 0;
		}

		public Matrix(
			double in_m11, double in_m12,
			double in_m21, double in_m22,
			double in_x, double in_y) {
			m11 = in_m11;
			m12 = in_m12;
			m21 = in_m21;
			m22 = in_m22;
			tx = in_x;
			ty = in_y;
		}

		/// <summary>
		/// Reads the first six values in field order; a shorter array throws
		/// IndexOutOfRangeException.
		/// </summary>
		public Matrix(double[] inVals) {
			m11 = inVals[0];
			m12 = inVals[1];
			m21 = inVals[2];
			m22 = inVals[3];
			tx = inVals[4];
			ty = inVals[5];
		}

		public Matrix(Matrix other) {
			m11 = other.m11;
			m12 = other.m12;
			m21 = other.m21;
			m22 = other.m22;
			tx = other.tx;
			ty = other.ty;
		}

		public override string ToString() {
			return string.Format("{0},{1},{2},{3},{4},{5}", StringHelper.MakeString(m11), StringHelper.MakeString(m12), StringHelper.MakeString(m21), StringHelper.MakeString(m22), StringHelper.MakeString(tx), StringHelper.MakeString(ty));
		}

		public bool IsIdentity {
			// Uses exact comparisons, so a value such as 0.9999999 left by rotation arithmetic
			// does not count as identity.
			get { return m11 == 1 && m12 == 0 && m21 == 0 && m22 == 1 && tx == 0 && ty == 0; }
		}

		public bool IsTranslation {
			get { return m11 == 1 && m12 == 0 && m21 == 0 && m22 == 1; }
		}

		public void Translate(double x, double y) {
			tx += x;
			ty += y;
		}

		/// <summary>
		/// Post-multiplies by a scale, so the translation scales too: scaling a pure translation of
		/// (5,7) by (2,3) gives tx 10 and ty 21.
		/// </summary>
		public void Scale(double x, double y) {
			m11 *= x;
			m21 *= x;
			tx *= x;
			m12 *= y;
			m22 *= y;
			ty *= y;
		}

		/// <summary>
		/// Scales only the two basis rows, so the scale acts in local space before the existing
		/// transform and the offset stays put.
		/// </summary>
		public void PreScale(double x, double y) {
			m11 *= x;
			m12 *= x;
			m21 *= y;
			m22 *= y;
		}

		public void Rotate(double angleInRadians) {
			double cosAngle = Math.Cos(angleInRadians);
			double sinAngle = Math.Sin(angleInRadians);

			// All six new values go into temporaries first, since each reads old values that would
			// otherwise be overwritten mid-update.
			double m11_ = m11 * cosAngle - m12 * sinAngle;
			double m21_ = m21 * cosAngle - m22 * sinAngle;
			double tx_ = tx * cosAngle - ty * sinAngle;

			double m12_ = m11 * sinAngle + m12 * cosAngle;
			double m22_ = m21 * sinAngle + m22 * cosAngle;
			double ty_ = tx * sinAngle + ty * cosAngle;

			m11 = m11_;
			m12 = m12_;
			m21 = m21_;
			m22 = m22_;
			tx = tx_;
			ty = ty_;
		}

		public void PreRotate(double angleInRadians) {
			double cosAngle = Math.Cos(angleInRadians);
			double sinAngle = Math.Sin(angleInRadians);

			double _m11 = cosAngle * m11 + sinAngle * m21;
			double _m12 = cosAngle * m12 + sinAngle * m22;
			double _m21 = cosAngle * m21 - sinAngle * m11;
			double _m22 = cosAngle * m22 - sinAngle * m12;

			m11 = _m11;
			m12 = _m12;
			m21 = _m21;
			m22 = _m22;

		}

		/// <summary>
		/// Computes this times matrix, so this transform applies first and the argument after it;
		/// the argument's tx and ty are added last.
		/// </summary>
		public void Multiply(Matrix matrix) {

			double _m11 = m11 * matrix.m11 + m12 * matrix.m21;
			double _m21 = m21 * matrix.m11 + m22 * matrix.m21;
			double _tx = tx * matrix.m11 + ty * matrix.m21 + matrix.tx;
			double _m12 = m11 * matrix.m12 + m12 * matrix.m22;
			double _m22 = m21 * matrix.m12 + m22 * matrix.m22;
			double _ty = tx * matrix.m12 + ty * matrix.m22 + matrix.ty;

			m11 = _m11;
			m12 = _m12;
			m21 = _m21;
			m22 = _m22;
			tx = _tx;
			ty = _ty;
		}
	}
}
