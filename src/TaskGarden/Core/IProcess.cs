using System;
using System.IO;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>A started process, whether this process started it or the launcher service did.</summary>
	internal interface IProcess : IDisposable
	{
		int Id { get; }
		bool HasExited { get; }
		int ExitCode { get; }
		/// <summary>The process's standard error; throws InvalidOperationException when it was not redirected.</summary>
		StreamReader StandardError { get; }
		void Kill();
		/// <summary>Closes the process's standard input, which tells a worker to quit.</summary>
		void CloseStandardInput();
		bool WaitForExit(int milliseconds);
		void Close();
	}
}
