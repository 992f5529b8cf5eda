namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// The engine that renders HTML.
	/// </summary>
	public enum EngineType
	{
		/// <summary>The default engine.</summary>
		Default = 0,
		/// <summary>MSHTML.</summary>
		MSHtml = 1,
		/// <summary>WebKit.</summary>
		WebKit = 2,
		/// <summary>Chrome.</summary>
		Chrome = 3,
	}
}
