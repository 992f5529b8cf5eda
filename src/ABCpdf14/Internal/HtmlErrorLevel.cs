namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// How much the browser worker writes to its log. The name is passed on the worker's
	/// command line (--log-severity); None asks for no log severity at all, Default for the
	/// worker's own default, and the log is then removed when the worker shuts down.
	/// </summary>
	internal enum HtmlErrorLevel
	{
		Default,
		Verbose,
		Info,
		Warning,
		Error,
		Fatal,
		None,
	}
}
