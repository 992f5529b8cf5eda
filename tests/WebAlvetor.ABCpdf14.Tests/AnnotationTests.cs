/*
 * Builds PDF documents in memory, saves them to temporary files, checks the saved output with qpdf
 * through the Tools helpers, and reads the files back with Doc. The annotation tests add one
 * annotation of each kind to a page. They compare each object's /Subtype and /P in qpdf's dump
 * with the classes GetAnnotations returns. They also cover moving an annotation between pages,
 * clearing a field colour, quad points under another culture, escapes in a rich media asset, field
 * rotation, and Rect on an annotation without a document. The metadata tests write the Info
 * properties into an XMP packet, query it with XPath, and edit a packet built by hand.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf14.Objects;
using static WebAlvetor.ABCpdf14.Tests.Tools;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// Annotations made on a page (their /Subtype and /P in the saved file, the classes read back)
	/// and the document information entries of an XMP metadata stream, checked through qpdf.
	/// </summary>
	public class AnnotationTests
	{
		/// <summary>
		/// Gives a new name under the temp directory on each call, taken from a GUID in "N" form,
		/// so tests running in parallel do not share a file; the caller deletes the file.
		/// </summary>
		private static string Save(Doc doc)
		{
			string path = Path.Combine(Path.GetTempPath(), "annotationtests-" + Guid.NewGuid().ToString("N") + ".pdf");
			doc.Save(path);
			return path;
		}

		/// <summary>
		/// Returns qpdf's text output; the arguments form one command line, so callers quote the
		/// path themselves.
		/// </summary>
		private static string Qpdf(string args)
		{
			return RunText("qpdf", args);
		}

		[Fact]
		public void AnnotationsOfEachKindAreSavedWithTheirSubtypeAndPageAndReadBack()
		{
			string path;
			int pageId;
			// One row per annotation: the object, the /Subtype its saved dictionary must show, and
			// the class it must read back as. Rows are in the order the annotations join the page,
			// which the ordered comparison on reading relies on.
			var made = new (Annotation Annotation, string Subtype, Type Class)[9];
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				// The page's object ID, the number qpdf prints in "/P id 0 R".
				pageId = doc.Page;
				TextAnnotation note = new TextAnnotation(doc, new XRect("10 700 30 720"), new XRect("40 650 240 720"), "A note");
				made[0] = (note, "Text", typeof(TextAnnotation));
				// The note creates its own popup, found through the note's /Popup reference in the
				// object soup, so the popup's /P and class are checked like the others.
				made[1] = (doc.ObjectSoup[note.TextElement.EntryPopup.Ref.ID] as Annotation, "Popup", typeof(PopupAnnotation));
				made[2] = (new LinkAnnotation(doc, new XRect("10 600 110 620")), "Link", typeof(LinkAnnotation));
				made[3] = (new LineAnnotation(doc, new XPoint(10, 500), new XPoint(110, 550), new XColor()), "Line", typeof(LineAnnotation));
				made[4] = (new InkAnnotation(doc, new XRect("10 400 110 450")), "Ink", typeof(InkAnnotation));
				made[5] = (new SquareAnnotation(doc, new XRect("10 300 110 350"), new XColor(), new XColor()), "Square", typeof(SquareAnnotation));
				made[6] = (new PolygonAnnotation(doc, new double[] { 10, 200, 110, 200, 60, 250 }, new XColor(), new XColor()), "Polygon", typeof(PolygonAnnotation));
				made[7] = (new PolylineAnnotation(doc, new double[] { 10, 100, 110, 100, 60, 150 }, new XColor()), "PolyLine", typeof(PolylineAnnotation));
				// Quad points as eight numbers, the x and y of four corners.
				made[8] = (new TextMarkupAnnotation(doc, "10 80 110 80 10 60 110 60", TextMarkupType.Highlight, new XColor()), "Highlight", typeof(TextMarkupAnnotation));
				path = Save(doc);
			}

			// The whole file must pass qpdf --check before the object dumps below are trusted.
			Assert.Contains("No syntax or stream encoding errors", Qpdf("--check \"" + path + "\""));
			foreach (var m in made)
			{
				string dict = Qpdf("--show-object=" + m.Annotation.ID + " \"" + path + "\"");
				// The trailing space stops a subtype from matching as the prefix of a longer name.
				Assert.Contains("/Subtype /" + m.Subtype + " ", dict);
				// Every annotation, the popup included, must point back at the one page.
				Assert.Contains("/P " + pageId + " 0 R", dict);
			}
			// The popup keeps its /Parent, the note it belongs to.
			Assert.Contains("/Parent " + made[0].Annotation.ID + " 0 R", Qpdf("--show-object=" + made[1].Annotation.ID + " \"" + path + "\""));

			using (Doc doc = new Doc())
			{
				doc.Read(path);
				doc.PageNumber = 1;
				// PageNumber 1 makes doc.Page the first page's ID, which is then looked up in the
				// object soup.
				Annotation[] read = ((Page)doc.ObjectSoup[doc.Page]).GetAnnotations();
				// The same classes in the same order, nine in all.
				Assert.Equal(made.Select(m => m.Class), read.Select(a => a.GetType()));
				Assert.All(read, a => Assert.Equal(doc.Page, a.Page.ID));
			}
			File.Delete(path);
		}

		[Fact]
		public void AnAnnotationMovedToAnotherPageOrTakenOffChangesItsPAndTheAnnots()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				Page first = (Page)doc.ObjectSoup[doc.Page];
				// The link is created while doc.Page is the first page; the second page is added
				// only afterwards.
				LinkAnnotation link = new LinkAnnotation(doc, new XRect("10 10 60 30"));
				Page second = (Page)doc.ObjectSoup[doc.AddPage()];

				// Setting Page must rewrite /P and also move the link from the old page's
				// annotations to the new page's; "P:Ref" gives the referenced ID as text.
				link.Page = second;
				Assert.Equal(second.ID.ToString(), doc.GetInfo(link.ID, "P:Ref"));
				Assert.Empty(first.GetAnnotations());
				Assert.Equal(link.ID, Assert.Single(second.GetAnnotations()).ID);

				// Null takes the link off all pages: GetInfo gives "" for the missing /P, and no
				// page lists it.
				link.Page = null;
				Assert.Null(link.Page);
				Assert.Equal("", doc.GetInfo(link.ID, "P"));
				Assert.Empty(second.GetAnnotations());
			}
		}

		[Fact]
		public void AFieldColorSetToNullIsGoneAndItsOldColorNoLongerWritesBack()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				Field name = doc.Form.AddTextField(XRect.FromSides(100, 600, 300, 630), "name", "Alice");
				// The text field has one widget, which Assert.Single returns.
				Annotation widget = Assert.Single(name.GetAnnotations());
				XColor red = new XColor();
				red.String = "255 0 0";
				widget.FieldBackgroundColor = red;
				// Keeps the colour object the getter returns, so it can be changed after the entry
				// is gone.
				XColor cached = widget.FieldBackgroundColor;
				Assert.NotNull(cached);

				widget.FieldBackgroundColor = null;
				Assert.Null(widget.FieldBackgroundColor);
				// Changing the earlier colour must not bring the removed entry back, so the getter
				// stays null.
				cached.String = "0 0 255";
				Assert.Null(widget.FieldBackgroundColor);
			}
		}

		[Fact]
		public void QuadPointsAreReadTheSameInEveryCulture()
		{
			// Saved and restored in finally, so later tests on this thread keep their culture.
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				// German uses a comma as the decimal separator, so parsing "10.5" by the current
				// culture would not give 10.5.
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				using (Doc doc = new Doc())
				{
					doc.Page = doc.AddPage();
					TextMarkupAnnotation mark = new TextMarkupAnnotation(doc, "10.5 80 110 80 10.5 60 110 60", TextMarkupType.Highlight, new XColor());
					Assert.Equal(10.5, mark.TextMarkupElement.EntryQuadPoints[0]);
				}
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void ARichMediaLinkKeepsTheEscapesOfItsQuery()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				RichMediaAnnotation media = new RichMediaAnnotation(doc, new XRect("10 10 210 160"), "http://example.test/movie.swf?title=a b12", "Flash");
				// Walks down the RichMedia settings to the first instance's asset.
				string asset = media.RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryConfiguration.EntryInstances[0].EntryAsset.Atom.ToString();
				// The space in the query must be written as %20 while the "a b12" text is
				// otherwise kept.
				Assert.Contains("a%20b12", asset);
			}
		}

		[Fact]
		public void AFieldRotationIsReadBack()
		{
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				Field name = doc.Form.AddTextField(XRect.FromSides(100, 600, 300, 630), "name", "Alice");
				Annotation widget = Assert.Single(name.GetAnnotations());
				widget.FieldRotation = 90;
				Assert.Equal(90, widget.FieldRotation);
			}
		}

		[Fact]
		public void RectCanBeAssignedToAnAnnotationOutsideADocument()
		{
			// Built from a dictionary string with no Doc; Rect must be readable and settable
			// without a document. The final assignment passes if it throws nothing.
			Annotation square = (Annotation)IndirectObject.FromString("<< /Type /Annot /Subtype /Square /Rect [10 10 20 20] >>");
			Assert.Equal("10 10 20 20", square.Rect.String);
			square.Rect = new XRect("30 30 40 40");
		}
	}

	/// <summary>
	/// The document information entries of an XMP metadata stream (Metadata.InfoTitle and the
	/// others), written into its packet and read from it.
	/// </summary>
	public class MetadataTests
	{
		private static XmlNamespaceManager Namespaces(XmlDocument xml)
		{
			// XPath prefixes; the namespace URIs must equal those in the packet, but the prefixes
			// need not.
			XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);
			ns.AddNamespace("rdf", "http://www.w3.org/1999/02/22-rdf-syntax-ns#");
			ns.AddNamespace("dc", "http://purl.org/dc/elements/1.1/");
			ns.AddNamespace("pdf", "http://ns.adobe.com/pdf/1.3/");
			ns.AddNamespace("xmp", "http://ns.adobe.com/xap/1.0/");
			return ns;
		}

		[Fact]
		public void InfoTitleIsWrittenIntoThePacketSavedAndReadBack()
		{
			string path = Path.Combine(Path.GetTempPath(), "annotationtests-" + Guid.NewGuid().ToString("N") + ".pdf");
			int id;
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				// A new metadata stream in the soup; it only reaches the file once the catalog's
				// /Metadata points to it.
				Metadata metadata = new Metadata(doc.ObjectSoup);
				// The accented letter checks that non-ASCII text survives the packet's encoding.
				metadata.InfoTitle = "Annual report é";
				metadata.InfoAuthor = "A. Writer";
				metadata.InfoSubject = "Figures";
				metadata.InfoKeywords = "report, figures";
				metadata.InfoCreator = "Maker";
				metadata.InfoProducer = "Producer";
				metadata.InfoCreationDate = "2024-01-02T03:04:05Z";
				metadata.InfoModDate = "2024-02-03T04:05:06Z";
				doc.ObjectSoup.Catalog.Metadata = metadata;
				id = metadata.ID;
				doc.Save(path);
			}

			XmlDocument xml = new XmlDocument();
			// --filtered-stream-data gives the decoded stream bytes, so they load straight as XML.
			xml.Load(new MemoryStream(Run("qpdf", "--show-object=" + id + " --filtered-stream-data \"" + path + "\"")));
			XmlNamespaceManager ns = Namespaces(xml);
			// The title is the x-default item of a language alternative, while the author is an
			// item of an ordered sequence.
			Assert.Equal("Annual report é", xml.SelectSingleNode("//dc:title/rdf:Alt/rdf:li[@xml:lang='x-default']", ns).InnerText);
			Assert.Equal("A. Writer", xml.SelectSingleNode("//dc:creator/rdf:Seq/rdf:li", ns).InnerText);
			Assert.Equal("Figures", xml.SelectSingleNode("//dc:description/rdf:Alt/rdf:li", ns).InnerText);
			Assert.Equal("report, figures", xml.SelectSingleNode("//pdf:Keywords", ns).InnerText);
			Assert.Equal("Maker", xml.SelectSingleNode("//xmp:CreatorTool", ns).InnerText);
			Assert.Equal("Producer", xml.SelectSingleNode("//pdf:Producer", ns).InnerText);
			Assert.Equal("2024-01-02T03:04:05Z", xml.SelectSingleNode("//xmp:CreateDate", ns).InnerText);
			Assert.Equal("2024-02-03T04:05:06Z", xml.SelectSingleNode("//xmp:ModifyDate", ns).InnerText);

			using (Doc doc = new Doc())
			{
				doc.Read(path);
				Metadata metadata = (Metadata)doc.ObjectSoup[id];
				Assert.Equal("Annual report é", metadata.InfoTitle);
				Assert.Equal("A. Writer", metadata.InfoAuthor);
				Assert.Equal("2024-02-03T04:05:06Z", metadata.InfoModDate);
				// The entries live in the packet, not as keys of the stream's dictionary.
				Assert.Equal("", doc.GetInfo(id, "/Title"));
			}
			File.Delete(path);
		}

		[Fact]
		public void APacketMadeElsewhereIsReadAndChangedInPlace()
		{
			const string packet = "<?xpacket begin=\"\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>"
				+ "<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">"
				+ "<rdf:Description rdf:about=\"\" xmlns:pdf=\"http://ns.adobe.com/pdf/1.3/\" pdf:Producer=\"Old producer\"/>"
				+ "<rdf:Description rdf:about=\"\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><dc:title><rdf:Alt>"
				+ "<rdf:li xml:lang=\"de\">Titel</rdf:li><rdf:li xml:lang=\"x-default\">Title</rdf:li></rdf:Alt></dc:title></rdf:Description>"
				+ "</rdf:RDF></x:xmpmeta><?xpacket end=\"w\"?>";
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				// The packet is given as raw bytes; compressing the stream means the reads and
				// edits below work on flate-encoded data.
				Metadata metadata = new Metadata(doc.ObjectSoup, Encoding.UTF8.GetBytes(packet));
				metadata.CompressFlate();

				// An entry given as an attribute, and the x-default item of a language alternative.
				Assert.Equal("Old producer", metadata.InfoProducer);
				// The x-default item is picked even though the "de" item comes first.
				Assert.Equal("Title", metadata.InfoTitle);
				// An entry the packet lacks reads as "".
				Assert.Equal("", metadata.InfoSubject);

				// A set entry replaces the one there; an empty value removes it.
				metadata.InfoProducer = "New producer";
				// An empty value removes the title rather than storing an empty one.
				metadata.InfoTitle = "";
				Assert.Equal("New producer", metadata.InfoProducer);
				Assert.Equal("", metadata.InfoTitle);
				XmlDocument xml = new XmlDocument();
				xml.LoadXml(metadata.GetText());
				XmlNamespaceManager ns = Namespaces(xml);
				// The producer, first given as an attribute, must appear exactly once after the
				// change, as either an attribute or an element.
				Assert.Single(xml.SelectNodes("//@pdf:Producer | //pdf:Producer", ns));
				Assert.Null(xml.SelectSingleNode("//dc:title", ns));
				// Both descriptions stay, including the one whose only entry was the title.
				Assert.Equal(2, xml.SelectNodes("//rdf:Description", ns).Count);

				// A stream that holds no XML reads as empty and is left as it is.
				Metadata broken = new Metadata(doc.ObjectSoup, Encoding.ASCII.GetBytes("not xml"));
				// Bytes that do not parse as XML read as empty entries.
				Assert.Equal("", broken.InfoTitle);
				broken.InfoTitle = "Title";
				// Setting an entry on such a stream leaves its bytes unchanged.
				Assert.Equal("not xml", broken.GetText());
			}
		}
	}
}
