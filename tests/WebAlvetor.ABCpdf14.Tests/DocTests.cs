using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// The document jobs: licence state, writing and reading PDF files (whole and incremental),
	/// and the error paths for data that cannot be read. Doc itself waits for the IndirectObject
	/// class cycle to compile, so the file jobs are checked on the document engine Doc calls.
	/// </summary>
	public class DocTests
	{
		private static string DataPath(string name)
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (dir != null && !Directory.Exists(Path.Combine(dir, "data")))
				dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
			return Path.Combine(dir, "data", name);
		}

		private static string TempPath(string name)
		{
			return Path.Combine(Path.GetTempPath(), "doctests-" + Guid.NewGuid().ToString("N") + "-" + name);
		}

		private static string PdfInfo(string path)
		{
			ProcessStartInfo psi = new ProcessStartInfo("pdfinfo", "\"" + path + "\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			using (Process p = Process.Start(psi))
			{
				string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
				p.WaitForExit();
				Assert.True(p.ExitCode == 0, output);
				return output;
			}
		}

		private static int PdfInfoPages(string path)
		{
			foreach (string line in PdfInfo(path).Split('\n'))
				if (line.StartsWith("Pages:", StringComparison.Ordinal))
					return int.Parse(line.Substring(6).Trim());
			return -1;
		}

		private static void Save(NDoc doc, string path, bool incremental)
		{
			using (FileStream fs = File.Create(path))
				doc.Save(fs, incremental);
		}

		[Fact]
		public void EveryLicenceIsRefused()
		{
			Exception e = Assert.Throws<Exception>(() => XSettings.InstallLicense("ABCDEFGH"));
			Assert.Equal(Localization.Invalid, e.Message);
			Assert.False(XSettings.InstallTrialLicense(Localization.License_Trial));
			Assert.False(XSettings.LicenseValid);
			Assert.Equal(14, XSettings.Version);
		}

		[Fact]
		public void TwoPageDocumentOpensInPdfinfoAndReadsBack()
		{
			NDoc doc = new NDoc();
			doc.AddPage("0 0 612 792");
			doc.AddPage("0 0 612 792");
			string path = TempPath("two.pdf");
			Save(doc, path, false);
			Assert.Equal(2, PdfInfoPages(path));

			NDoc read = new NDoc();
			Assert.Null(read.ReadPdf(File.ReadAllBytes(path), null));
			Assert.Equal(2, read.PageCount);
			Assert.Equal("0 0 612 792", read.GetPageBox(read.Page, "MediaBox"));
			File.Delete(path);
		}

		[Fact]
		public void GhostscriptDocumentIsReadChangedAndSaved()
		{
			NDoc doc = new NDoc();
			Assert.Null(doc.ReadPdf(File.ReadAllBytes(DataPath("gs-three-pages.pdf")), null));
			Assert.Equal(3, doc.PageCount);
			doc.SetInfo(doc.Root, "Lang:Text", "en-GB");
			doc.SetInfo(doc.Page, "Rotate", "90");
			string path = TempPath("gs.pdf");
			Save(doc, path, false);
			string info = PdfInfo(path);
			Assert.Contains("Pages:           3", info);

			NDoc read = new NDoc();
			Assert.Null(read.ReadPdf(File.ReadAllBytes(path), null));
			Assert.Equal("en-GB", read.GetInfo(read.Root, "Lang"));
			Assert.Equal(90, read.GetInfoInt(read.Page, "Rotate"));
			File.Delete(path);
		}

		[Fact]
		public void CrossReferenceAndObjectStreamsAreRead()
		{
			NDoc doc = new NDoc();
			Assert.Null(doc.ReadPdf(File.ReadAllBytes(DataPath("gs-three-pages-objstm.pdf")), null));
			Assert.Equal(3, doc.PageCount);
			string path = TempPath("objstm.pdf");
			Save(doc, path, false);
			Assert.Equal(3, PdfInfoPages(path));
			File.Delete(path);
		}

		[Fact]
		public void IncrementalSaveAppendsARevision()
		{
			byte[] original = File.ReadAllBytes(DataPath("gs-three-pages.pdf"));
			NDoc doc = new NDoc();
			Assert.Null(doc.ReadPdf(original, null));
			doc.SetInfo(doc.Root, "Lang:Text", "fr-FR");
			string path = TempPath("inc.pdf");
			Save(doc, path, true);
			byte[] saved = File.ReadAllBytes(path);
			Assert.True(saved.Length > original.Length);
			for (int i = 0; i < original.Length; i++)
				Assert.Equal(original[i], saved[i]);
			string update = Encoding.GetEncoding(28591).GetString(saved, original.Length, saved.Length - original.Length);
			Assert.Contains("/Prev ", update);
			Assert.Equal(3, PdfInfoPages(path));

			NDoc read = new NDoc();
			Assert.Null(read.ReadPdf(saved, null));
			Assert.Equal("fr-FR", read.GetInfo(read.Root, "Lang"));
			Assert.Equal(2, read.Revisions);
			Assert.Equal(2, read.Store.Get(read.Root).Revision);
			File.Delete(path);
		}

		[Fact]
		public void DataThatIsNoPdfOrIsEncryptedIsRefused()
		{
			NDoc doc = new NDoc();
			Assert.NotNull(doc.ReadPdf(Encoding.ASCII.GetBytes("This is a text file, not a PDF."), null));
			Assert.NotNull(doc.ReadPdf(File.ReadAllBytes(DataPath("gs-three-pages-encrypted.pdf")), null));
			// A refused read leaves an empty document.
			Assert.Equal(0, doc.PageCount);
			PDFException e = Assert.IsType<PDFException>(PDFException.Create(doc.ReadPdf(new byte[] { 1, 2, 3 }, null)));
			Assert.Contains("not a PDF", e.Message);
		}
	}
}
