namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The CSS media type a page is rendered for; the number is sent to the worker as it is.
	/// </summary>
	internal enum HtmlMedia
	{
		Screen = 0,
		Print = 1,
	}
}
