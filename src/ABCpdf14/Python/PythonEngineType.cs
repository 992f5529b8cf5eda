namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// The engine that runs Python code for a PythonEnvironment.
	/// </summary>
	public enum PythonEngineType
	{
		/// <summary>
		/// No engine; an environment with it is not valid.
		/// </summary>
		None = 0,
		/// <summary>
		/// Python.NET, embedding CPython in the current process.
		/// </summary>
		PythonNet = 1
	}
}
