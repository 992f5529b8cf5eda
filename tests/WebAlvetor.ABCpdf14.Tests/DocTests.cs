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
	/// and the error paths for data that cannot be read.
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
			string path = TempPath("two.pdf");
			using (Doc doc = new Doc())
			{
				doc.AddPage();
				doc.AddPage();
				doc.Save(path);
			}
			Assert.Equal(2, PdfInfoPages(path));

			using (Doc read = new Doc())
			{
				read.Read(path);
				Assert.Equal(2, read.PageCount);
				Assert.Equal(1, read.PageNumber);
				Assert.Equal("0 0 612 792", read.MediaBox.String);
			}
			File.Delete(path);
		}

		[Fact]
		public void GhostscriptDocumentIsReadChangedAndSaved()
		{
			string path = TempPath("gs.pdf");
			using (Doc doc = new Doc())
			{
				doc.Read(DataPath("gs-three-pages.pdf"));
				Assert.Equal(3, doc.PageCount);
				doc.SetInfo(doc.Root, "Lang:Text", "en-GB");
				doc.PageNumber = 2;
				doc.SetInfo(doc.Page, "Rotate", 90);
				doc.Save(path);
			}
			Assert.Contains("Pages:           3", PdfInfo(path));

			using (Doc read = new Doc())
			{
				read.Read(File.ReadAllBytes(path));
				Assert.Equal("en-GB", read.GetInfo(read.Root, "Lang"));
				read.PageNumber = 2;
				Assert.Equal(90, read.GetInfoInt(read.Page, "Rotate"));
			}
			File.Delete(path);
		}

		[Fact]
		public void CrossReferenceAndObjectStreamsAreRead()
		{
			string path = TempPath("objstm.pdf");
			using (Doc doc = new Doc())
			{
				using (FileStream fs = File.OpenRead(DataPath("gs-three-pages-objstm.pdf")))
					doc.Read(fs);
				Assert.Equal(3, doc.PageCount);
				File.WriteAllBytes(path, doc.GetData());
			}
			Assert.Equal(3, PdfInfoPages(path));
			File.Delete(path);
		}

		[Fact]
		public void IncrementalSaveAppendsARevision()
		{
			byte[] original = File.ReadAllBytes(DataPath("gs-three-pages.pdf"));
			string path = TempPath("inc.pdf");
			using (Doc doc = new Doc())
			{
				doc.Read(original);
				doc.SetInfo(doc.Root, "Lang:Text", "fr-FR");
				doc.SaveOptions.Incremental = true;
				doc.Save(path);
			}
			byte[] saved = File.ReadAllBytes(path);
			Assert.True(saved.Length > original.Length);
			for (int i = 0; i < original.Length; i++)
				Assert.Equal(original[i], saved[i]);
			string update = Encoding.GetEncoding(28591).GetString(saved, original.Length, saved.Length - original.Length);
			Assert.Contains("/Prev ", update);
			Assert.Equal(3, PdfInfoPages(path));

			// An update of a file whose cross-reference data is a stream.
			using (Doc doc = new Doc())
			{
				doc.Read(DataPath("gs-three-pages-objstm.pdf"));
				doc.SetInfo(doc.Root, "Lang:Text", "de-DE");
				doc.SaveOptions.Incremental = true;
				doc.Save(path + ".objstm.pdf");
			}
			Assert.Equal(3, PdfInfoPages(path + ".objstm.pdf"));
			File.Delete(path + ".objstm.pdf");

			using (Doc read = new Doc())
			{
				read.Read(saved);
				Assert.Equal("fr-FR", read.GetInfo(read.Root, "Lang"));
				Assert.Equal(2, read.mDoc.Store.Get(read.Root).Revision);
			}
			File.Delete(path);
		}

		[Fact]
		public void DataThatIsNoPdfOrIsEncryptedIsRefused()
		{
			using (Doc doc = new Doc())
			{
				PDFException e = Assert.Throws<PDFException>(() => doc.Read(Encoding.ASCII.GetBytes("This is a text file, not a PDF.")));
				Assert.Contains("not a PDF", e.Message);
				e = Assert.Throws<PDFException>(() => doc.Read(DataPath("gs-three-pages-encrypted.pdf")));
				Assert.Contains("encrypted", e.Message);
				// A refused read leaves an empty document.
				Assert.Equal(0, doc.PageCount);
			}
		}
	
		[Fact]
		public void InfoPathsReachEntriesArrayItemsStreamsAndDocumentSettings()
		{
			using (Doc doc = new Doc())
			{
				doc.AddPage();
				doc.AddPage();
				int pages = doc.GetInfoInt(doc.Root, "Pages:Ref");
				Assert.Equal("Pages", doc.GetInfo(pages, "Type"));
				Assert.Equal(2, doc.GetInfoInt(pages, "Count"));
				Assert.Equal(doc.Page.ToString(), doc.GetInfo(pages, "Kids[1]:Ref"));

				doc.SetInfo(doc.Page, "Resources.Font.F1.Type", "/Font");
				doc.SetInfo(doc.Page, "Resources/Font/F1/BaseFont", "Helvetica");
				Assert.Equal("Helvetica", doc.GetInfo(doc.Page, "Resources.Font.F1.BaseFont"));

				int content = doc.AddObject("<< >>");
				doc.SetInfo(content, "Stream", "BT /F1 12 Tf 72 720 Td (Hi) Tj ET");
				Assert.Equal(33, doc.GetInfoInt(content, "Length"));
				doc.SetInfo(doc.Page, "Contents:Ref", content);
				Assert.Equal("BT /F1 12 Tf 72 720 Td (Hi) Tj ET", doc.GetInfo(doc.Page, "Contents.Stream"));

				doc.SetInfo(doc.Page, "UserUnit", 1.5);
				Assert.Equal(1.5, doc.GetInfoDouble(doc.Page, "UserUnit"));
				doc.SetInfo(doc.Page, "UserUnit:Del", "");
				Assert.Equal("", doc.GetInfo(doc.Page, "UserUnit"));

				// Object ID 0 holds document-level settings, not PDF entries.
				doc.SetInfo(0, "MySetting", true);
				Assert.True(doc.GetInfoBool(0, "MySetting"));

				doc.Delete(doc.Page);
				Assert.Equal(1, doc.PageCount);
				Assert.Equal(1, doc.GetInfoInt(pages, "Count"));
			}
		}

		[Fact]
		public void BrokenCrossReferenceIsRepairedByScanning()
		{
			Encoding latin1 = Encoding.GetEncoding(28591);
			string text = latin1.GetString(File.ReadAllBytes(DataPath("gs-three-pages.pdf")));
			string broken = text.Substring(0, text.LastIndexOf("startxref")) + "startxref\n99999\n%%EOF\n";
			using (Doc doc = new Doc())
			{
				doc.Read(latin1.GetBytes(broken));
				Assert.Equal(3, doc.PageCount);
			}
		}
	
		[Fact]
		public void StreamDataIsDecodedThroughItsFilters()
		{
			using (Doc doc = new Doc())
			{
				Func<string, string, string> decode = (filter, raw) =>
				{
					int id = doc.AddObject("<< >>");
					doc.SetInfo(id, "Stream", raw);
					doc.SetInfo(id, "Filter", filter);
					return doc.GetInfo(id, "Stream");
				};
				Assert.Equal("Hello", decode("/ASCIIHexDecode", "48 65 6C6C 6F>"));
				Assert.Equal("Hello", decode("/ASCII85Decode", "87cURDZ~>"));
				Assert.Equal("HelloAAA", decode("/RunLengthDecode", "\u0004Hello\u00FEA\u0080"));
				// The example of the PDF reference: 9-bit codes 256 45 258 258 65 259 66 257.
				Assert.Equal("-----A---B", decode("/LZWDecode", "\u0080\u000B\u0060\u0050\u0022\u000C\u000C\u0085\u0001"));
				// Filters apply in order: the hex text holds zlib data.
				Assert.Equal("Hello Hello Hello", decode("[/ASCIIHexDecode /FlateDecode]", "789CF348CDC9C957F0409000360E061D>"));
			}
		}
	}
}
