using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class XUtils
	{
		/// <summary>
		/// An ARGB colour as an XColor string: red, green and blue from 0 to 255, with alpha as a
		/// fourth value when the colour is not opaque ("255 0 0", "255 0 0 128").
		/// </summary>
		public static string ToXColorString(WebAlvetor.FlashEngine.Argb color)
		{
			string rgb = color.R.ToString(CultureInfo.InvariantCulture) + " " + color.G.ToString(CultureInfo.InvariantCulture) + " " + color.B.ToString(CultureInfo.InvariantCulture);
			return color.A == 255 ? rgb : rgb + " " + color.A.ToString(CultureInfo.InvariantCulture);
		}
	}
}
