/*
 * Exercises page rendering and the imports of SVG, EPS, XPS and OpenDocument files, then saves
 * each document and judges it through qpdf, pdftoppm and pdftotext. Expected pixels come from page
 * geometry: at d dots per inch one point is d/72 pixels, and image rows count down from the top
 * while PDF y counts up. AssertColor allows a spread per channel so antialiasing and JPEG loss do
 * not break a check.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using static WebAlvetor.ABCpdf14.Tests.Tools;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// Rendering pages (pdftoppm) and the SVG, EPS, XPS and OpenDocument imports (rsvg-convert, gs,
	/// xpstopdf, soffice), checked through poppler.
	/// </summary>
	public class ConversionTests
	{
		private static string TempPath(string extension)
		{
			// A GUID in N form keeps each name unique, so tests never share a file.
			return Path.Combine(Path.GetTempPath(), "conversiontests-" + Guid.NewGuid().ToString("N") + extension);
		}

		/// <summary>
		/// The saved document, which qpdf finds sound: its text (pdftotext) and page n at 72 dpi
		/// (pdftoppm).
		/// </summary>
		private static string Check(Doc doc, int page, out Bitmap image)
		{
			string pdf = TempPath(".pdf");
			doc.Save(pdf);
			RunText("qpdf", "--check \"" + pdf + "\"");
			// With -singlefile pdftoppm writes to the output root plus .png, so passing the PDF
			// path as root gives pdf + ".png"; -f and -l pick just page n.
			RunText("pdftoppm", "-r 72 -png -singlefile -f " + page + " -l " + page + " \"" + pdf + "\" \"" + pdf + "\"");
			using (Bitmap png = new Bitmap(pdf + ".png"))
				image = new Bitmap(png);
			// The - output sends the text of every page, not only page n, to standard output.
			return RunText("pdftotext", "\"" + pdf + "\" -");
		}

		private static void AssertColor(int r, int g, int b, Color actual)
		{
			// Each channel may be off by at most 39.
			Assert.True(Math.Abs(actual.R - r) < 40 && Math.Abs(actual.G - g) < 40 && Math.Abs(actual.B - b) < 40,
				string.Format("expected {0} {1} {2}, got {3} {4} {5}", r, g, b, actual.R, actual.G, actual.B));
		}

		/// <summary>A page with a red rectangle at 100 100 300 200.</summary>
		private static Doc DrawnDoc()
		{
			Doc doc = new Doc();
			doc.AddPage();
			doc.Rect.String = "100 100 300 200";
			doc.Color.String = "255 0 0";
			doc.FillRect();
			// Resetting Rect to the media box makes later rendering cover the whole page.
			doc.Rect.String = doc.MediaBox.String;
			return doc;
		}

		[Fact]
		public void RenderingShowsTheDrawingAtTheResolutionSet()
		{
			using (Doc doc = DrawnDoc())
			{
				doc.Rendering.DotsPerInch = 36;
				using (Bitmap bitmap = doc.Rendering.GetBitmap())
				{
					// At 36 dpi the 612 by 792 point page gives 306 by 396 pixels.
					Assert.Equal(306, bitmap.Width);
					Assert.Equal(396, bitmap.Height);
					// Pixel 100, 321 is x 200 pt and 642 pt from the top, that is y 150, inside
					// the red rectangle.
					AssertColor(255, 0, 0, bitmap.GetPixel(100, 321));
					AssertColor(255, 255, 255, bitmap.GetPixel(10, 10));
				}
				doc.Rendering.DotsPerInch = 144;
				using (Bitmap bitmap = doc.Rendering.GetBitmap())
				{
					Assert.Equal(1224, bitmap.Width);
					Assert.Equal(1584, bitmap.Height);
					// At 144 dpi the same point lands four times as far out: 400, 1284.
					AssertColor(255, 0, 0, bitmap.GetPixel(400, 1284));
				}
				doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Gray;
				using (Bitmap bitmap = doc.Rendering.GetBitmap())
				{
					Color c = bitmap.GetPixel(400, 1284);
					// Gray output has equal channels, and red's luminance stays below 160.
					Assert.True(c.R == c.G && c.G == c.B && c.R < 160, c.ToString());
				}
				string jpeg = TempPath(".jpg");
				doc.Rendering.DotsPerInch = 36;
				doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Rgb;
				// SaveJpeg gives back the ID of the page it drew, here the current one.
				Assert.Equal(doc.Page, doc.Rendering.SaveJpeg(jpeg));
				using (Bitmap bitmap = new Bitmap(jpeg))
				{
					Assert.Equal(306, bitmap.Width);
					AssertColor(255, 0, 0, bitmap.GetPixel(100, 321));
				}
			}
		}

		[Fact]
		public void RenderingTakesTheRectOfTheCurrentPage()
		{
			using (Doc doc = DrawnDoc())
			{
				doc.AddPage();
				doc.Rect.String = "150 120 250 180";
				using (Bitmap bitmap = doc.Rendering.GetBitmap())
				{
					// The new second page renders only its 100 by 60 point rect, one pixel per
					// point, and holds nothing.
					Assert.Equal(100, bitmap.Width);
					Assert.Equal(60, bitmap.Height);
					AssertColor(255, 255, 255, bitmap.GetPixel(50, 30));
				}
				// Back on page 1 with the rect unchanged, 150 to 250 by 120 to 180 lies inside the
				// red 100 to 300 by 100 to 200, so both corners are red.
				doc.PageNumber = 1;
				using (Bitmap bitmap = doc.Rendering.GetBitmap())
				{
					AssertColor(255, 0, 0, bitmap.GetPixel(0, 0));
					AssertColor(255, 0, 0, bitmap.GetPixel(99, 59));
				}
				doc.Rect.String = "250 150 350 250";
				using (Bitmap bitmap = doc.Rendering.GetBitmap())
				{
					// For rect 250 150 350 250, pixel 10, 90 is x 260 y 160, inside the red; 90,
					// 10 is x 340 y 240, outside it.
					AssertColor(255, 0, 0, bitmap.GetPixel(10, 90));
					AssertColor(255, 255, 255, bitmap.GetPixel(90, 10));
				}
			}
		}

		[Fact]
		public void SvgIsReadAtTheResolutionGiven()
		{
			string svg = TempPath(".svg");
			File.WriteAllText(svg, "<svg xmlns='http://www.w3.org/2000/svg' width='288' height='192'>"
				+ "<rect x='0' y='0' width='96' height='96' fill='red'/><circle cx='192' cy='48' r='40' fill='blue'/>"
				+ "<text x='10' y='170' font-size='24'>Hello SVG</text></svg>");
			using (Doc doc = new Doc())
			{
				doc.Read(svg, new XReadOptions());
				// 288 by 192 CSS pixels at 96 per inch make 216 by 144 points.
				Assert.Equal("0 0 216 144", doc.MediaBox.String);
				Bitmap image;
				Assert.Contains("Hello SVG", Check(doc, 1, out image));
				// Check renders at 72 dpi, so the 96 px square is 72 pt and the circle centre at
				// 192, 48 px lands at 144, 36.
				AssertColor(255, 0, 0, image.GetPixel(30, 30));
				AssertColor(0, 0, 255, image.GetPixel(144, 36));
				XReadOptions options = new XReadOptions();
				options.DotsPerInch = 48;
				doc.Read(svg, options);
				// At 48 dpi each SVG pixel is 1.5 points, doubling the page to 432 by 288.
				Assert.Equal("0 0 432 288", doc.MediaBox.String);
			}
		}

		[Fact]
		public void EpsIsReadFromAFileDataOrAStream()
		{
			string eps = TempPath(".eps");
			File.WriteAllText(eps, "%!PS-Adobe-3.0 EPSF-3.0\n%%BoundingBox: 0 0 200 100\n"
				+ "1 0 0 setrgbcolor 10 10 80 80 rectfill\n0 0 1 setrgbcolor 110 10 80 80 rectfill\nshowpage\n");
			using (Doc doc = new Doc())
			{
				doc.Read(eps, new XReadOptions());
				Bitmap image;
				Check(doc, 1, out image);
				// The bounding box sets a 200 by 100 point page, one pixel per point at 72 dpi.
				Assert.Equal(200, image.Width);
				Assert.Equal(100, image.Height);
				AssertColor(255, 0, 0, image.GetPixel(50, 50));
				AssertColor(0, 0, 255, image.GetPixel(150, 50));
				// The bytes and, after Clear, a stream of the same file must give the same page
				// size.
				doc.Read(File.ReadAllBytes(eps), new XReadOptions());
				Assert.Equal("0 0 200 100", doc.MediaBox.String);
				doc.Clear();
				using (FileStream stream = File.OpenRead(eps))
					doc.Read(stream, new XReadOptions());
				Assert.Equal("0 0 200 100", doc.MediaBox.String);
			}
		}

		[Fact]
		public void XpsPagesAreAdded()
		{
			string xps = TempPath(".xps");
			// A minimal XPS package: content types, a root relationship to the sequence, which
			// names one document of two fixed pages.
			using (ZipArchive zip = new ZipArchive(File.Create(xps), ZipArchiveMode.Create))
			{
				string ns = " xmlns='http://schemas.microsoft.com/xps/2005/06'";
				Action<string, string> add = (name, text) =>
				{
					using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open()))
						w.Write(text);
				};
				add("[Content_Types].xml", "<Types xmlns='http://schemas.openxmlformats.org/package/2006/content-types'>"
					+ "<Default Extension='rels' ContentType='application/vnd.openxmlformats-package.relationships+xml'/>"
					+ "<Default Extension='fdseq' ContentType='application/vnd.ms-package.xps-fixeddocumentsequence+xml'/>"
					+ "<Default Extension='fdoc' ContentType='application/vnd.ms-package.xps-fixeddocument+xml'/>"
					+ "<Default Extension='fpage' ContentType='application/vnd.ms-package.xps-fixedpage+xml'/></Types>");
				add("_rels/.rels", "<Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'>"
					+ "<Relationship Type='http://schemas.microsoft.com/xps/2005/06/fixedrepresentation' Target='/doc.fdseq' Id='R0'/></Relationships>");
				add("doc.fdseq", "<FixedDocumentSequence" + ns + "><DocumentReference Source='/doc.fdoc'/></FixedDocumentSequence>");
				add("doc.fdoc", "<FixedDocument" + ns + "><PageContent Source='/1.fpage'/><PageContent Source='/2.fpage'/></FixedDocument>");
				// 816 by 1056 units at 96 per inch is a 612 by 792 point page; the square from 96
				// to 480 units spans 72 to 360 points.
				add("1.fpage", "<FixedPage" + ns + " Width='816' Height='1056' xml:lang='en'><Path Data='M 96,96 L 480,96 480,480 96,480 Z' Fill='#FFFF0000'/></FixedPage>");
				add("2.fpage", "<FixedPage" + ns + " Width='816' Height='1056' xml:lang='en'><Path Data='M 96,96 L 480,96 480,480 96,480 Z' Fill='#FF0000FF'/></FixedPage>");
			}
			using (Doc doc = new Doc())
			{
				doc.Read(xps, new XReadOptions());
				Assert.Equal(2, doc.PageCount);
				Bitmap image;
				Check(doc, 1, out image);
				// 200, 200 falls inside that square and 400, 400 outside it.
				AssertColor(255, 0, 0, image.GetPixel(200, 200));
				AssertColor(255, 255, 255, image.GetPixel(400, 400));
				Check(doc, 2, out image);
				AssertColor(0, 0, 255, image.GetPixel(200, 200));
			}
		}

		[Fact]
		public void OpenDocumentIsReadThroughLibreOffice()
		{
			string dir = Path.GetDirectoryName(TempPath(""));
			string name = "conversiontests-" + Guid.NewGuid().ToString("N");
			StringBuilder text = new StringBuilder();
			// Eighty lines are too many for one page, so the converted document runs to two.
			for (int i = 1; i <= 80; i++)
				text.Append("Line ").Append(i).Append(" of the document\n");
			File.WriteAllText(Path.Combine(dir, name + ".txt"), text.ToString());
			// soffice writes the .odt under the same base name in the temp directory, where Read
			// picks it up.
			RunText("soffice", "--headless --convert-to odt --outdir \"" + dir + "\" \"" + Path.Combine(dir, name + ".txt") + "\"");
			using (Doc doc = new Doc())
			{
				doc.Read(Path.Combine(dir, name + ".odt"), new XReadOptions());
				Assert.Equal(2, doc.PageCount);
				Bitmap image;
				// Only page 2 is rendered, yet the text check sees both the first and the last
				// line.
				string pdfText = Check(doc, 2, out image);
				Assert.Contains("Line 1 of the document", pdfText);
				Assert.Contains("Line 80 of the document", pdfText);
			}
		}

		[Fact]
		public void MissingFilesAndBrokenSvgEndInTheCodesOwnExceptions()
		{
			string svg = TempPath(".svg");
			using (Doc doc = new Doc())
			{
				// The path is not yet written, so Read throws FileNotFoundException.
				Assert.Throws<FileNotFoundException>(() => doc.Read(svg, new XReadOptions()));
				File.WriteAllText(svg, "<svg xmlns='http://www.w3.org/2000/svg'");
				// The unclosed SVG makes rsvg-convert fail, reported as a PDFException naming the
				// tool.
				PDFException e = Assert.Throws<PDFException>(() => doc.Read(svg, new XReadOptions()));
				Assert.Contains("rsvg-convert", e.Message);
			}
		}
	}
}
