namespace WebAlvetor.TaskGarden
{
	/// <summary>The processor platform the worker program is compiled for.</summary>
	internal enum Platform
	{
		/// <summary>The platform of the running process.</summary>
		Current = 0,
		AnyCpu = 1,
		x86 = 2,
		x64 = 3
	}
}
