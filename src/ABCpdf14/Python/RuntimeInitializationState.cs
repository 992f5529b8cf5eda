namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// Whether, and by whom, the Python runtime's output and paths have been set up.
	/// </summary>
	public enum RuntimeInitializationState
	{
		/// <summary>
		/// Not set up.
		/// </summary>
		Uninitialized = 0,
		/// <summary>
		/// Set up by PythonRuntime.AutoInitializeRuntime; may be set up again.
		/// </summary>
		AutoInitialized = 1,
		/// <summary>
		/// Set up by PythonRuntimeOptions.InitializeRuntime; automatic set-up no longer applies.
		/// </summary>
		UserInitialized = 0x100
	}
}
