/*
 * Holds a 2D affine transform in row-vector form, so a point (x, y) maps to (x*m11 + y*m21 + tx,
 * x*m12 + y*m22 + ty). The Pre* methods apply their step before the existing transform, while
 * Translate, Scale, Rotate and Multiply apply theirs after it. Every method changes this instance
 * in place. ToString gives the six-number form written into Transform and RenderTransform
 * attributes.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
    internal sealed class Matrix
    {
        public double m11;
        public double m12;
        public double m21;
        public double m22;
        public double tx;
        public double ty;

        public Matrix()
        {
            m11 = 1.0;
            m12 = 0.0;
            m21 = 0.0;
            m22 = 1.0;
            tx = 0.0;
            ty = 0.0;
        }

        public Matrix(double m11, double m12, double m21, double m22, double tx, double ty)
        {
            this.m11 = m11;
            this.m12 = m12;
            this.m21 = m21;
            this.m22 = m22;
            this.tx = tx;
            this.ty = ty;
        }

        /// <summary>
        /// Reads the entries in ToString order; the array needs at least six elements or indexing
        /// throws.
        /// </summary>
        public Matrix(double[] matrix)
        {
            m11 = matrix[0];
            m12 = matrix[1];
            m21 = matrix[2];
            m22 = matrix[3];
            tx = matrix[4];
            ty = matrix[5];
        }

        public Matrix(Matrix m)
        {
            m11 = m.m11;
            m12 = m.m12;
            m21 = m.m21;
            m22 = m.m22;
            tx = m.tx;
            ty = m.ty;
        }

        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3},{4},{5}", StringHelper.MakeString(m11), StringHelper.MakeString(m12), StringHelper.MakeString(m21), StringHelper.MakeString(m22), StringHelper.MakeString(tx), StringHelper.MakeString(ty));
        }

        public bool IsIdentity
		{
            get
            {
                // Comparisons are exact, so a value left at 1e-16 after a rotation makes the
                // matrix count as not identity.
                return (m11 == 1.0 && m12 == 0.0 && m21 == 0.0 && m22 == 1.0 && tx == 0.0 && ty == 0.0);               
            }
        }

        public bool IsTranslation
        {
            get
            {
                // Ignores tx and ty, so a pure offset and the identity both count.
                return (m11 == 1.0 && m12 == 0.0 && m21 == 0.0 && m22 == 1.0);
            }
        }

        public void Translate(double dx, double dy)
        {
            tx += dx;
            ty += dy;
        }
    
        /// <summary>
        /// Post-scales by multiplying each column, offset included. Identity, then Scale(2, 3),
        /// then Translate(5, 0) maps (1, 1) to (7, 3).
        /// </summary>
        public void Scale(double dx, double dy)
        {
            m11 *= dx;
            m21 *= dx;
            tx *= dx;
            m12 *= dy;
            m22 *= dy;
            ty *= dy;
        }

        /// <summary>
        /// Pre-scales the input axes only; the offset stays as it was.
        /// </summary>
        public void PreScale(double dx, double dy)
        {
            m11 *= dx;
            m12 *= dx;
            m21 *= dy;
            m22 *= dy;
        }

        /// <summary>
        /// Post-multiplies by the rotation [cos sin; -sin cos] with dtheta in radians, so the
        /// offset rotates too; results go to locals first because each field is still read after it
        /// would be overwritten.
        /// </summary>
        public void Rotate(double dtheta)
        {
            double cos = Math.Cos(dtheta);
            double sin = Math.Sin(dtheta);
            double new11 = m11 * cos - m12 * sin;
            double new21 = m21 * cos - m22 * sin;
            double newx = tx * cos - ty * sin;
            double new12 = m11 * sin + m12 * cos;
            double new22 = m21 * sin + m22 * cos;
            double newy = tx * sin + ty * cos;
            m11 = new11;
            m12 = new12;
            m21 = new21;
            m22 = new22;
            tx = newx;
            ty = newy;
        }

        /// <summary>
        /// Pre-multiplies by the same rotation, mixing the first two rows and leaving tx and ty
        /// alone.
        /// </summary>
        public void PreRotate(double dtheta)
        {
            double cos = Math.Cos(dtheta);
            double sin = Math.Sin(dtheta);
            double new11 = cos * m11 + sin * m21;
            double new12 = cos * m12 + sin * m22;
            double new21 = cos * m21 - sin * m11;
            double new22 = cos * m22 - sin * m12;
            m11 = new11;
            m12 = new12;
            m21 = new21;
            m22 = new22;
        }

        /// <summary>
        /// Computes this * right, so the result applies this transform first and then right, with
        /// right's offset added after the linear part.
        /// </summary>
        public void Multiply(Matrix right)
        {
            double new11 = m11 * right.m11 + m12 * right.m21;
            double new21 = m21 * right.m11 + m22 * right.m21;
            double newx = tx * right.m11 + ty * right.m21 + right.tx;
            double new12 = m11 * right.m12 + m12 * right.m22;
            double new22 = m21 * right.m12 + m22 * right.m22;
            double newy = tx * right.m12 + ty * right.m22 + right.ty;
            m11 = new11;
            m12 = new12;
            m21 = new21;
            m22 = new22;
            tx = newx;
            ty = newy;
        }
    }
}
