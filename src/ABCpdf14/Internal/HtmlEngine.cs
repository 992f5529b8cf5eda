namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The browser worker program that renders HTML, in order of release: code compares engines
	/// with &lt; and &gt;= to pick features (single-process mode up to Chrome, resource rules from
	/// Chrome145).
	/// </summary>
	internal enum HtmlEngine
	{
		Chrome65 = 1,
		Chrome = 2,
		Chrome145 = 3,
	}
}
