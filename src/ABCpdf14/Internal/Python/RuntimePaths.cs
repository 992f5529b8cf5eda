namespace WebAlvetor.ABCpdf14.Internal.Python
{
	/// <summary>
	/// Paths the Python runtime is set up with.
	/// </summary>
	internal static class RuntimePaths
	{
		/// <summary>
		/// Path of the Python virtual environment that sys.prefix and sys.executable are pointed at
		/// (<see langword="null"/> for none).
		/// </summary>
		public static string VEnvPath;
	}
}
