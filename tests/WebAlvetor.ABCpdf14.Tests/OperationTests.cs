/*
 * Tests that build documents in code, run an operation over them and check the result, either
 * directly or by passing a saved file through the external poppler tools (pdftotext, pdfimages,
 * pdftoppm, pdffonts, pdftocairo) via Run and RunText. Most tests follow one order: make the
 * operation over a Doc, queue pages with AddPages (directly or through PageContents), then query.
 * For TextOperation, GetText must run before Select or GetText(area, …). MakePdf writes raw PDF
 * bytes so font width rules can be set by hand, and TempPdf gives each saved file a unique
 * temporary path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using static WebAlvetor.ABCpdf14.Tests.Tools;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// Operations on documents made in the test: text extraction, content streams, text
	/// measuring, virtual pages and drawing pages into other documents.
	/// </summary>
	public class OperationTests
	{
		/// <summary>
		/// The font is set before AddText so the text draws in Helvetica at size 20, the size the
		/// Select test checks. The caller owns and disposes the returned Doc.
		/// </summary>
		private static Doc TextDoc(string text)
		{
			Doc doc = new Doc();
			doc.Font = doc.AddFont("Helvetica");
			doc.FontSize = 20;
			doc.AddText(text);
			return doc;
		}

		[Fact]
		public void TextOperation_ExtractsTextDrawnWithAddText()
		{
			using (Doc doc = TextDoc("Hello World"))
			{
				TextOperation op = new TextOperation(doc);
				// GetText reads only the pages queued in PageContents; here that is the single
				// page TextDoc made.
				op.PageContents.AddPages();
				Assert.Equal("Hello World", op.GetText());
			}
		}

		[Fact]
		public void TextOperation_SelectGivesTheFragmentsOfARange()
		{
			using (Doc doc = TextDoc("Hello World"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				// The result is discarded because Select works on the text GetText produced, and
				// the next test shows Select throws without it.
				op.GetText();
				// Offset 6 skips "Hello " (five letters and a space), and length 5 covers exactly
				// "World", so one fragment is expected.
				IList<TextFragment> fragments = op.Select(6, 5);
				Assert.Single(fragments);
				Assert.Equal("World", fragments[0].Text);
				Assert.Equal(20, fragments[0].FontSize, 3);
			}
		}

		[Fact]
		public void TextOperation_SelectBeforeGetTextThrows()
		{
			using (Doc doc = TextDoc("Hello"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				Assert.ThrowsAny<Exception>(() => op.Select(0, 1));
			}
		}

		[Fact]
		public void ContentStreamOperation_ReadsTheContentOfAPage()
		{
			using (Doc doc = TextDoc("Hello"))
			{
				ContentStreamOperation op = new ContentStreamOperation(doc);
				op.AddPages();
				// With one page there is one entry, keyed by the page's object, holding its
				// content as atoms.
				Assert.Single(op.ArrayAtoms);
				foreach (KeyValuePair<IndirectObject, ArrayAtom> pair in op.ArrayAtoms)
					Assert.NotEmpty(OpAtom.Find(pair.Value, "Tj"));
			}
		}

		[Fact]
		public void ContentStreamOperation_PageOutOfRangeThrows()
		{
			using (Doc doc = TextDoc("Hello"))
			{
				ContentStreamOperation op = new ContentStreamOperation(doc);
				// The document has a single page, so asking for page 2 is out of range.
				Assert.ThrowsAny<ArgumentOutOfRangeException>(() => op.AddPages(2));
			}
		}

		[Fact]
		public void MeasureTextOperation_WithoutAFontThrowsButEmptyTextDoesNot()
		{
			MeasureTextOperation op = new MeasureTextOperation();
			// Empty text measures 0 even with no Font set, but any non-empty text needs the font
			// and throws ArgumentNullException.
			Assert.Equal(0.0, op.MeasureText(""));
			Assert.Throws<ArgumentNullException>(() => op.MeasureText("x"));
		}

		[Fact]
		public void VirtualPageOperation_DrawsOnAPageMadeIntoAForm()
		{
			using (Doc doc = new Doc())
			{
				// The operation is made before the font and text are added, so the AddText that
				// follows lands in the virtual page, whose box comes from the 600 by 44 arguments.
				VirtualPageOperation op = new VirtualPageOperation(doc, 600, 44);
				doc.Font = doc.AddFont("Helvetica");
				doc.AddText("Stamp");
				FormXObject form = op.GetFormXObject();
				Assert.Equal("0 0 600 44", form.BBox.String);
				// A Tj operator in the form's content shows that the AddText text reached the
				// form.
				Assert.Contains("Tj", System.Text.Encoding.ASCII.GetString(form.GetData(true)));
			}
		}

		[Fact]
		public void DrawPagesOperation_DrawsAPageOfOneDocumentIntoAnother()
		{
			using (Doc source = TextDoc("From the source"))
			using (Doc destination = new Doc())
			using (DrawPagesOperation op = new DrawPagesOperation(source, destination))
			{
				// The destination needs a page of its own to draw onto; a nonzero return marks a
				// successful draw.
				destination.AddPage();
				Assert.NotEqual(0, op.DrawPage());
				string path = TempPdf();
				destination.Save(path);
				// The path is quoted against spaces, and "-" sends pdftotext's output to stdout so
				// it can be searched.
				Assert.Contains("From the source", RunText("pdftotext", "\"" + path + "\" -"));
			}
		}

		[Fact]
		public void EffectOperation_RefusesAnEffectThatIsNotAvailable()
		{
			Assert.ThrowsAny<Exception>(() => new EffectOperation("NoSuchEffect"));
		}
			[Fact]
		public void TextOperation_TypographicQuotesBecomePlain()
		{
			// Curly single and double quotes are expected back as plain ASCII ' and ".
			using (Doc doc = TextDoc("\u2018quoted\u2019 \u201cword\u201d"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				Assert.Equal("'quoted' \"word\"", op.GetText());
			}
		}

		[Fact]
		public void TextOperation_WordsHyphenatedAtALineEndAreJoined()
		{
			// The break falls right after the hyphen, so by default the two halves are joined into
			// one word.
			using (Doc doc = TextDoc("co-\noperate"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				Assert.Equal("cooperate", op.GetText());
				// A fresh operation is used so Hyphenation can be set before its pages are added;
				// the hyphen is then kept and the line break reads back as CRLF.
				TextOperation kept = new TextOperation(doc);
				kept.Hyphenation = false;
				kept.PageContents.AddPages();
				Assert.Equal("co-\r\noperate", kept.GetText());
			}
		}

		[Fact]
		public void TextOperation_TextOfAnAreaOnly()
		{
			using (Doc doc = TextDoc("one\ntwo"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				string all = op.GetText();
				Assert.Equal("one\r\ntwo", all);
				// In "one\r\ntwo", offsets 0 to 2 are "one", 3 and 4 are the CRLF, and 5 to 7 are
				// "two", hence Select(0, 3) and Select(5, 3).
				XRect oneArea = op.Select(0, 3)[0].Rect;
				IList<TextFragment> two = op.Select(5, 3);
				XRect area = two[0].Rect;
				Assert.Equal("two", op.GetText(area, 1));
				// The same XRect is reused by copying the first line's area into it, and the text
				// read back changes with it.
				area.SetRect(oneArea);
				Assert.Equal("one", op.GetText(area, 1));
			}
		}

		[Fact]
		public void PageContents_OptionsAreFixedOncePagesAreAdded()
		{
			using (Doc doc = TextDoc("Hello"))
			{
				TextOperation op = new TextOperation(doc);
				op.PageContents.AddPages();
				// The current value is flipped, so any change at all, whichever way, must be
				// refused once pages are added.
				Assert.ThrowsAny<Exception>(() => op.PageContents.IncludeAnnotations = !op.PageContents.IncludeAnnotations);
			}
		}

		[Fact]
		public void ContentStreamOperation_OffsetsGiveThePlaceOfAnOperator()
		{
			using (Doc doc = TextDoc("Hello"))
			{
				ContentStreamOperation op = new ContentStreamOperation(doc);
				// Offsets are not recorded yet and no pages are added, so asking for a place in
				// the stream fails.
				Assert.ThrowsAny<Exception>(() => op.GetStreamAndOffset(doc.ObjectSoup[doc.Page], 0, 1));
				op.IncludeOffsets = true;
				op.AddPages();
				foreach (KeyValuePair<IndirectObject, ArrayAtom> pair in op.ArrayAtoms)
				{
					// Item2 of the first Tj match is passed on as the operator's place in the atom
					// array.
					int tj = OpAtom.Find(pair.Value, "Tj")[0].Item2;
					Tuple<int, int> place = op.GetPositionAndLength(pair.Key, pair.Value, tj);
					// place.Item1 is a position and place.Item2 a length; this call maps the
					// position to a stream and an offset in its data. The slice covers the operand
					// and operator, "(Hello) Tj".
					Tuple<StreamObject, int> stream = op.GetStreamAndOffset(pair.Key, place.Item1, place.Item2);
					string text = System.Text.Encoding.ASCII.GetString(stream.Item1.GetData(true), stream.Item2, place.Item2);
					Assert.Equal("(Hello) Tj", text);
				}
			}
		}

		[Fact]
		public void MeasureTextOperation_GivesTheLengthOfEachLine()
		{
			using (Doc doc = new Doc())
			{
				MeasureTextOperation op = new MeasureTextOperation();
				op.Font = (FontObject)doc.ObjectSoup[doc.AddFont("Helvetica")];
				op.FontSize = 10;
				// A list must be given for the per-line widths to be collected.
				op.Lengths = new List<double>();
				// At size 10, "Hi" is (722 + 222) / 1000 × 10 = 9.44 and "HiHi" is twice that,
				// 18.88; the return is the widest line.
				double widest = op.MeasureText("Hi\nHiHi");
				// Helvetica: H 722, i 222 (thousandths of an em).
				Assert.Equal(new double[] { 9.44, 18.88 }, op.Lengths.ToArray(), new Tolerance());
				Assert.Equal(18.88, widest, 3);
				Assert.Equal(2, op.LineCount);
			}
		}

		[Fact]
		public void ImageOperation_FindsAnImageAndTheResolutionItIsDrawnAt()
		{
			using (Doc doc = new Doc())
			using (XImage image = new XImage())
			{
				image.SetFile(DataPath("values-photo.jpg"));
				// 72 by 72 points is one inch square, so the drawn resolution equals the pixel
				// count.
				doc.Rect.SetRect(100, 100, 72, 72);
				doc.AddImageObject(image, false);
				ImageOperation op = new ImageOperation(doc);
				// PageContents is assigned here before pages are queued on it.
				op.PageContents = new PageContents(doc);
				op.PageContents.AddPages();
				ICollection<ImageProperties> images = op.GetImageProperties();
				Assert.Single(images);
				foreach (ImageProperties props in images)
				{
					Assert.Single(props.Renditions);
					ImageRendition r = props.Renditions[0];
					// A one inch square: the resolution is the pixel size, at least on one side.
					Assert.True(Math.Abs(r.DpiX - props.PixMap.Width) < 0.5 || Math.Abs(r.DpiY - props.PixMap.Height) < 0.5);
				}
			}
		}

		private static string TempPdf()
		{
			// The "N" GUID format gives a unique file name, so parallel tests never share a file.
			return Path.Combine(Path.GetTempPath(), "operationtests-" + Guid.NewGuid().ToString("N") + ".pdf");
		}

		/// <summary>
		/// A PDF whose text is drawn in DejaVu Sans, passed through pdftocairo: it comes back with
		/// a subset of the font embedded as TrueType, with its own /Widths.
		/// </summary>
		private static string CairoPdf()
		{
			string made = TempPdf(), cairo = TempPdf();
			using (Doc doc = new Doc())
			{
				doc.Font = doc.AddFont("DejaVu Sans");
				doc.AddText("Hello World");
				doc.Save(made);
			}
			// pdftocairo rewrites the file, and pdffonts is checked for TrueType so callers can
			// rely on the embedded subset and its /Widths.
			Run("pdftocairo", "-pdf \"" + made + "\" \"" + cairo + "\"");
			Assert.Contains("TrueType", Encoding.ASCII.GetString(Run("pdffonts", "\"" + cairo + "\"")));
			return cairo;
		}

		[Fact]
		public void MeasureTextOperation_MeasuresAFontReadFromAFile()
		{
			using (Doc doc = new Doc())
			{
				doc.Read(CairoPdf());
				// Single fails the test unless the rewritten file holds exactly one font object.
				FontObject font = doc.ObjectSoup.OfType<FontObject>().Single();
				int first = doc.GetInfoInt(font.ID, "/FirstChar");
				// /Widths comes back as text such as "[w1 w2 …]"; the brackets are trimmed and the
				// numbers split out.
				double[] widths = doc.GetInfo(font.ID, "/Widths").Trim('[', ']').Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(double.Parse).ToArray();
				MeasureTextOperation op = new MeasureTextOperation();
				op.Font = font;
				op.FontSize = 10;
				// Each character's width sits at index c − FirstChar in thousandths of an em; at
				// size 10, dividing the sum by 100 gives points.
				foreach (string text in new[] { "Hello", "World" })
					Assert.Equal(text.Sum(c => widths[c - first]) / 100, op.MeasureText(text), 3);
			}
		}

		[Fact]
		public void AddText_DrawsInAFontReadFromAFile()
		{
			string path = TempPdf();
			using (Doc doc = new Doc())
			{
				doc.Read(CairoPdf());
				doc.Font = doc.ObjectSoup.OfType<FontObject>().Single().ID;
				// The rectangle is given as four numbers in one string.
				doc.Rect.String = "100 100 500 300";
				Assert.NotEqual(0, doc.AddText("Hold"));
				doc.Save(path);
			}
			Assert.Contains("Hold", Encoding.UTF8.GetString(Run("pdftotext", "\"" + path + "\" -")));
		}

		/// <summary>
		/// A PDF file made of the given objects (numbered from 1, the first the catalog).
		/// </summary>
		private static byte[] MakePdf(params string[] objects)
		{
			// The header is ASCII, so character counts equal byte offsets.
			StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
			List<int> offsets = new List<int>();
			for (int i = 0; i < objects.Length; i++)
			{
				// Each object's start is recorded before it is written, for its xref entry.
				offsets.Add(pdf.Length);
				pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
			}
			int xref = pdf.Length;
			// Entry 0 is the free-list head (generation 65535), so the table has one more entry
			// than there are objects.
			pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
			foreach (int offset in offsets)
				pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
			// startxref points back to where the xref table begins; /Size counts object 0 too.
			pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			return Encoding.ASCII.GetBytes(pdf.ToString());
		}

		[Fact]
		public void MeasureTextOperation_WidthRulesOfReadFonts()
		{
			// The bfchar entries map codes 1 and 2 to A and B, and the bfrange maps 3 and 4 to C
			// and D.
			string cmap = "begincmap\n2 beginbfchar\n<0001> <0041>\n<0002> <0042>\nendbfchar\n1 beginbfrange\n<0003> <0004> <0043>\nendbfrange\nendcmap";
			byte[] pdf = MakePdf(
				"<< /Type /Catalog /Pages 2 0 R >>",
				"<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
				"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] >>",
				// A simple font with a standard name: its /Widths and /MissingWidth count, not the standard metrics.
				"<< /Type /Font /Subtype /TrueType /BaseFont /Helvetica /FirstChar 65 /LastChar 66 /Widths [100 200] /FontDescriptor 5 0 R >>",
				"<< /Type /FontDescriptor /FontName /Helvetica /MissingWidth 50 /Ascent 800 /Descent -200 >>",
				// A composite font: both forms of /W, /DW for the rest, characters to CIDs through /ToUnicode.
				"<< /Type /Font /Subtype /Type0 /BaseFont /Test /Encoding /Identity-H /DescendantFonts [7 0 R] /ToUnicode 8 0 R >>",
				"<< /Type /Font /Subtype /CIDFontType2 /BaseFont /Test /DW 500 /W [1 [600 700] 3 4 800] >>",
				"<< /Length " + cmap.Length + " >>\nstream\n" + cmap + "\nendstream",
				// A composite font without /ToUnicode (a character is its CID) or /DW (1000).
				"<< /Type /Font /Subtype /Type0 /BaseFont /Other /Encoding /Identity-H /DescendantFonts [10 0 R] >>",
				"<< /Type /Font /Subtype /CIDFontType2 /BaseFont /Other /W [65 [250]] >>");
			using (Doc doc = new Doc())
			{
				doc.Read(pdf);
				MeasureTextOperation op = new MeasureTextOperation();
				op.FontSize = 10;
				// Objects are indexed by the numbers MakePdf gave them, counting from 1.
				op.Font = (FontObject)doc.ObjectSoup[4];
				// A 100 + B 200 + C 50 (C is past /LastChar 66, so /MissingWidth applies) = 350
				// thousandths, which is 3.5 at size 10.
				Assert.Equal(3.5, op.MeasureText("ABC"), 3);
				op.Font = (FontObject)doc.ObjectSoup[6];
				// CIDs 1 to 4 give 600 + 700 + 800 + 800; E has no mapping and takes /DW 500, for
				// 3400, which is 34 at size 10.
				Assert.Equal(34, op.MeasureText("ABCDE"), 3);
				op.Font = (FontObject)doc.ObjectSoup[9];
				// A is CID 65, width 250, and B falls to the default 1000: 1250, which is 12.5 at
				// size 10.
				Assert.Equal(12.5, op.MeasureText("AB"), 3);
			}
		}

		[Fact]
		public void ReduceSizeOperation_ResizesAndRecompressesImages()
		{
			string jpg = Path.GetTempFileName(), png = Path.GetTempFileName(), before = TempPdf(), after = TempPdf();
			// Red on the left, blue on the right.
			using (Bitmap bitmap = new Bitmap(2400, 1800, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					// The 2400 by 1800 bitmap is red in its left half and blue in its right.
					g.FillRectangle(Brushes.Red, 0, 0, 1200, 1800);
					g.FillRectangle(Brushes.Blue, 1200, 0, 1200, 1800);
				}
				bitmap.Save(jpg, ImageFormat.Jpeg);
				bitmap.Save(png, ImageFormat.Png);
			}
			using (Doc doc = new Doc())
			{
				foreach (string file in new[] { jpg, png })
				using (XImage image = new XImage())
				{
					image.SetFile(file);
					// Each image gets 240 by 180 points, ten pixels a point; the JPEG sits at y
					// 100 and the PNG at y 400.
					doc.Rect.SetRect(100, file == jpg ? 100 : 400, 240, 180);
					doc.AddImageObject(image, false);
				}
				doc.Save(before);
				ReduceSizeOperation op = new ReduceSizeOperation(doc);
				// Unused-object removal is turned off so that both images stay in the count.
				op.RemoveUnusedImages = false;
				op.RemoveUnusedFonts = false;
				op.Compact(true);
				doc.Save(after);
			}
			// pdfimages -list prints two header lines, which are skipped; blank lines are dropped.
			string[] images = Encoding.ASCII.GetString(Run("pdfimages", "-list \"" + after + "\"")).Split('\n').Skip(2).Where(l => l.Trim().Length > 0).ToArray();
			Assert.Equal(2, images.Length);
			foreach (string line in images)
			{
				string[] columns = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				// Columns 3 to 8 are width, height, colour, components, bits and encoding; 240 by
				// 180 means one pixel a point.
				Assert.Equal(new[] { "240", "180", "rgb", "3", "8", "jpeg" }, columns.Skip(3).Take(6).ToArray());
			}
			Assert.True(new FileInfo(after).Length < new FileInfo(before).Length / 10);
			// The pixels keep their place and colour: at 72 dpi, one pixel a point, from the top left.
			byte[] ppm = Run("pdftoppm", "-r 72 -f 1 -l 1 \"" + after + "\"");
			// pdftoppm writes a PPM to stdout. The page is taken as 612 by 792 at 72 dpi, three
			// bytes a pixel, and the header is skipped by counting back from the end.
			int start = ppm.Length - 612 * 792 * 3;
			foreach (int y in new[] { 100, 400 })
			{
				// PDF y counts from the bottom and PPM rows from the top. The middle row of an
				// image at y is 792 − y − 90, so y 100 gives row 602.
				int row = start + (792 - y - 90) * 612 * 3;
				// Bytes are R, G, B. Column 160 lies in the red half of x 100 to 340 and column
				// 280 in the blue half.
				Assert.True(ppm[row + 160 * 3] > 200 && ppm[row + 160 * 3 + 2] < 60, "red on the left");
				Assert.True(ppm[row + 280 * 3] < 60 && ppm[row + 280 * 3 + 2] > 200, "blue on the right");
			}
		}

		[Fact]
		public void APageMadeIntoAFormKeepsItsOwnBox()
		{
			using (Doc doc = new Doc())
			{
				int small = doc.AddPage();
				// A second page becomes current, so the small one is not the current page when it
				// is made into a form.
				doc.Page = doc.AddPage();
				doc.SetInfo(small, "MediaBox", "[0 0 200 100]");
				FormXObject form = ((Page)doc.ObjectSoup[small]).MakeFormXObject();
				Assert.Equal("0 0 200 100", form.BBox.String);
			}
		}

		[Fact]
		public void ReduceSizeOperation_TwoEqualImagesShareOneRecompressedImage()
		{
			string png = Path.GetTempFileName(), after = TempPdf();
			using (Bitmap bitmap = new Bitmap(1200, 900, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
					g.FillRectangle(Brushes.Green, 0, 0, 1200, 900);
				bitmap.Save(png, ImageFormat.Png);
			}
			using (Doc doc = new Doc())
			{
				// The same PNG is drawn twice, at y 100 and at y 400.
				foreach (int y in new[] { 100, 400 })
				using (XImage image = new XImage())
				{
					image.SetFile(png);
					doc.Rect.SetRect(100, y, 240, 180);
					doc.AddImageObject(image, false);
				}
				ReduceSizeOperation op = new ReduceSizeOperation(doc);
				op.RemoveUnusedImages = false;
				op.RemoveUnusedFonts = false;
				op.Compact(true);
				doc.Save(after);
			}
			// Both draws now use the one kept image, and that image is recompressed.
			string[] images = Encoding.ASCII.GetString(Run("pdfimages", "-list \"" + after + "\"")).Split('\n').Skip(2).Where(l => l.Trim().Length > 0).ToArray();
			Assert.Equal(2, images.Length);
			string[][] columns = images.Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
			// Column 8 is the encoding and column 10 the object number, so equal numbers mean both
			// draws use one image object.
			Assert.All(columns, c => Assert.Equal("jpeg", c[8]));
			Assert.Equal(columns[0][10], columns[1][10]);
		}

		/// <summary>
		/// GetHashCode is constant, so every value hashes alike and Equals alone decides, within
		/// 0.001.
		/// </summary>
		private sealed class Tolerance : IEqualityComparer<double>
		{
			public bool Equals(double a, double b) { return Math.Abs(a - b) < 0.001; }
			public int GetHashCode(double a) { return 0; }
		}

		[Fact]
		public void AFormStampedIntoItsPageKeepsItsFirstOperator()
		{
			using (Doc other = new Doc())
			using (Doc doc = new Doc())
			{
				other.Page = other.AddPage();
				other.AddOval(true);
				doc.Page = doc.AddPage();
				// Page 1 of the other document is drawn onto the current page as a form.
				doc.AddImageDoc(other, 1, null);
				Page page = (Page)doc.ObjectSoup[doc.Page];
				Assert.Equal(1, page.StampFormXObjects(true, 1));
				// Splitting on whitespace and rejoining with single spaces makes the check
				// independent of line breaks.
				string[] ops = Encoding.ASCII.GetString(page.GetContentData()).Split(new[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				// The form's own content, which begins with q, follows the clip that wraps it.
				Assert.Contains("re W n q", string.Join(" ", ops));
			}
		}
	}
}
