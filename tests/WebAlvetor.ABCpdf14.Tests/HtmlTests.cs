/*
 * Renders HTML into documents with the Chrome and WebKit engines and checks the saved PDF with
 * poppler. pdftotext checks the words on each page, and Render.HasInk checks where ink falls.
 * NewDoc sets the engine before any content is added, Save writes to a unique temp path, and the
 * tests that write an HTML file delete it in a finally block. The theories run once per engine.
 * The margin and footer test runs on Chrome only, and the error test covers a refused connection
 * and an engine that reports it is only available on Windows.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Tests.Tools;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// HTML added to documents through Doc.AddImageHtml and Doc.AddImageUrl, by the Chrome engine
	/// (the ABCChrome worker stand-in over headless chromium) and the WebKit engine (wkhtmltopdf),
	/// checked in the saved file through poppler (pdftotext, pdftoppm).
	/// </summary>
	public class HtmlTests
	{
		/// <summary>
		/// The empty div with page-break-after forces a break, so the second heading starts a new
		/// page.
		/// </summary>
		private const string TwoPages = "<html><body><h2>First page text</h2><div style=\"page-break-after: always\"></div><h2>Second page text</h2></body></html>";

		private static string TempPath(string extension)
		{
			return Path.Combine(Path.GetTempPath(), "htmltests-" + Guid.NewGuid().ToString("N") + extension);
		}

		private static Doc NewDoc(EngineType engine)
		{
			Doc doc = new Doc();
			doc.HtmlOptions.Engine = engine;
			// The FireShield stand-in runs no program under access rules.
			doc.HtmlOptions.DisableFireShield = true;
			return doc;
		}

		private static string Save(Doc doc)
		{
			string path = TempPath(".pdf");
			doc.Save(path);
			return path;
		}

		private static string Text(string pdf, int page)
		{
			// Run returns raw bytes, which are decoded as UTF-8 because that is pdftotext's
			// default output encoding.
			return Encoding.UTF8.GetString(Run("pdftotext", "-f " + page + " -l " + page + " \"" + pdf + "\" -"));
		}

		/// <summary>
		/// Whether some pixel of the area (PDF coordinates, from the bottom left) of a page,
		/// rendered at 72 dpi, is darker than gray.
		/// </summary>
		private static bool HasInk(string pdf, int page, double left, double bottom, double right, double top)
		{
			return new Render(pdf, page).HasInk(left, bottom, right, top);
		}

		[Theory]
		[InlineData(EngineType.Chrome)]
		[InlineData(EngineType.WebKit)]
		public void HtmlIsDrawnIntoRect(EngineType engine)
		{
			string pdf;
			using (Doc doc = NewDoc(engine))
			{
				// Rect is left, bottom, right, top. On a 612 by 792 page this gives a 468 by 328
				// box that starts 72 points below the top edge.
				doc.Rect.String = "72 392 540 720";
				Assert.NotEqual(0, doc.AddImageHtml("<html><body><h1>Heading One</h1><p>A paragraph of text.</p><table border=\"1\"><tr><td>Cell A1</td><td>Cell B1</td></tr></table></body></html>"));
				Assert.Equal(1, doc.PageCount);
				pdf = Save(doc);
			}
			string text = Text(pdf, 1);
			Assert.Contains("Heading One", text);
			Assert.Contains("A paragraph of text.", text);
			Assert.Contains("Cell A1", text);
			Assert.Contains("Cell B1", text);
			// The heading's ink lies in the top 120 points of the rect. Nothing lies below 380,
			// which is 12 points under the rect, or left of 66, which is 6 points outside it.
			Assert.True(HasInk(pdf, 1, 72, 600, 540, 720));
			Assert.False(HasInk(pdf, 1, 0, 0, 612, 380));
			Assert.False(HasInk(pdf, 1, 0, 0, 66, 792));
		}

		[Theory]
		[InlineData(EngineType.Chrome)]
		[InlineData(EngineType.WebKit)]
		public void AllPagesAddsEachPageOfAFileUrl(EngineType engine)
		{
			string html = TempPath(".html");
			File.WriteAllText(html, TwoPages);
			string url = new Uri(html).AbsoluteUri;
			string all, first;
			try
			{
				using (Doc doc = NewDoc(engine))
				{
					// With AllPages set, a page is added for each rendered page. The second Doc
					// leaves it unset and gets only the first page.
					doc.HtmlOptions.AllPages = true;
					doc.AddImageUrl(url);
					Assert.Equal(2, doc.PageCount);
					all = Save(doc);
				}
				using (Doc doc = NewDoc(engine))
				{
					doc.AddImageUrl(url);
					Assert.Equal(1, doc.PageCount);
					first = Save(doc);
				}
			}
			finally
			{
				File.Delete(html);
			}
			Assert.Contains("First page text", Text(all, 1));
			Assert.DoesNotContain("Second page text", Text(all, 1));
			Assert.Contains("Second page text", Text(all, 2));
			// Ink in the top 192 points of page 2 shows that the second heading is drawn there and
			// is not only present as text.
			Assert.True(HasInk(all, 2, 0, 600, 612, 792));
			Assert.Contains("First page text", Text(first, 1));
			Assert.DoesNotContain("Second page text", Text(first, 1));
		}

		[Fact]
		public void AllPagesPrintsMarginsAndFooterAroundRect()
		{
			string html = TempPath(".html");
			File.WriteAllText(html, TwoPages);
			string pdf;
			try
			{
				using (Doc doc = NewDoc(EngineType.Chrome))
				{
					// As WebPageOperation sets them: Rect inside the page, the margins around it.
					doc.Rect.String = "72 72 540 720";
					doc.HtmlOptions.Margins = new Margins(72, 72, 72, 72);
					// The span with class pageNumber is filled in with each page's number, which
					// gives "Footer 1" and "Footer 2".
					doc.HtmlOptions.Footer = "<div style=\"font-size:12px; width:100%; text-align:center\">Footer <span class=\"pageNumber\"></span></div>";
					doc.HtmlOptions.AllPages = true;
					doc.AddImageUrl(new Uri(html).AbsoluteUri);
					Assert.Equal(2, doc.PageCount);
					pdf = Save(doc);
				}
			}
			finally
			{
				File.Delete(html);
			}
			Assert.Contains("Footer 1", Text(pdf, 1));
			Assert.Contains("Footer 2", Text(pdf, 2));
			// The content fills the rect's top. Nothing is drawn above 724 or left of 70, which
			// are the margins less a small tolerance. The ink in the bottom 72 points is the
			// footer.
			Assert.True(HasInk(pdf, 1, 72, 620, 540, 720));
			Assert.False(HasInk(pdf, 1, 0, 724, 612, 792));
			Assert.False(HasInk(pdf, 1, 0, 100, 70, 792));
			Assert.True(HasInk(pdf, 1, 72, 0, 540, 72));
		}

		[Fact]
		public void PageThatCannotBeReachedAndWindowsEngineEndInErrors()
		{
			// Port 0 lets the system pick a free port. Stopping the listener at once leaves
			// nothing listening there, so the connection is refused.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			string url = "http://127.0.0.1:" + port + "/";
			using (Doc doc = NewDoc(EngineType.Chrome))
			{
				Assert.Contains("ERR_CONNECTION_REFUSED", Assert.ThrowsAny<Exception>(() => doc.AddImageUrl(url)).Message);
				// A failed load adds no page.
				Assert.Equal(0, doc.PageCount);
			}
			using (Doc doc = NewDoc(EngineType.WebKit))
			{
				Assert.Contains("made no PDF", Assert.ThrowsAny<Exception>(() => doc.AddImageUrl(url)).Message);
				Assert.Equal(0, doc.PageCount);
			}
			using (Doc doc = NewDoc(EngineType.MSHtml))
			{
				Assert.Contains("only available on Windows", Assert.ThrowsAny<Exception>(() => doc.AddImageUrl(url)).Message);
			}
		}
	}
}
