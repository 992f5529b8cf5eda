using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Operations.Accessibility;
using static WebAlvetor.ABCpdf14.Tests.Tools;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// WebPageOperation: HTML and URLs laid out on pages through the Chrome engine, with headers
	/// and footers in the margins, tags and an outline; then what it does to the pages after
	/// (header and footer artifacts, Figure bounding boxes) and the layouts it refuses.
	/// </summary>
	public class WebPageTests
	{
		private const string Png = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEUlEQVR4nGNQSDiAFTEMLQkAGplQAT43V5gAAAAASUVORK5CYII=";

		/// <summary>
		/// An operation on the Chrome engine whose Rect leaves a 36 point margin on each side.
		/// </summary>
		private static WebPageOperation Operation()
		{
			WebPageOperation op = new WebPageOperation();
			op.Doc.HtmlOptions.Engine = EngineType.Chrome;
			op.Doc.Rect.Inset(36, 36);
			return op;
		}

		/// <summary>
		/// The text of the first page within a band from y points below its top, h points high.
		/// </summary>
		private static string TextIn(string pdf, int y, int h)
		{
			return RunText("pdftotext", "-f 1 -l 1 -x 0 -y " + y + " -W 612 -H " + h + " \"" + pdf + "\" -");
		}

		private static List<string> Titles(Bookmark bookmark, List<string> titles)
		{
			foreach (Bookmark kid in bookmark)
			{
				titles.Add(kid.Title);
				Titles(kid, titles);
			}
			return titles;
		}

		[Fact]
		public void ReadHtmlLaysOutTaggedPagesWithHeaderFooterAndOutline()
		{
			WebPageOperation op = Operation();
			op.HeaderHtml = "<div style=\"font-size:10px\">Running header</div>";
			op.FooterHtml = "<div style=\"font-size:10px\">Running footer</div>";
			op.Tagged = true;
			op.Outline = true;
			op.ReadHtml("<html><body><h1>First heading</h1><p>Body paragraph</p><img src=\"" + Png + "\" alt=\"Square\"><h2>Second heading</h2></body></html>");
			using (Doc doc = op.Doc)
			{
				string pdf = Path.Combine(Path.GetTempPath(), "webpagetests-" + Guid.NewGuid().ToString("N") + ".pdf");
				doc.Save(pdf);
				try
				{
					Assert.Contains("Body paragraph", RunText("pdftotext", "\"" + pdf + "\" -"));
					Assert.Contains("Running header", TextIn(pdf, 0, 36));
					Assert.Contains("Running footer", TextIn(pdf, 756, 36));
					Assert.DoesNotContain("Running", TextIn(pdf, 36, 720));
				}
				finally
				{
					File.Delete(pdf);
				}
				List<string> titles = Titles(doc.Bookmark, new List<string>());
				Assert.Contains("First heading", titles);
				Assert.Contains("Second heading", titles);
			}
		}

		[Fact]
		public void ReadUrlGivesEachPageOfTheWebPageAndReadsOnlyOnce()
		{
			string html = Path.Combine(Path.GetTempPath(), "webpagetests-" + Guid.NewGuid().ToString("N") + ".html");
			File.WriteAllText(html, "<html><body><p style=\"page-break-after:always\">Page one</p><p>Page two</p></body></html>");
			try
			{
				WebPageOperation op = Operation();
				op.ReadUrl(new Uri(html).AbsoluteUri);
				using (Doc doc = op.Doc)
				{
					Assert.Equal(2, doc.PageCount);
					Exception e = Assert.Throws<Exception>(() => op.ReadHtml("<p>Again</p>"));
					Assert.Equal("You must instantiate a new WebPage object.", e.Message);
					Assert.Equal(2, doc.PageCount);
				}
			}
			finally
			{
				File.Delete(html);
			}
		}

		[Fact]
		public void WebPageRefusesLayoutsItCannotMake()
		{
			WebPageOperation op = new WebPageOperation();
			op.Doc.HtmlOptions.Engine = EngineType.Chrome;
			op.Doc.Rect.String = "36 0 576 756";
			op.FooterHtml = "<div>Footer</div>";
			Exception e = Assert.Throws<Exception>(() => op.ReadHtml("<p>Body</p>"));
			Assert.Equal("WebPage requires a bottom margin to be specified for the provided footer.", e.Message);
			Assert.False(op.Doc.HtmlOptions.AllPages);
			// The engines WebPage cannot drive are refused before anything else.
			op = Operation();
			op.Doc.HtmlOptions.Engine = EngineType.WebKit;
			e = Assert.Throws<Exception>(() => op.ReadHtml("<p>Body</p>"));
			Assert.Equal("WebPage does not support engine type WebKit.", e.Message);
		}

		[Fact]
		public void TextInTheHeaderAndFooterBandsBecomesArtifacts()
		{
			WebPageOperation op = Operation();
			op.HeaderHtml = "<div style=\"font-size:10px\">Header</div>";
			op.FooterHtml = "<div style=\"font-size:10px\">Footer</div>";
			using (Doc doc = op.Doc)
			{
				XRect rect = doc.Rect.Clone();
				doc.Page = doc.AddPage();
				// A letterhead in the top band and a note in the bottom band, then body text, then
				// a second note, which is not looked at once body text has been seen.
				foreach (string sides in new[] { "36 750 576 780", "36 0 576 30", "36 300 576 500", "36 0 576 30" })
				{
					doc.Rect.String = sides;
					doc.AddText("Drawn text");
				}
				doc.Rect.SetRect(rect);
				op.ReadHtml("<p>Body</p>");
				string content = Encoding.ASCII.GetString(((Page)doc.ObjectSoup[doc.Page]).GetContentData());
				int header = content.IndexOf("/Artifact <</Type /Pagination>> BDC", StringComparison.Ordinal);
				int footer = content.IndexOf("/Artifact <</Type /Layout>> BDC", StringComparison.Ordinal);
				Assert.True(header >= 0 && footer > header, content);
				Assert.Equal(2, CountOf(content, "/Artifact BMC"));
				Assert.Equal(1, CountOf(content.Substring(header, footer - header), "BT"));
				Assert.Equal(1, CountOf(content.Substring(footer), "Artifact"));
			}
		}

		[Fact]
		public void TaggedFiguresGetTheAreaTheirContentCovers()
		{
			WebPageOperation op = Operation();
			op.Tagged = true;
			using (Doc doc = op.Doc)
			{
				XRect rect = doc.Rect.Clone();
				Page page = (Page)doc.ObjectSoup[doc.AddPage()];
				doc.Page = page.ID;
				// Each rectangle drawn in its own Figure marked content.
				List<int> mcids = new List<int>();
				foreach (string sides in new[] { "100 100 200 150", "150 300 250 400", "400 500 450 600" })
				{
					doc.Rect.String = sides;
					XTagging.Tag tag = doc.Tag.Open("Figure");
					doc.FillRect();
					doc.Tag.Close(tag);
					mcids.Add(tag.ID);
				}
				doc.Rect.SetRect(rect);
				// One Figure holds the first two by their IDs on its page; the other the third
				// through a marked content reference that names the page.
				Structure structure = new Structure(doc);
				structure.CreateAsRequired();
				StructureTreeRootElement root = structure.RootTree;
				root.EntryK = new ArrayElement<StructureElementElement>(root, Element.CreationOptions.Direct);
				StructureElementElement both = new StructureElementElement(root, Element.CreationOptions.Indirect);
				both.EntryS = "Figure";
				both.EntryP = root;
				both.EntryPg = new PageObjectElement(page);
				ArrayAtom kids = new ArrayAtom();
				kids.Add(mcids[0]);
				kids.Add(mcids[1]);
				Atom.SetItem(both.Atom, "K", kids);
				root.EntryK.Add(both);
				StructureElementElement referred = new StructureElementElement(root, Element.CreationOptions.Indirect);
				referred.EntryS = "Figure";
				referred.EntryP = root;
				MarkedContentReferenceElement mcr = new MarkedContentReferenceElement(referred, Element.CreationOptions.Direct);
				mcr.EntryType = "MCR";
				mcr.EntryMCID = mcids[2];
				mcr.EntryPg = new PageObjectElement(page);
				Atom.SetItem(referred.Atom, "K", mcr.Atom);
				root.EntryK.Add(referred);
				op.ReadHtml("<p>Body</p>");
				Assert.Equal("100 100 250 400", both.GetBBox().String);
				Assert.Equal("400 500 450 600", referred.GetBBox().String);
			}
		}

		[Fact]
		public void ArtifactsInTheHeaderBandAreClosedAsOftenAsOpened()
		{
			WebPageOperation op = Operation();
			op.HeaderHtml = "<div style=\"font-size:10px\">Header</div>";
			using (Doc doc = op.Doc)
			{
				XRect rect = doc.Rect.Clone();
				doc.Page = doc.AddPage();
				doc.Rect.String = "36 750 576 780";
				doc.AddText("Drawn text");
				doc.Rect.SetRect(rect);
				op.ReadHtml("<p>Body</p>");
				string content = Encoding.ASCII.GetString(((Page)doc.ObjectSoup[doc.Page]).GetContentData());
				Assert.Equal(1, CountOf(content, "/Artifact BMC"));
				Assert.Equal(CountOf(content, "BMC") + CountOf(content, "BDC"), CountOf(content, "EMC"));
			}
		}
	}
}
