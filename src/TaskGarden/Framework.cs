namespace WebAlvetor.TaskGarden
{
	/// <summary>The framework version the worker program is compiled against.</summary>
	internal enum Framework
	{
		/// <summary>The compiler's default framework.</summary>
		Default = 0,
		/// <summary>Version 4.0 of the framework.</summary>
		DotNet40 = 1,
		/// <summary>The framework of the running process; a 4.x runtime compiles with the default.</summary>
		Current = Default
	}
}
