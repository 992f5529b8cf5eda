using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// The core object model read back from a saved file: the ObjectSoup walked, its objects
	/// wrapped in their typed classes (IndirectObjectFactory), and the same objects read through
	/// the Elements classes.
	/// </summary>
	public class CycleTests
	{
		/// <summary>A two-page document, its second page with text, saved to bytes.</summary>
		private static byte[] TwoPageFile()
		{
			using (Doc doc = new Doc())
			{
				doc.MediaBox.String = "0 0 300 400";
				doc.Page = doc.AddPage();
				doc.Page = doc.AddPage();
				doc.Rect.String = "20 20 280 380";
				doc.AddText("Second page");
				return doc.GetData();
			}
		}

		[Fact]
		public void SavedDocumentIsReadBackAsTypedObjects()
		{
			using (Doc doc = new Doc())
			{
				doc.Read(TwoPageFile());
				List<Page> pages = new List<Page>();
				int catalogs = 0, trees = 0;
				foreach (IndirectObject obj in doc.ObjectSoup)
				{
					if (obj is Page)
						pages.Add((Page)obj);
					else if (obj is Catalog)
						catalogs++;
					else if (obj is Pages)
						trees++;
				}
				Assert.Equal(2, pages.Count);
				Assert.Equal(1, catalogs);
				Assert.Equal(1, trees);

				// The current page, resolved by its ID, is the same typed Page the walk found.
				Page page = doc.ObjectSoup[doc.Page] as Page;
				Assert.NotNull(page);
				Assert.Contains(page, pages);
				Pages parent = page.Parent;
				Assert.NotNull(parent);
				Assert.Equal(doc.GetInfo(doc.Root, "Pages:Ref"), parent.ID.ToString());

				doc.PageNumber = 2;
				Page second = (Page)doc.ObjectSoup[doc.Page];
				Assert.Equal(2, second.PageNumber);
				string content = Encoding.ASCII.GetString(second.GetContentData());
				Assert.Contains("Tj", content);
			}
		}

		[Fact]
		public void PageTreeIsReadThroughTheElements()
		{
			using (Doc doc = new Doc())
			{
				doc.Read(TwoPageFile());
				PageObjectElement page = new PageObjectElement(doc.ObjectSoup[doc.Page]);
				Assert.Equal("Page", page.EntryType);
				XRect box = page.EntryMediaBox.GetRect();
				Assert.Equal(300, box.Width);
				Assert.Equal(400, box.Height);

				// Up to the page tree, and down again to the second page through its Kids.
				PageTreeNodeElement tree = page.EntryParent;
				Assert.Equal(2, tree.EntryCount);
				Assert.Equal(2, tree.EntryKids.Count);
				PageObjectElement second = tree.EntryKids[1] as PageObjectElement;
				Assert.NotNull(second);
				Assert.Single(second.EntryContents);
			}
		}
	}
}
