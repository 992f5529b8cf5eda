/*
 * A point with double coordinates and helpers for length: (3,4) gives Length2 25 and Length 5.
 * Equals(PointD), == and != compare each coordinate with double.Equals, so NaN matches NaN there.
 * Equals(object) and GetHashCode fall back to the default ValueType versions. A PointI converts to
 * PointD implicitly.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
    [StructLayout(LayoutKind.Auto)]
    internal struct PointD : IEquatable<PointD>
    {
        #region data

        public double X;
        public double Y;

        #endregion

        #region init

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
        #endregion

        #region methods

        /// <summary>
        /// Skips the square root, so two distances can be compared more cheaply.
        /// </summary>
        public double Length2()
        {
            return X * X + Y * Y;
        }

        public double Length()
        {
            return Math.Sqrt(X * X + Y * Y);
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool Equals(PointD v)
        {
            // Unlike == on doubles, double.Equals treats NaN as equal to NaN.
            return X.Equals(v.X) && Y.Equals(v.Y);
        }

        public static bool operator ==(PointD v0, PointD v1)
        {
            return v0.X.Equals(v1.X) && v0.Y.Equals(v1.Y);
        }

        public static bool operator !=(PointD v0, PointD v1)
        {
            return (!v0.X.Equals(v1.X) || !v0.Y.Equals(v1.Y));
        }
        #endregion

        #region cast

        public static implicit operator PointD(PointI v)
        {
            return new PointD(v.X, v.Y);
        }
        #endregion
    }
}
