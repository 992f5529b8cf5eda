/*
 * These tests check tagging by reading a page's decoded content and finding the marked-content
 * operators in order. A tag's opening BDC carries its ID as MCID, the drawn text follows, and an
 * EMC closes it. Bookmarks are checked through the Bookmark indexer, after the document's data is
 * read back into a new Doc. Tags behave as a stack: only the innermost one may be closed, and one
 * still open when the file is written ends in an exception.
 */
using System;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using static WebAlvetor.ABCpdf14.Tests.Tools;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// The structure jobs of Doc.Tag (marked content written while drawing) and Doc.Bookmark
	/// (the outline); then the rules of opening and closing tags.
	/// </summary>
	public class StructureTests
	{
		/// <summary>The decoded content of a page, all its streams in order.</summary>
		private static string PageContent(Doc doc, int page)
		{
			// Streams are read as Contents[0], Contents[1] and so on, and the first empty string
			// ends the loop.
			StringBuilder sb = new StringBuilder();
			for (int i = 0; ; i++)
			{
				string s = doc.GetInfo(page, "Contents[" + i + "].Stream");
				if (s.Length == 0)
					break;
				sb.Append(s);
			}
			// When not even Contents[0] gives text, the page's content is read whole through
			// Contents.Stream instead.
			if (sb.Length == 0)
				sb.Append(doc.GetInfo(page, "Contents.Stream"));
			return sb.ToString();
		}

		[Fact]
		public void TagAroundTextMarksIt()
		{
			using (Doc doc = new Doc())
			{
				doc.Rect.String = "100 600 400 700";
				XTagging.Tag tag = doc.Tag.Open("P");
				doc.AddText("Tagged text");
				Assert.Same(tag, doc.Tag.Close("P"));
				string content = PageContent(doc, doc.Page);
				// The search includes the tag's own ID as MCID, so it finds the marked content
				// this tag opened and not some other BDC.
				int open = content.IndexOf("/P <</MCID " + tag.ID + " >> BDC", StringComparison.Ordinal);
				Assert.True(open >= 0, content);
				// Searching from the opening onward proves the text's Tj comes after the BDC, and
				// the EMC search below proves the close comes after the text.
				int text = content.IndexOf("Tj", open, StringComparison.Ordinal);
				Assert.True(text > open, content);
				Assert.True(content.IndexOf("EMC", text, StringComparison.Ordinal) > text, content);
			}
		}

		[Fact]
		public void BookmarkAddedIsListed()
		{
			byte[] data;
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Bookmark.Add("Chapter 1");
				data = doc.GetData();
			}
			using (Doc doc = new Doc())
			{
				doc.Read(data);
				Bookmark root = doc.Bookmark;
				Assert.Equal(1, root.Count);
				Assert.Equal("Chapter 1", root[0].Title);
				// After the data is read back, the bookmark points at the one page, which is the
				// document's current page.
				Assert.Equal(doc.Page, root[0].PageID);
			}
		}

		[Fact]
		public void ClosingATagThatIsNotTheCurrentOneThrows()
		{
			using (Doc doc = new Doc())
			{
				XTagging.Tag outer = doc.Tag.Open("Div");
				doc.Tag.Open("P");
				// P is still open inside Div, so closing Div fails whether it is named by its Tag
				// object or by its name.
				Exception e = Assert.Throws<Exception>(() => doc.Tag.Close(outer));
				Assert.Equal(Localization.Exception_NotCurrentTag3, e.Message);
				e = Assert.Throws<Exception>(() => doc.Tag.Close("Div"));
				Assert.Equal(Localization.Exception_NotCurrentTag3, e.Message);
				// Innermost first closes both.
				doc.Tag.Close("P", "Div");
			}
		}

		[Fact]
		public void TagsOpenAcrossAPageChangeAreBalancedOnEachPage()
		{
			using (Doc doc = new Doc())
			{
				int first = doc.AddPage();
				doc.Page = first;
				XTagging.Tag div = doc.Tag.Open("Div");
				int second = doc.AddPage();
				doc.Page = second;
				doc.AddText("On the second page");
				doc.Tag.Close(div);
				// The tag spans a page change, so each page gets its own BDC with the same MCID
				// and exactly one EMC.
				foreach (int page in new[] { first, second })
				{
					string content = PageContent(doc, page);
					Assert.Equal(1, CountOf(content, "/Div <</MCID " + div.ID + " >> BDC"));
					Assert.Equal(1, CountOf(content, "EMC"));
				}
			}
		}

		[Fact]
		public void SavingFinishesTagging()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Tag.Roles["Heading"] = "H1";
				// With no tag open, the data can be written, and the role map holds Heading mapped
				// to H1.
				string pdf = Encoding.ASCII.GetString(doc.GetData());
				Assert.Contains("/Heading /H1", pdf);
				doc.Tag.Open("P");
				// Once P is open, writing the data is refused with the not-open-tag message.
				Exception e = Assert.Throws<Exception>(() => doc.GetData());
				Assert.Equal(Localization.Exception_NotOpenTag, e.Message);
			}
		}

		[Fact]
		public void ABookmarkSetAtAnIndexReplacesTheOneThere()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				Bookmark root = doc.Bookmark;
				root.Add("A");
				root.Add("B");
				root[0].Add("C");
				// C is set at index 1, so it replaces B and the count stays at 2.
				root[1] = root[0][0];
				Assert.Equal(2, root.Count);
				Assert.Equal("A", root[0].Title);
				Assert.Equal("C", root[1].Title);
				// Setting the bookmark that is already there changes nothing.
				root[1] = root[1];
				Assert.Equal(2, root.Count);
				Assert.Equal("C", root[1].Title);
			}
		}
	}
}
