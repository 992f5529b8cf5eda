// Stand-in for the FireShield sandbox library (see README, "Stand-ins").
// The real FireShield starts a program under a file and network access sandbox driven by text
// rules. That library cannot be had here, so this stand-in enforces no rules: asked to run a
// program under rules it refuses with "FireShield is not available"; with no rules it simply
// runs the program, waits for it up to Timeout and reports how it ended.
using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal.FireShield
{
	/// <summary>
	/// One program run under FireShield.
	/// </summary>
	internal sealed class FireShieldProcess
	{
		/// <summary>How a run ended.</summary>
		public sealed class Results
		{
			public int ExitCode;
			public bool TimedOut;
		}

		private readonly string mExePath;
		private readonly string mArgs;
		private readonly string mWorkingDir;
		private readonly string mLibraryPath;
		private Process mProcess;

		public string Rules;
		public int Flags;
		public TimeSpan Timeout = TimeSpan.FromSeconds(20);

		public FireShieldProcess(string exePath, string args, string workingDir, string libraryPath)
		{
			mExePath = exePath;
			mArgs = args;
			mWorkingDir = workingDir;
			mLibraryPath = libraryPath;
		}

		public bool IsAlive
		{
			get
			{
				Process p = mProcess;
				return p != null && !p.HasExited;
			}
		}

		/// <summary>
		/// Runs the program to its end (or kills it at Timeout).
		/// </summary>
		public Results Start()
		{
			if (!string.IsNullOrWhiteSpace(Rules))
				throw new NotSupportedException("FireShield is not available: the program cannot be run under access rules (" + mLibraryPath + ").");
			ProcessStartInfo si = new ProcessStartInfo(mExePath, mArgs);
			si.UseShellExecute = false;
			si.WorkingDirectory = mWorkingDir ?? string.Empty;
			mProcess = Process.Start(si);
			Results results = new Results();
			if (!mProcess.WaitForExit((int)Math.Min(int.MaxValue, Math.Max(0, Timeout.TotalMilliseconds))))
			{
				results.TimedOut = true;
				Terminate(1);
				mProcess.WaitForExit();
			}
			results.ExitCode = mProcess.ExitCode;
			return results;
		}

		public void Terminate(int exitCode)
		{
			Process p = mProcess;
			if (p != null && !p.HasExited)
				p.Kill();
		}
	}
}
