using System;

namespace WebAlvetor.FlashEngine
{
    /// <summary>
    /// Comparisons of doubles with a tolerance.
    /// </summary>
    internal static class StaticMath
    {
        /// <summary>
        /// The largest difference, relative to one, that still counts as zero.
        /// </summary>
        public const double Epsilon = 1e-9;

        /// <summary>
        /// True if v is zero within a tolerance suited to values around one (colour components,
        /// unit scales).
        /// </summary>
        public static bool DoubleIsZeroRelativeToOne(double v)
        {
            return Math.Abs(v) <= Epsilon;
        }
    }
}
