using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// The Debian tools the tests check files with (pdftotext, pdfinfo, pdftoppm, qpdf, ...),
	/// and the files of the data folder.
	/// </summary>
	internal static class Tools
	{
		/// <summary>The path of a file in the tests' data folder.</summary>
		internal static string DataPath(string name)
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (dir != null && !Directory.Exists(Path.Combine(dir, "data")))
				dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
			return Path.Combine(dir, "data", name);
		}

		/// <summary>Runs a tool and gives what it writes; it must end without error.</summary>
		internal static byte[] Run(string tool, string args)
		{
			ProcessStartInfo psi = new ProcessStartInfo(tool, args);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			using (Process p = Process.Start(psi))
			{
				MemoryStream output = new MemoryStream();
				p.StandardOutput.BaseStream.CopyTo(output);
				string errors = p.StandardError.ReadToEnd();
				p.WaitForExit();
				Assert.True(p.ExitCode == 0, tool + ": " + errors);
				return output.ToArray();
			}
		}

		/// <summary>Runs a tool and gives what it writes as text.</summary>
		internal static string RunText(string tool, string args)
		{
			return Encoding.UTF8.GetString(Run(tool, args));
		}
	}
}
