using System;
using System.IO;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using static WebAlvetor.ABCpdf14.Tests.Tools;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// The document jobs: licence state, writing and reading PDF files (whole and incremental),
	/// and the error paths for data that cannot be read.
	/// </summary>
	public class DocTests
	{
		/// <summary>
		/// A fresh GUID in each name keeps tests that run in parallel from sharing a file.
		/// </summary>
		private static string TempPath(string name)
		{
			return Path.Combine(Path.GetTempPath(), "doctests-" + Guid.NewGuid().ToString("N") + "-" + name);
		}

		private static string PdfInfo(string path)
		{
			return RunText("pdfinfo", "\"" + path + "\"");
		}

		private static int PdfInfoPages(string path)
		{
			// Returns -1 if pdfinfo prints no "Pages:" line, so the caller's equality check fails
			// instead of throwing here; 6 is the length of "Pages:".
			foreach (string line in PdfInfo(path).Split('\n'))
				if (line.StartsWith("Pages:", StringComparison.Ordinal))
					return int.Parse(line.Substring(6).Trim());
			return -1;
		}

		[Fact]
		public void EveryLicenceIsRefused()
		{
			// Every key is refused with the localized "invalid" message, and a trial key returns
			// false instead of throwing.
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
				// With no size set, a page gets a 612 by 792 point box, which is US Letter.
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
				// The ":Text" suffix stores the value as a PDF text string; it reads back under
				// the bare key "Lang".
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
				// GetData gives the saved file as bytes, the same output as Save(path).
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
			// An incremental save must leave every original byte in place and only append.
			for (int i = 0; i < original.Length; i++)
				Assert.Equal(original[i], saved[i]);
			// Code page 28591 is Latin-1, which maps each byte to one char, so binary data
			// survives the conversion to a string.
			string update = Encoding.GetEncoding(28591).GetString(saved, original.Length, saved.Length - original.Length);
			// The appended trailer must link back to the earlier cross-reference section through
			// /Prev.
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
				// No cause is made up from a stale Win32 error.
				Assert.Null(e.InnerException);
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
				// ":Ref" gives the object ID an entry refers to, not its text.
				int pages = doc.GetInfoInt(doc.Root, "Pages:Ref");
				Assert.Equal("Pages", doc.GetInfo(pages, "Type"));
				Assert.Equal(2, doc.GetInfoInt(pages, "Count"));
				// Kids indices start at 0, so Kids[1] is the second page, which is current after
				// the second AddPage.
				Assert.Equal(doc.Page.ToString(), doc.GetInfo(pages, "Kids[1]:Ref"));

				doc.SetInfo(doc.Page, "Resources.Font.F1.Type", "/Font");
				// Dots and slashes are both accepted as path separators.
				doc.SetInfo(doc.Page, "Resources/Font/F1/BaseFont", "Helvetica");
				Assert.Equal("Helvetica", doc.GetInfo(doc.Page, "Resources.Font.F1.BaseFont"));

				int content = doc.AddObject("<< >>");
				doc.SetInfo(content, "Stream", "BT /F1 12 Tf 72 720 Td (Hi) Tj ET");
				// Length counts the stream bytes: the content text is 33 characters.
				Assert.Equal(33, doc.GetInfoInt(content, "Length"));
				doc.SetInfo(doc.Page, "Contents:Ref", content);
				Assert.Equal("BT /F1 12 Tf 72 720 Td (Hi) Tj ET", doc.GetInfo(doc.Page, "Contents.Stream"));

				doc.SetInfo(doc.Page, "UserUnit", 1.5);
				Assert.Equal(1.5, doc.GetInfoDouble(doc.Page, "UserUnit"));
				// ":Del" removes the entry, and a missing entry reads back as "".
				doc.SetInfo(doc.Page, "UserUnit:Del", "");
				Assert.Equal("", doc.GetInfo(doc.Page, "UserUnit"));

				// Object ID 0 holds document-level settings, not PDF entries.
				doc.SetInfo(0, "MySetting", true);
				Assert.True(doc.GetInfoBool(0, "MySetting"));

				doc.Delete(doc.Page);
				Assert.Equal(1, doc.PageCount);
				// Deleting a page also updates Count in the page tree.
				Assert.Equal(1, doc.GetInfoInt(pages, "Count"));
			}
		}

		[Fact]
		public void BrokenCrossReferenceIsRepairedByScanning()
		{
			Encoding latin1 = Encoding.GetEncoding(28591);
			string text = latin1.GetString(File.ReadAllBytes(DataPath("gs-three-pages.pdf")));
			// Everything up to the last "startxref" is kept, so every object is still there, but
			// the offset 99999 points to no cross-reference data. The reader must find the objects
			// by scanning.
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
				// RunLength bytes: length byte 4 copies the next 5 bytes ("Hello"); 254 repeats
				// the next byte 257 - 254 = 3 times ("AAA"); 128 ends the data.
				Assert.Equal("HelloAAA", decode("/RunLengthDecode", "\u0004Hello\u00FEA\u0080"));
				// The example of the PDF reference: 9-bit codes 256 45 258 258 65 259 66 257.
				Assert.Equal("-----A---B", decode("/LZWDecode", "\u0080\u000B\u0060\u0050\u0022\u000C\u000C\u0085\u0001"));
				// Filters apply in order: the hex text holds zlib data.
				Assert.Equal("Hello Hello Hello", decode("[/ASCIIHexDecode /FlateDecode]", "789CF348CDC9C957F0409000360E061D>"));
			}
		}
	
		[Fact]
		public void PagesAreAddedAfterTheCurrentPage()
		{
			using (Doc doc = new Doc())
			{
				int first = doc.AddPage();
				int second = doc.AddPage();
				Assert.Equal(2, doc.PageNumber);
				doc.PageNumber = 1;
				// A new page goes directly after the current page, here as page 2, and becomes
				// current; the earlier second page moves to 3.
				int inserted = doc.AddPage();
				Assert.Equal(2, doc.PageNumber);
				doc.PageNumber = 3;
				Assert.Equal(second, doc.Page);
				// Deleting the current page makes the page before it current.
				doc.Page = inserted;
				doc.Delete(inserted);
				Assert.Equal(first, doc.Page);
				Assert.Equal(2, doc.PageCount);
				// Only two pages are left, so page 3 is out of range.
				Assert.Throws<ArgumentOutOfRangeException>(() => doc.PageNumber = 3);
			}
		}
	

		[Fact]
		public void MediaBoxSetBeforeAddPageSizesTheNewPage()
		{
			string path = TempPath("mediabox.pdf");
			using (Doc doc = new Doc())
			{
				doc.AddPage();
				// The first page keeps 612 by 792, as the check after PageNumber = 1 shows; the
				// new box goes to the page added next.
				doc.MediaBox.String = "0 0 300 300";
				Assert.Equal("0 0 300 300", doc.MediaBox.String);
				doc.AddPage();
				// Another current page brings its own box back.
				doc.PageNumber = 1;
				Assert.Equal("0 0 612 792", doc.MediaBox.String);
				doc.Save(path);
			}
			// The -f and -l options make pdfinfo print a size line for each page in the range.
			Assert.Contains("Page    2 size:  300 x 300 pts", RunText("pdfinfo", "-f 1 -l 2 \"" + path + "\""));
			File.Delete(path);
		}

		/// <summary>
		/// A TIFF file of white 8-bit grey frames at 72 dpi, uncompressed, sized by pairs of
		/// width and height in pixels.
		/// </summary>
		private static byte[] Tiff(params int[] sizes)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			// "II" marks little-endian byte order, and 42 is the TIFF magic number.
			w.Write((ushort)0x4949);
			w.Write((ushort)42);
			// This is the place of the four-byte offset to the first IFD. It is written as 0 and
			// patched once the IFD's position is known.
			long next = ms.Position;
			w.Write(0);
			for (int i = 0; i < sizes.Length; i += 2)
			{
				int width = sizes[i], height = sizes[i + 1];
				// The pixels are written before the IFD, so the strip offset is known when the
				// entries are written.
				uint pixels = (uint)ms.Position;
				w.Write(Enumerable.Repeat((byte)255, width * height).ToArray());
				// The X and Y resolutions are RATIONAL values held outside the IFD: 72/1. Both
				// tags point to this one pair.
				uint resolution = (uint)ms.Position;
				w.Write(72);
				w.Write(1);
				uint ifd = (uint)ms.Position;
				// Points the header, or the previous frame's next-IFD field, at this IFD, then
				// comes back to write it.
				ms.Position = next;
				w.Write(ifd);
				ms.Position = ifd;
				// The rows hold tag, type and value. The tags are width, height, 8 bits per
				// sample, compression 1 (none), photometric 1 (black is zero, so 255 is white),
				// strip offset, 1 sample per pixel, all rows in one strip, strip byte count, X and
				// Y resolution, and unit 2 (inch). Types are 3 SHORT, 4 LONG and 5 RATIONAL.
				uint[,] entries = { { 256, 4, (uint)width }, { 257, 4, (uint)height }, { 258, 3, 8 }, { 259, 3, 1 }, { 262, 3, 1 },
					{ 273, 4, pixels }, { 277, 3, 1 }, { 278, 4, (uint)height }, { 279, 4, (uint)(width * height) },
					{ 282, 5, resolution }, { 283, 5, resolution }, { 296, 3, 2 } };
				w.Write((ushort)entries.GetLength(0));
				for (int e = 0; e < entries.GetLength(0); e++)
				{
					w.Write((ushort)entries[e, 0]);
					w.Write((ushort)entries[e, 1]);
					// The count is always 1. The four-byte value field holds a SHORT in its low
					// bytes, because the file is little-endian, or holds the offset of a RATIONAL.
					w.Write(1);
					w.Write(entries[e, 2]);
				}
				// This is the frame's next-IFD field. If no frame follows it stays 0, which ends
				// the chain.
				next = ms.Position;
				w.Write(0);
			}
			return ms.ToArray();
		}

		[Fact]
		public void TwoFrameTiffGivesAPageOfEachFrameSize()
		{
			string path = TempPath("frames.tif");
			File.WriteAllBytes(path, Tiff(200, 100, 150, 300));
			string pdf = TempPath("frames.pdf");
			using (Doc doc = new Doc())
			{
				doc.Read(path, new XReadOptions());
				Assert.Equal(2, doc.PageCount);
				doc.Save(pdf);
			}
			string info = RunText("pdfinfo", "-f 1 -l 2 \"" + pdf + "\"");
			// At 72 dpi one pixel is one point, so a 200 by 100 pixel frame gives a 200 by 100
			// point page.
			Assert.Contains("Page    1 size:  200 x 100 pts", info);
			Assert.Contains("Page    2 size:  150 x 300 pts", info);
			File.Delete(path);
			File.Delete(pdf);
		}

		[Fact]
		public void RotatedPageIsValidAndKeepsItsContent()
		{
			string path = TempPath("rotated.pdf");
			using (Doc doc = new Doc())
			{
				doc.AddPage();
				doc.AddText("Turned text");
				((Page)doc.ObjectSoup[doc.Page]).Rotate(90);
				// The page's new box is seen through the document's media box.
				Assert.Equal("0 0 792 612", doc.MediaBox.String);
				doc.Save(path);
			}
			RunText("qpdf", "--check \"" + path + "\"");
			string info = RunText("pdfinfo", "-f 1 -l 1 \"" + path + "\"");
			// Rotating by 90 swaps the box's width and height.
			Assert.Contains("Page    1 size:  792 x 612 pts", info);
			Assert.Contains("Page    1 rot:   270", info);
			Assert.Contains("Turned text", RunText("pdftotext", "\"" + path + "\" -"));
			File.Delete(path);
		}

		[Fact]
		public void PageBoxEntriesTakeRectanglesAndStreamTextDropsItsFilters()
		{
			using (Doc doc = new Doc())
			{
				doc.AddPage();
				doc.SetInfo(doc.Page, "CropBox", "10 20 300 400");
				// Four bare numbers given for a box entry are stored as an array.
				Assert.Equal("[10 20 300 400]", doc.GetInfo(doc.Page, "CropBox:Obj"));
				// Text that is no rectangle keeps its PDF meaning; an empty value removes the box.
				int box = doc.AddObject("[0 0 100 100]");
				doc.SetInfo(doc.Page, "TrimBox", box + " 0 R");
				Assert.Equal(box.ToString(), doc.GetInfo(doc.Page, "TrimBox:Ref"));
				doc.SetInfo(doc.Page, "CropBox", "");
				Assert.Equal("", doc.GetInfo(doc.Page, "CropBox"));

				int id = doc.AddObject("<< >>");
				doc.SetInfo(id, "Stream", "q Q");
				((StreamObject)doc.ObjectSoup[id]).CompressFlate();
				doc.SetInfo(id, "DecodeParms", "<< /Predictor 1 >>");
				// Setting stream text replaces the encoded data, so Filter and DecodeParms must
				// go, or a reader would try to decode plain text.
				doc.SetInfo(id, "Stream", "BT ET");
				Assert.Equal("", doc.GetInfo(id, "Filter"));
				Assert.Equal("", doc.GetInfo(id, "DecodeParms"));
				Assert.Equal("BT ET", doc.GetInfo(id, "Stream"));
			}
		}

		/// <summary>
		/// A movie of one frame, 550 by 400 pixels: a red 100 by 50 pixel rectangle placed at
		/// (10, 5) pixels (the shape FlashMovieTests draws).
		/// </summary>
		private const string ShapeMovie = "46575308490000007800055f00000fa000000c01004302ffffff9e00010068000fa00001f4"
			+ "000100ff000000101427a1f43a4fa3a20c3a7060008906060100010012c8320040000000";

		[Fact]
		public void FileIsReadByItsExtension()
		{
			string path = TempPath("shape.swf");
			File.WriteAllBytes(path, Enumerable.Range(0, ShapeMovie.Length / 2).Select(i => Convert.ToByte(ShapeMovie.Substring(i * 2, 2), 16)).ToArray());
			using (Doc doc = new Doc())
			{
				doc.Read(path, new XReadOptions());
				Assert.Equal(1, doc.PageCount);
			}
			File.Delete(path);
		}

		[Fact]
		public void BrotliCompressedStreamDecompressesToItsBytes()
		{
			// The data is 40 copies of an 18-byte string, 720 bytes, repetitive enough to
			// compress.
			byte[] data = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("0 0 m 100 100 l S ", 40)));
			using (Doc doc = new Doc())
			{
				int id = doc.AddObject("<< >>");
				doc.SetInfo(id, "Stream", "");
				StreamObject stream = (StreamObject)doc.ObjectSoup[id];
				stream.SetData(data);
				Assert.True(stream.CompressBrotli());
				// The filter reads back as a name without its leading slash.
				Assert.Equal("BrotliDecode", doc.GetInfo(id, "Filter"));
				Assert.True(stream.GetData().Length < data.Length);
				// Data that is already encoded is not compressed again.
				Assert.False(stream.CompressBrotli());
				// Decompressing returns exactly the original bytes.
				Assert.True(stream.Decompress());
				Assert.Equal(data, stream.GetData());
			}
		}

		[Fact]
		public void EmbeddedFilesListedWithAnEntryThatIsNoObjectAreStillRead()
		{
			using (Doc doc = new Doc())
			{
				string names = global::am.bkh(-420772438), files = global::am.bkh(-420772442);
				FileSpecification spec = new FileSpecification(doc.ObjectSoup);
				Catalog catalog = doc.ObjectSoup.Catalog;
				// The Names array alternates names and file specifications; "b.txt" is paired with
				// a direct dictionary instead of a reference.
				doc.SetInfo(catalog.ID, names, "<< /" + files + " << /" + names + " [(a.txt) " + spec.ID + " 0 R (b.txt) << /Type /Filespec >>] >> >>");
				var found = catalog.GetEmbeddedFiles();
				// The entry that is no object is left out, but the rest of the list is still read.
				Assert.Equal(new[] { "a.txt" }, found.Keys.ToArray());
				Assert.Equal(spec.ID, found["a.txt"].ID);
			}
		}

		[Fact]
		public void RelatedFilesKeptForAnotherPlatformOutliveRationalize()
		{
			using (Doc doc = new Doc())
			{
				FileSpecification spec = new FileSpecification(doc.ObjectSoup);
				EmbeddedFile file = new EmbeddedFile(doc.ObjectSoup, Encoding.ASCII.GetBytes("hello"));
				string first = spec.Platform;
				// The files are assigned while Platform holds another value, and they must still
				// be listed after Rationalize once Platform is restored.
				spec.Platform = global::am.bkh(-420757872);
				spec.EmbeddedFiles = new[] { Tuple.Create("a.txt", file) };
				spec.Rationalize();
				spec.Platform = first;
				Assert.Equal("a.txt", Assert.Single(spec.EmbeddedFiles).Item1);
			}
		}

		[Fact]
		public void ReadOptionsEqualTheirCloneWhichKeepsEverySetting()
		{
			XReadOptions options = new XReadOptions();
			Assert.True(options.Equals(new XReadOptions()));
			options.RichConversion = false;
			options.ShrinkToFit = false;
			options.OpenPortfolios = false;
			options.DotsPerInch = 150;
			options.MSOfficeParameters["Pages"] = "1-2";
			XReadOptions copy = options.Clone();
			Assert.False(copy.RichConversion);
			Assert.False(copy.ShrinkToFit);
			Assert.False(copy.OpenPortfolios);
			Assert.Equal(150, copy.DotsPerInch);
			Assert.True(options.Equals(copy));
			// Equal options must give equal hash codes.
			Assert.Equal(options.GetHashCode(), copy.GetHashCode());
		}
}
}
