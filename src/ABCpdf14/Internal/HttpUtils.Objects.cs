using System;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class HttpUtils
	{
		/// <summary>
		/// Encodes text for a URL query: letters, digits and -_.!*'() stay, a space becomes '+',
		/// every other byte of its UTF-8 form becomes %XX. Null gives null.
		/// </summary>
		public static string UrlEncode(string text)
		{
			return Encode(text, true);
		}

		/// <summary>
		/// Encodes text for the path part of a URL: as UrlEncode, but a space becomes %20 and '/'
		/// stays. Null gives null.
		/// </summary>
		public static string UrlPathEncode(string text)
		{
			return Encode(text, false);
		}

		private static string Encode(string text, bool query)
		{
			if (text == null)
				return null;
			StringBuilder sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(text))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.!*'()".IndexOf(c) >= 0 || (!query && c == '/'))
					sb.Append(c);
				else if (c == ' ' && query)
					sb.Append('+');
				else
					sb.Append('%').Append(((int)b).ToString("X2"));
			}
			return sb.ToString();
		}
	}
}
