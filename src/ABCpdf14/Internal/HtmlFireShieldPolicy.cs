namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Whether FireShield access rules are applied to an HTML conversion: None turns them off.
	/// </summary>
	internal enum HtmlFireShieldPolicy
	{
		None = 0,
		Default = 1,
	}
}
