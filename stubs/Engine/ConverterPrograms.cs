// Stand-in for the native engine's renderer and import converters (see README, "Stand-ins").
// They are not rebuilt: the work is handed on to the Debian programs that do it (pdftoppm,
// rsvg-convert, gs, xpstopdf, soffice), found on the PATH. Where a program is missing, the
// caller's own "not available" error stands.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class ConverterPrograms
	{
		/// <summary>The full path of a program found on the PATH; null when it is not there.</summary>
		public static string Find(string name)
		{
			foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
				if (dir.Length > 0 && File.Exists(Path.Combine(dir, name)))
					return Path.Combine(dir, name);
			return null;
		}

		/// <summary>
		/// Runs a program found on the PATH and waits for it up to timeout milliseconds (-1 for
		/// no limit). A missing program ends in a PDFException with the notAvailable message; a
		/// program that fails or runs out of time, in one with what it wrote to its error output.
		/// </summary>
		public static void Run(string name, string arguments, int timeout, string notAvailable)
		{
			string exe = Find(name);
			if (exe == null)
				throw PDFException.Create(notAvailable);
			ProcessStartInfo si = new ProcessStartInfo(exe, arguments);
			si.UseShellExecute = false;
			si.RedirectStandardOutput = true;
			si.RedirectStandardError = true;
			using (Process p = Process.Start(si))
			{
				Task<string> output = p.StandardOutput.ReadToEndAsync();
				Task<string> error = p.StandardError.ReadToEndAsync();
				if (!p.WaitForExit(timeout))
				{
					p.Kill();
					throw PDFException.Create(name + " did not finish within " + timeout + " ms.");
				}
				if (p.ExitCode != 0)
					throw PDFException.Create(name + " failed: " + (error.Result + output.Result).Trim());
			}
		}

		/// <summary>A path as one argument of a command line.</summary>
		public static string Quote(string path)
		{
			return "\"" + path + "\"";
		}
	}
}
