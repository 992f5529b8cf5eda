using System;
using System.IO;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// A started helper process, whether started directly or through the launcher service for
	/// another user.
	/// </summary>
	internal interface IProcess : IDisposable
	{
		bool HasExited { get; }
		int ExitCode { get; }
		/// <summary>The process's standard error; throws InvalidOperationException when it was not redirected.</summary>
		StreamReader StandardError { get; }
		void Kill();
		void Close();
	}
}
