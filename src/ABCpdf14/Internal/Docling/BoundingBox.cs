/*
 * Wraps a Python bounding box and reads its left, top, right and bottom edges as doubles, which
 * are NaN when the attribute cannot be read. The coordinate origin is read back as an enum value
 * string, null if unavailable. The static helpers compute sizes from edge values.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
    /// <summary>
    /// Bounding box.
    /// </summary>
    internal sealed class BoundingBox : CachingDependentRef
    {
        public BoundingBox(DocumentCache cache, in NewReference reference) : base(cache, in reference)
        {
        }
        public BoundingBox(DocumentCache cache, BorrowedReference reference) : base(cache, reference)
        {
        }

        /// <summary>
        /// L.
        /// </summary>
        public double L => GetAttr<double>("l", Double.NaN);

        /// <summary>
        /// T.
        /// </summary>
        public double T => GetAttr<double>("t", Double.NaN);

        /// <summary>
        /// R.
        /// </summary>
        public double R => GetAttr<double>("r", Double.NaN);

        /// <summary>
        /// B.
        /// </summary>
        public double B => GetAttr<double>("b", Double.NaN);

        /// <summary>
        /// coord_origin.
        /// </summary>
        public string CoordOrigin => GetAttrEnumValueStr("coord_origin", _cache.CoordOriginClass, null);

        /// <summary>
        /// Width is not made absolute: with l=10 and r=50 it is 40, but with l=50 and r=10 it is
        /// -40.
        /// </summary>
        public static double Width(double l, double r) => r - l;
        /// <summary>
        /// Height is absolute, so the result is the same whichever origin places t above or below
        /// b: t=100, b=40 and t=40, b=100 both give 60.
        /// </summary>
        public static double Height(double t, double b) => Math.Abs(t - b);
    }
}
