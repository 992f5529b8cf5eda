using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class HttpUtils
	{
		/// <summary>
		/// Decodes %XX escapes (as UTF-8) and '+' as a space, as in a URL; text that is no valid
		/// escape is left as it is. Null gives null.
		/// </summary>
		public static string UrlDecode(string text)
		{
			if (text == null)
				return null;
			return Uri.UnescapeDataString(text.Replace('+', ' '));
		}
	}
}
