using System;

namespace WebAlvetor.TaskGarden
{
	/// <summary>
	/// The worker program that pool instances are started from: the file to run, the arguments put
	/// before the worker's own, and whether the file goes when the template is disposed.
	/// </summary>
	internal interface ITemplate : IDisposable
	{
		string FileName { get; }
		string Arguments { get; }
		bool DeleteFileOnExit { get; }
	}
}
