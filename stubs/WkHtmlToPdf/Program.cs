// Stand-in for the library's own build of wkhtmltopdf (see README, "Stand-ins"), which WebKitWorker
// runs with the options WebKitTask writes. That build cannot be had, so this program hands the
// conversion on to Debian's wkhtmltopdf, found on the PATH: the options it shares (quiet, page
// width and height, scripts on or off, a script to run, backgrounds, local file access) are passed
// on under Debian's names; the others, which Debian's build does not know or ignores, are left
// out. Its exit code is that of Debian's wkhtmltopdf.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace WebAlvetor.WkHtmlToPdf
{
	internal static class Program
	{
		/// <summary>The options WebKitTask writes with a value after them.</summary>
		private static readonly string[] sWithValue = { "quiet", "disable-pdf-compression", "disable-web-security", "disable-translate", "browser-width", "disable-local-file-access", "disable-local-file-access-from-files", "allow-file-scheme-access", "page-width", "page-height", "repaint-check", "enqueue-javascript-string" };

		private static int Main(string[] args)
		{
			string exe = FindOnPath("wkhtmltopdf");
			if (exe == null)
			{
				Console.Error.WriteLine("wkhtmltopdf is not available: it was not found on the PATH.");
				return 1;
			}
			List<string> options = new List<string>();
			List<string> files = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				if (!args[i].StartsWith("--", StringComparison.Ordinal))
				{
					files.Add(args[i]);
					continue;
				}
				string name = args[i].Substring(2);
				string value = Array.IndexOf(sWithValue, name) >= 0 && i + 1 < args.Length ? args[++i] : null;
				switch (name)
				{
					case "quiet": if (value != "0") options.Add("--quiet"); break;
					case "page-width":
					case "page-height": options.Add("--" + name); options.Add(value); break;
					case "disable-javascript":
					case "enable-javascript": options.Add("--" + name); break;
					case "enqueue-javascript-string": options.Add("--run-script"); options.Add(value); break;
					case "no-background-graphics": options.Add("--no-background"); break;
					case "disable-local-file-access": if (value != "0") options.Add("--disable-local-file-access"); break;
				}
			}
			// The page's URL or file, then the output file, after the options.
			options.AddRange(files);
			StringBuilder line = new StringBuilder();
			foreach (string arg in options)
				line.Append(line.Length > 0 ? " \"" : "\"").Append(arg.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
			ProcessStartInfo si = new ProcessStartInfo(exe, line.ToString());
			si.UseShellExecute = false;
			using (Process process = Process.Start(si))
			{
				process.WaitForExit();
				return process.ExitCode;
			}
		}

		private static string FindOnPath(string name)
		{
			foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator))
			{
				if (dir.Length > 0 && File.Exists(Path.Combine(dir, name)))
					return Path.Combine(dir, name);
			}
			return null;
		}
	}
}
