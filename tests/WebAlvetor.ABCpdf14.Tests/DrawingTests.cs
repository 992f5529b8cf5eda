/*
 * Builds documents with Doc, draws into the current Rect with the Add and Fill calls, and saves
 * each one to a temporary file. The results are then checked in three ways: pixels read through
 * Render, text pulled out with pdftotext, and the info strings Doc gives for added objects. Save
 * and Text turn a Doc into a file and a file into its text, while AssertColor and IndexOf compare
 * pixels and bytes. Every drawing call uses whatever Rect, Color, FontSize and Width are set at
 * that moment, so each test sets them again before it draws.
 */
using System;
using System.IO;
using System.Text;
using static WebAlvetor.ABCpdf14.Tests.Tools;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// Drawing on a page: text laid out in Rect, rectangles, ovals, images and pages of other
	/// documents, checked in the saved file through poppler (pdftoppm, pdftotext).
	/// </summary>
	public class DrawingTests
	{
		private static string Save(Doc doc)
		{
			// The GUID in "N" form is 32 hex digits with no dashes, so every call gets its own
			// path and tests never overwrite each other's files.
			string path = Path.Combine(Path.GetTempPath(), "drawingtests-" + Guid.NewGuid().ToString("N") + ".pdf");
			doc.Save(path);
			return path;
		}

		private static string Text(string pdf)
		{
			// -layout keeps the line breaks and spacing of the page, which the wrapping checks
			// split on. "-" as the output name sends the text to standard output, which Run hands
			// back as bytes.
			return Encoding.UTF8.GetString(Run("pdftotext", "-layout \"" + pdf + "\" -"));
		}

		private static void AssertColor(int r, int g, int b, int[] actual)
		{
			// Each channel may differ by up to 39, which absorbs anti-aliasing and colour
			// conversion in the renderer. For an expected 200, any value from 161 to 239 passes.
			Assert.True(Math.Abs(actual[0] - r) < 40 && Math.Abs(actual[1] - g) < 40 && Math.Abs(actual[2] - b) < 40,
				string.Format("expected {0} {1} {2}, got {3} {4} {5}", r, g, b, actual[0], actual[1], actual[2]));
		}

		[Fact]
		public void TextShapesAndImageAppearWhereRectPutThem()
		{
			string pdf;
			using (Doc doc = new Doc())
			{
				doc.AddPage();
				// Rect strings are left, bottom, right, top, with y growing upward, so this text
				// box sits near the top of the page.
				doc.Rect.String = "72 560 540 720";
				doc.FontSize = 24;
				doc.Color.String = "0 0 128";
				Assert.NotEqual(0, doc.AddText("Hello from the drawing test, wrapped in its rect."));
				doc.Rect.String = "72 380 272 500";
				doc.Color.String = "200 30 30";
				doc.FillRect();
				doc.Rect.String = "340 380 540 500";
				doc.Color.String = "0 128 0";
				doc.Width = 4;
				// false draws only the outline, 4 points wide from Width, so the inside of the
				// oval stays white.
				doc.AddOval(false);
				using (XImage image = new XImage())
				{
					image.SetFile(DataPath("values-photo.jpg"));
					doc.Rect.String = "72 100 312 250";
					doc.AddImageObject(image, true);
				}
				pdf = Save(doc);
			}
			Render page = new Render(pdf);
			// The points come from the rects above. The top band of the text box has ink. The gap
			// between the text box bottom (560) and the red rect top (500) has none. (172, 440) is
			// the red rect's centre, (440, 440) the hollow oval's centre, and (539, 440) its green
			// right edge. The photo reads red at its left edge and blue at its right, and (330,
			// 175), past the image, stays white.
			Assert.True(page.HasInk(72, 680, 300, 720));
			Assert.False(page.HasInk(72, 520, 540, 555));
			AssertColor(200, 30, 30, page.At(172, 440));
			AssertColor(255, 255, 255, page.At(440, 440));
			AssertColor(0, 128, 0, page.At(539, 440));
			AssertColor(255, 0, 0, page.At(75, 175));
			AssertColor(0, 0, 255, page.At(309, 175));
			AssertColor(255, 255, 255, page.At(330, 175));
		}

		[Fact]
		public void TextWrapsAtSpacesToFitTheRect()
		{
			string pdf;
			using (Doc doc = new Doc())
			{
				doc.Rect.String = "100 600 250 700";
				doc.FontSize = 12;
				doc.AddText("The quick brown fox jumps over the lazy dog again and again.");
				pdf = Save(doc);
			}
			// Rejoining the trimmed lines with single spaces must give the sentence back, which
			// shows that breaks fall only at spaces. The 150-point width at size 12 keeps every
			// line within 30 characters.
			string[] lines = Text(pdf).Trim().Split('\n');
			Assert.True(lines.Length > 1);
			Assert.Equal("The quick brown fox jumps over the lazy dog again and again.", string.Join(" ", Array.ConvertAll(lines, l => l.Trim())));
			foreach (string line in lines)
				Assert.True(line.Trim().Length <= 30, line);
		}

		[Fact]
		public void TextBelowTheRectIsLeftOutAndPosMovesToItsEnd()
		{
			using (Doc doc = new Doc())
			{
				doc.Rect.String = "100 650 300 700";
				doc.FontSize = 20;
				// Pos starts at the rect's top-left corner, so Y equals the top, 700.
				Assert.Equal(700, doc.Pos.Y);
				// At size 20, only "one" and "two" fit the 50-point-high rect. The call still
				// returns an ID because something was drawn, and Pos stops inside the rect.
				int id = doc.AddText("one\ntwo\nthree\nfour");
				Assert.NotEqual(0, id);
				Assert.True(doc.Pos.Y < 700 && doc.Pos.Y > 650);
				// The leading newline moves Pos below the rect, so nothing is drawn and 0 is
				// returned.
				Assert.Equal(0, doc.AddText("\nfive"));
				doc.Rect.String = "100 400 200 500";
				// The second call continues from where the first left Pos, and the regex requires
				// each five-letter word to end on its own line.
				doc.AddText("aaaaa bbbbb");
				doc.AddText("ccccc");
				string text = Text(Save(doc));
				Assert.Contains("two", text);
				Assert.DoesNotContain("three", text);
				Assert.Matches("aaaaa *\n *bbbbb *\n *ccccc", text);
				// Setting Rect moves Pos to the new top-left corner, (10, 220).
				doc.Rect.String = "10 20 110 220";
				Assert.Equal(10, doc.Pos.X);
				Assert.Equal(220, doc.Pos.Y);
			}
		}

		[Fact]
		public void EmbeddedTrueTypeFontTextIsExtracted()
		{
			string pdf;
			using (Doc doc = new Doc())
			{
				int font = doc.EmbedFont("DejaVu Serif");
				Assert.NotEqual(0, font);
				doc.Font = font;
				doc.AddText("Embedded serif text: café");
				// FontFile2 in the descriptor is the PDF key for an embedded TrueType font
				// program.
				Assert.Contains("FontFile2", doc.GetInfo(doc.GetInfoInt(font, "FontDescriptor:Ref"), ""));
				pdf = Save(doc);
			}
			Assert.Contains("Embedded serif text: café", Text(pdf));
			Assert.Contains("DejaVuSerif", Encoding.UTF8.GetString(Run("pdffonts", "\"" + pdf + "\"")));
		}

		[Fact]
		public void UnknownFontGivesNoFont()
		{
			using (Doc doc = new Doc())
			{
				// An unknown name gives 0 rather than throwing. Arial and Helvetica must resolve
				// to the same font ID.
				Assert.Equal(0, doc.AddFont("No Such Font Anywhere"));
				Assert.NotEqual(0, doc.AddFont("Times-Roman"));
				Assert.Equal(doc.AddFont("Arial"), doc.AddFont("Helvetica"));
			}
		}

		[Fact]
		public void JpegIsKeptAsItIsAndPngTransparencyShowsThePage()
		{
			byte[] jpeg = File.ReadAllBytes(DataPath("values-photo.jpg"));
			string pdf;
			using (Doc doc = new Doc())
			{
				doc.Rect.String = "0 600 100 700";
				doc.FillRect();
				XImage photo = new XImage();
				photo.SetFile(DataPath("values-photo.jpg"));
				Assert.Equal(80, photo.Width);
				doc.Rect.String = "200 600 280 660";
				int id = doc.AddImageObject(photo, true);
				// DCTDecode shows the JPEG data is used as the stream as it is, and IndexOf later
				// finds the file's bytes unchanged in the PDF.
				Assert.Contains("DCTDecode", doc.GetInfo(id, ""));
				XImage dot = new XImage();
				dot.SetFile(DataPath("values-dot.png"));
				doc.Rect.String = "0 600 100 700";
				// The PNG lies over the black rect. Its centre reads green while the corner at (2,
				// 602) reads black, so transparent pixels let the page show through.
				doc.AddImageObject(dot, true);
				pdf = Save(doc);
			}
			byte[] file = File.ReadAllBytes(pdf);
			Assert.True(IndexOf(file, jpeg) > 0);
			Render page = new Render(pdf);
			AssertColor(0, 160, 0, page.At(50, 650));
			AssertColor(0, 0, 0, page.At(2, 602));
		}

		[Fact]
		public void PageOfAnotherDocIsDrawnAsAForm()
		{
			string pdf;
			using (Doc other = new Doc())
			using (Doc doc = new Doc())
			{
				other.AddPage();
				other.FontSize = 40;
				other.AddText("Imported page");
				// The rect is the lower-left quarter of a 612 by 792 page, so the other page is
				// drawn at half size. Its top text therefore lands below 396, and nothing may
				// appear above 400.
				doc.Rect.String = "0 0 306 396";
				// The other document has one page, so asking for page 2 throws.
				int id = doc.AddImageDoc(other, 1, null);
				Assert.Contains("/Form", doc.GetInfo(id, ""));
				Assert.Throws<ArgumentOutOfRangeException>(() => doc.AddImageDoc(other, 2, null));
				pdf = Save(doc);
			}
			Assert.Contains("Imported page", Text(pdf));
			Render page = new Render(pdf);
			Assert.True(page.HasInk(0, 340, 153, 396));
			Assert.False(page.HasInk(0, 400, 612, 792));
		}

		[Fact]
		public void HPosAndVPosPlaceTextInTheRectAndAlphaShowsWhatIsBelow()
		{
			string pdf;
			using (Doc doc = new Doc())
			{
				doc.Rect.String = "100 100 500 400";
				doc.FontSize = 30;
				// The ink checks find the text in a band from 100 to 135 between x 250 and 350, so
				// HPos 0.5 centres it across the rect and VPos 1 puts it at the rect's bottom.
				doc.TextStyle.HPos = 0.5;
				doc.TextStyle.VPos = 1;
				doc.AddText("Centred");
				doc.Rect.String = "100 500 200 600";
				doc.Color.String = "0 0 0";
				doc.FillRect();
				doc.Color.String = "255 255 255";
				// Alpha 128 makes the white rect about half opaque over black, which renders as
				// grey near 128.
				doc.Color.Alpha = 128;
				doc.FillRect();
				pdf = Save(doc);
			}
			Render page = new Render(pdf);
			Assert.True(page.HasInk(250, 100, 350, 135));
			Assert.False(page.HasInk(100, 135, 500, 400));
			Assert.False(page.HasInk(100, 100, 240, 135));
			Assert.False(page.HasInk(360, 100, 500, 135));
			AssertColor(128, 128, 128, page.At(150, 550));
		}

		[Fact]
		public void GifBmpAndTiffFramesAreDecodedThroughSystemDrawing()
		{
			string pdf;
			using (Doc doc = new Doc())
			{
				// The TIFF appears twice. The fourth copy selects frame 2, which reads blue where
				// the third reads red. Frames count from 1, so with two frames, 3 is out of range.
				string[] files = { "values-blue.gif", "values-blue.bmp", "values-two-pages.tif", "values-two-pages.tif" };
				for (int i = 0; i < files.Length; i++)
				{
					XImage image = new XImage();
					image.SetFile(DataPath(files[i]));
					if (i == 3)
					{
						Assert.Equal(2, image.FrameCount);
						Assert.Throws<ArgumentOutOfRangeException>(() => image.Frame = 3);
						image.Frame = 2;
					}
					// SetRect takes x, y, width and height, giving 50-point squares whose centres
					// (25 + 100 × i, 725) are checked below.
					doc.Rect.SetRect(100 * i, 700, 50, 50);
					Assert.Contains("FlateDecode", doc.GetInfo(doc.AddImageObject(image, false), ""));
				}
				pdf = Save(doc);
			}
			Render page = new Render(pdf);
			AssertColor(0, 0, 255, page.At(25, 725));
			AssertColor(0, 0, 255, page.At(125, 725));
			AssertColor(255, 0, 0, page.At(225, 725));
			AssertColor(0, 0, 255, page.At(325, 725));
		}

		/// <summary>
		/// Compares part at every offset and returns the first match or -1. An empty part matches
		/// at 0.
		/// </summary>
		private static int IndexOf(byte[] data, byte[] part)
		{
			for (int i = 0; i + part.Length <= data.Length; i++)
			{
				int j = 0;
				while (j < part.Length && data[i + j] == part[j]) j++;
				if (j == part.Length)
					return i;
			}
			return -1;
		}
	}
}
