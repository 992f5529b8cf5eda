namespace WebAlvetor.TaskGarden
{
	/// <summary>How a worker process is started.</summary>
	internal enum RunIn
	{
		/// <summary>Through the launcher service when the start needs it (another user from session 0), otherwise directly.</summary>
		Auto = 0,
		/// <summary>Started directly by this process.</summary>
		Process = 1,
		/// <summary>Always started through the launcher service.</summary>
		LauncherService = 2
	}
}
