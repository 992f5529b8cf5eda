namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// Whether the Python engine is started.
	/// </summary>
	public enum InitializationState
	{
		/// <summary>
		/// Not started.
		/// </summary>
		Uninitialized = 0,
		/// <summary>
		/// Starting.
		/// </summary>
		Initializing = 1,
		/// <summary>
		/// Started.
		/// </summary>
		Initialized = 2,
		/// <summary>
		/// Stopping.
		/// </summary>
		ShuttingDown = 3
	}
}
