namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// Messages of the Python classes.
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// A variable name that is no Python identifier.
		/// </summary>
		internal static string ERR_BadIdentifier { get { return "The name is not a valid Python identifier."; } }

		/// <summary>
		/// A runtime option holding a name that is no Python identifier; {0} is the option.
		/// </summary>
		internal static string ERR_BadPythonNames { get { return "The name given by {0} is not a valid Python identifier."; } }
	}
}
