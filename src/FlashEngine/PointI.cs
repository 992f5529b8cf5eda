/*
 * A point with int coordinates that PdfGraphicsPath accepts through its PointI overloads.
 * Equals(PointI), == and != compare X and Y directly. Equals(object) and GetHashCode fall back to
 * the default ValueType versions, and PointD provides the implicit conversion from this type.
 */
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
    [StructLayout(LayoutKind.Auto)]
    internal struct PointI : IEquatable<PointI>
    {
        #region data

        public int X;
        public int Y;
        #endregion

        #region init

        public PointI(int x, int y)
        {
            X = x;
            Y = y;
        }
        #endregion

        #region methods

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool Equals(PointI v)
        {
            return X.Equals(v.X) && Y.Equals(v.Y);
        }

        public static bool operator ==(PointI v0, PointI v1)
        {
            return v0.X == v1.X && v0.Y == v1.Y;
        }

        public static bool operator !=(PointI v0, PointI v1)
        {
            return v0.X != v1.X || v0.Y != v1.Y;
        }
        #endregion
    }
}
