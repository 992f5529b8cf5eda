/*
 * Maps the coordinate-origin name strings read from Python to the CoordOrigin enum.
 */
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.PythonNet.Runtime;

#nullable disable

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
    public enum CoordOrigin
    {
        Other = 0,
        TopLeft = 1,
        BottomLeft = 2,
    }

    internal static class BaseEnumUtils
    {
        public const string CoordOrigin_TopLeft = "TOPLEFT";
        public const string CoordOrigin_BottomLeft = "BOTTOMLEFT";

        /// <summary>
        /// The match is exact and case-sensitive: "BOTTOMLEFT" gives BottomLeft, while
        /// "bottomleft", null or any other string falls through to Other.
        /// </summary>
        public static CoordOrigin ToCoordOrigin(string name)
        {
            switch (name)
            {
                case CoordOrigin_TopLeft:
                    return CoordOrigin.TopLeft;

                case CoordOrigin_BottomLeft:
                    return CoordOrigin.BottomLeft;

            }
            return CoordOrigin.Other;
        }
    }
}
