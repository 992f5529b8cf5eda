namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	/// <summary>
	/// Settings of one SVG import.
	/// </summary>
	internal sealed class SVGOptions
	{
		/// <summary>
		/// Pixels per inch used to turn absolute units (in, cm, mm, pc, pt) into pixels; the CSS
		/// reference resolution of 96 unless set otherwise.
		/// </summary>
		public double DefaultDpi = 96.0;
	}
}
