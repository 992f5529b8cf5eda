namespace WebAlvetor.TaskGarden
{
	/// <summary>How the worker program loads the library's assemblies from their folder.</summary>
	internal enum LoadingStrategy
	{
		/// <summary>Assembly.LoadFrom: the load-from context, so dependencies beside the file are found.</summary>
		LoadFrom = 0,
		/// <summary>Assembly.LoadFile: each file loaded on its own, without the load-from context.</summary>
		LoadBytes = 1
	}
}
