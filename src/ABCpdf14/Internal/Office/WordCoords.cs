/*
 * Static conversions from points to EMUs, twips and half-points, each rounded to the nearest whole
 * unit, plus a tolerance test for values near zero. Instances only hold a page height.
 */
namespace WebAlvetor.ABCpdf14.Internal.Office
{
	using System;
	sealed class WordCoords
	{
		/// <summary>
		/// 12700 EMUs per point, so 1.5 points gives 19050.
		/// </summary>
		public const int PDF2EMU = 12700;
		public readonly double PDF_HEIGHT = 792;

		public WordCoords()
		{ }

		public WordCoords(double pdfHeight)
		{
			this.PDF_HEIGHT = pdfHeight;
		}

		public static double SmallEpsilon { get { return 0.025; } }
		/// <summary>
		/// True for values within plus or minus 0.025, with both ends included.
		/// </summary>
		public static bool TooSmall(double inVal) { return inVal <= SmallEpsilon && inVal >= -SmallEpsilon; }
		public static long ToEMUs(double inVal) { return (long)Math.Round(inVal * PDF2EMU); }
		/// <summary>
		/// The unsigned forms clamp negatives to 0 before casting, so -3 points gives 0 rather than
		/// -60.
		/// </summary>
		public static ulong ToTwipsU(double inVal) { return (ulong)Math.Max(0, Math.Round(inVal * 20)); }
		public static long ToTwips(double inVal) { return (long)Math.Round(inVal * 20); }
		public static ulong ToHalfPtrU(double inVal) { return (ulong)Math.Max(0, Math.Round(inVal * 2)); }
		public static long ToHalfPts(double inVal) { return (long)Math.Round(inVal * 2); }
	}
}
