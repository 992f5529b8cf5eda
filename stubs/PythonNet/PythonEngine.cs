// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository): starting and stopping the interpreter and its version strings, handed on to the
// pythonnet package's Python.Runtime.PythonEngine.
using System;
using System.Collections.Generic;
using Pn = Python.Runtime;

namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// The embedded interpreter.
	/// </summary>
	public static class PythonEngine
	{
		/// <summary>Whether the interpreter is running.</summary>
		public static bool IsInitialized { get { return Pn.PythonEngine.IsInitialized; } }

		/// <summary>
		/// Starts the interpreter from the library that Runtime.SetUp chose; this thread then holds
		/// the GIL.
		/// </summary>
		/// <param name="setNoSiteFlag">Start without importing the site module.</param>
		/// <param name="args">sys.argv; null for none.</param>
		/// <param name="setSysArgv">Whether to set sys.argv.</param>
		/// <param name="initSigs">Whether Python installs its signal handlers.</param>
		public static void Initialize(bool setNoSiteFlag, IEnumerable<string> args, bool setSysArgv, bool initSigs)
		{
			if (setNoSiteFlag)
				Pn.PythonEngine.SetNoSiteFlag();
			Pn.PythonEngine.Initialize(args ?? new string[0], setSysArgv, initSigs);
		}

		/// <summary>Releases the GIL held by this thread.</summary>
		public static IntPtr BeginAllowThreads() { return Pn.PythonEngine.BeginAllowThreads(); }

		/// <summary>Stops the interpreter.</summary>
		public static void Shutdown() { Pn.PythonEngine.Shutdown(); }

		/// <summary>Python version string.</summary>
		public static string Version { get { return Pn.PythonEngine.Version; } }
		/// <summary>Python build info string.</summary>
		public static string BuildInfo { get { return Pn.PythonEngine.BuildInfo; } }
		/// <summary>Python platform string.</summary>
		public static string Platform { get { return Pn.PythonEngine.Platform; } }
		/// <summary>Python copyright string.</summary>
		public static string Copyright { get { return Pn.PythonEngine.Copyright; } }
		/// <summary>Python compiler string.</summary>
		public static string Compiler { get { return Pn.PythonEngine.Compiler; } }
	}
}
