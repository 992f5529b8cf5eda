using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Numbers as the exporters write them into user-facing markup and script: invariant culture,
	/// no exponent, at most four decimal places and no trailing zeros (1.5, 20, 0.3333).
	/// </summary>
	internal static class UserNumUtils
	{
		public static string MakeString(double value)
		{
			string s = value.ToString("0.####", CultureInfo.InvariantCulture);
			return s == "-0" ? "0" : s;
		}

		public static string MakeString(int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		public static string MakeString(uint value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
