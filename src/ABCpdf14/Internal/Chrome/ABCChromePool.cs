using System;
using System.Diagnostics;
using System.IO;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
	/// <summary>
	/// Finds and starts the Chrome worker programs and keeps count of the conversions running
	/// with each set of options.
	/// </summary>
	internal sealed class ABCChromePool
	{
		public static readonly ABCChromePool Instance = new ABCChromePool();

		/// <summary>The program file of a worker, in the engine's folder.</summary>
		public const string WorkerFileName = "ABCChrome.exe";

		private readonly object mSyncRoot = new object();

		private ABCChromePool()
		{
		}

		/// <summary>
		/// Locks the pool and the reference counts of its workers.
		/// </summary>
		public object SyncRoot { get { return mSyncRoot; } }

		/// <summary>
		/// The worker program of an engine: WorkerFileName in a folder named after the engine
		/// (ABCChrome65, ABCChrome, ABCChrome145) beside the library. The file may be missing;
		/// StartProcess reports that.
		/// </summary>
		public static string GetABCChromePath(HtmlEngine engine)
		{
			string folder;
			switch (engine)
			{
				case HtmlEngine.Chrome65: folder = "ABCChrome65"; break;
				case HtmlEngine.Chrome145: folder = "ABCChrome145"; break;
				default: folder = "ABCChrome"; break;
			}
			// The library's own file (its code base), not a shadow copy of it.
			Uri codeBase = new Uri(typeof(ABCChromePool).Assembly.EscapedCodeBase);
			string dir = Path.GetDirectoryName(codeBase.IsFile ? codeBase.LocalPath : typeof(ABCChromePool).Assembly.Location);
			return Path.Combine(Path.Combine(dir ?? string.Empty, folder), WorkerFileName);
		}

		/// <summary>
		/// Marks options as used by a running conversion. The pool keeps no workers between
		/// conversions (each starts its own), so there is nothing to hold for them.
		/// </summary>
		public void AddRef(HtmlManagedOptions options)
		{
		}

		/// <summary>
		/// Ends the use marked by the latest AddRef.
		/// </summary>
		public void DecRef()
		{
		}

		/// <summary>
		/// Starts the worker program with its command line, standard error redirected for the
		/// error messages. Throws FileNotFoundException when the engine's program is not
		/// installed.
		/// </summary>
		public IProcess StartProcess(HtmlEngine engine, string exePath, string commandLine)
		{
			if (string.IsNullOrEmpty(exePath) || !File.Exists(exePath))
				throw new FileNotFoundException("The " + engine + " HTML engine is not available: " + exePath + " was not found.", exePath);
			ProcessStartInfo si = new ProcessStartInfo(exePath, commandLine);
			si.UseShellExecute = false;
			si.CreateNoWindow = true;
			si.RedirectStandardError = true;
			si.WorkingDirectory = Path.GetDirectoryName(exePath);
			return new WorkerProcess(Process.Start(si));
		}

		/// <summary>
		/// A worker started directly.
		/// </summary>
		private sealed class WorkerProcess : IProcess
		{
			private readonly Process mProcess;

			public WorkerProcess(Process process)
			{
				mProcess = process;
			}

			public int Id { get { return mProcess.Id; } }
			public bool HasExited { get { return mProcess.HasExited; } }
			public int ExitCode { get { return mProcess.ExitCode; } }
			public StreamReader StandardError { get { return mProcess.StandardError; } }
			public void Kill() { mProcess.Kill(); }
			public void CloseStandardInput() { if (mProcess.StartInfo.RedirectStandardInput) mProcess.StandardInput.Close(); }
			public bool WaitForExit(int milliseconds) { return mProcess.WaitForExit(milliseconds); }
			public void Close() { mProcess.Close(); }
			public void Dispose() { mProcess.Dispose(); }
		}
	}
}
