using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

// The test classes run one after another: under Mono, test classes that start at once have
// crashed the test host in its type loader.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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

		/// <summary>How many times the part stands in the text.</summary>
		internal static int CountOf(string text, string part)
		{
			int n = 0;
			for (int i = text.IndexOf(part, StringComparison.Ordinal); i >= 0; i = text.IndexOf(part, i + part.Length, StringComparison.Ordinal))
				n++;
			return n;
		}

		/// <summary>
		/// A page (the first unless named) at 72 dpi (one pixel a point) as a PPM image.
		/// </summary>
		internal sealed class Render
		{
			private readonly byte[] mData;
			private readonly int mStart, mWidth, mHeight;

			public Render(string pdf, int page = 1)
			{
				mData = Run("pdftoppm", "-r 72 -f " + page + " -l " + page + " \"" + pdf + "\"");
				string[] head = new string[4];
				int p = 0;
				for (int i = 0; i < 4; i++)
				{
					while (char.IsWhiteSpace((char)mData[p])) p++;
					int s = p;
					while (!char.IsWhiteSpace((char)mData[p])) p++;
					head[i] = Encoding.ASCII.GetString(mData, s, p - s);
				}
				mWidth = int.Parse(head[1]);
				mHeight = int.Parse(head[2]);
				mStart = p + 1;
			}

			/// <summary>The colour at a point in PDF coordinates (from the bottom left).</summary>
			public int[] At(double x, double y)
			{
				int px = (int)x, py = mHeight - 1 - (int)y;
				int i = mStart + 3 * (py * mWidth + px);
				return new int[] { mData[i], mData[i + 1], mData[i + 2] };
			}

			/// <summary>Whether some pixel of the area (PDF coordinates) is darker than gray.</summary>
			public bool HasInk(double left, double bottom, double right, double top)
			{
				for (double y = bottom; y < top; y++)
					for (double x = left; x < right; x++)
					{
						int[] c = At(x, y);
						if (c[0] + c[1] + c[2] < 384)
							return true;
					}
				return false;
			}
		}
	}
}
