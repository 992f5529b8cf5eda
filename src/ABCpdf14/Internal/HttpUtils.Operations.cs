namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class HttpUtils
	{
		/// <summary>
		/// Text with the characters that HTML gives meaning to written as entities; with
		/// encodeSpaces, spaces are written as non-breaking spaces as well.
		/// </summary>
		public static string HtmlEncode(string text, bool encodeSpaces)
		{
			string html = System.Net.WebUtility.HtmlEncode(text);
			return encodeSpaces && html != null ? html.Replace(" ", "&#160;") : html;
		}
	}
}
