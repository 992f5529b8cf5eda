namespace WebAlvetor.TaskGarden.Launcher
{
	/// <summary>What a client asks the launcher service to do with a process it launched.</summary>
	internal enum ProcessOperaton
	{
		GetProcessExited = 0,
		KillProcess = 1,
		CloseProcessStandardInput = 2
	}
}
