/*
 * Exercises the Elements layer of the PDF object model: typed wrappers such as PageObjectElement,
 * annotations, colour spaces, shadings, fonts and streams over atoms made with Doc.AddObject,
 * Doc.SetInfo or Atom.FromString. The tests check what each element reads, what its edits write
 * back into the underlying atoms, and what Validate reports. Validation results are captured by
 * ReportList, which turns each report callback into a short string such as "missing Rect" or
 * "value Tabs Q", so the tests assert on exact strings or on prefixes. Most elements wrap an
 * indirect object taken from ObjectSoup; a few wrap a bare atom together with a host page, and
 * many tests start by adding a page with NewPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Objects;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class ElementTests
	{
		/// <summary>
		/// Records what an element's validation reports, with the entry it was at (and, given a
		/// Stack, the element a missing entry belongs to).
		/// </summary>
		private sealed class ReportList : ValidationBase
		{
			public readonly List<string> Reports = new List<string>();
			/// <summary>
			/// Holds the entry name from the latest Start, so reports that carry no name of their
			/// own (incorrect value, missing entry, wrong count) are tagged with the entry being
			/// validated; it stays empty until the first Start.
			/// </summary>
			private string mEntry = "";

			/// <summary>
			/// Calls base.Start before recording the name, so the behaviour of ValidationBase is
			/// kept.
			/// </summary>
			public override void Start(string entry) { base.Start(entry); mEntry = entry; }
			public override void ReportEntryVersion(string entry, PDFVersion version) { Reports.Add("version " + entry + " " + version); }
			public override void ReportUnknownEntryName(string entry) { Reports.Add("unknown " + entry); }
			public override void ReportIncorrectEntryValue(string value) { Reports.Add("value " + mEntry + " " + value); }
			/// <summary>
			/// When a Stack is set, its top node is the element that owns the missing entry, giving
			/// strings like "missing Type of PageObjectElement"; without a Stack the suffix is left
			/// off, so tests that set none match plain strings like "missing Rect".
			/// </summary>
			public override void ReportMissingRequiredEntry() { Reports.Add("missing " + mEntry + (Stack == null ? "" : " of " + Stack.Peek().Element.GetType().Name)); }
			public override void ReportNotIndirectObject() { Reports.Add("not indirect"); }
			/// <summary>
			/// Only the entry is recorded and the expected and found counts are dropped, so tests
			/// can only check whether "count &lt;entry&gt;" is present.
			/// </summary>
			public override void ReportIncorrectNumberOfEntries(int expected, int found) { Reports.Add("count " + mEntry); }
			public override void ReportException(Element element, Exception ex) { Reports.Add("exception " + ex.Message); }
			public override void ReportRecursiveStructure() { Reports.Add("recursive"); }
		}

		/// <summary>
		/// Adds a page, makes it current and returns its indirect object; this is the host for
		/// elements built over bare atoms.
		/// </summary>
		private static IndirectObject NewPage(Doc doc)
		{
			doc.Page = doc.AddPage();
			return doc.ObjectSoup[doc.Page];
		}

		[Fact]
		public void LinkAnnotationMadeOnAPageSurvivesSaveAndRead()
		{
			byte[] data;
			using (Doc doc = new Doc())
			{
				// Each part of the link (rect, border style, annotation array) is made with the
				// page or the link as owner and then assigned to its entry; GetData saves the
				// result so a fresh Doc can read it back.
				PageObjectElement page = new PageObjectElement(NewPage(doc));
				LinkAnnotationElement link = new LinkAnnotationElement(page);
				link.EntrySubtype = "Link";
				RectangleElement rect = new RectangleElement(link);
				rect.Elements = new double[] { 10, 20, 110, 40 };
				link.EntryRect = rect;
				link.EntryH = "O";
				BorderStyleElement border = new BorderStyleElement(link);
				border.EntryW = 2.5;
				border.EntryS = "D";
				link.EntryBS = border;
				ArrayElement<AnnotationElement> annots = new ArrayElement<AnnotationElement>(page);
				annots.Add(link);
				page.EntryAnnots = annots;
				data = doc.GetData();
			}

			using (Doc doc = new Doc())
			{
				doc.Read(data);
				// The reading Doc has one page, so PageNumber 1 makes that page current before its
				// annotations are read.
				doc.PageNumber = 1;
				PageObjectElement page = new PageObjectElement(doc.ObjectSoup[doc.Page]);
				ArrayElement<AnnotationElement> annots = page.EntryAnnots;
				Assert.Equal(1, annots.Count);
				LinkAnnotationElement link = Assert.IsType<LinkAnnotationElement>(annots[0]);
				// The link must come back as an indirect object with a Ref, while its border style
				// must come back inline with a null Ref.
				Assert.NotNull(link.Ref);
				Assert.Equal("Link", link.EntrySubtype);
				Assert.Equal("O", link.EntryH);
				// The rectangle's four numbers must survive the round trip unchanged, in the order
				// they were set.
				Assert.Equal(new double[] { 10, 20, 110, 40 }, link.EntryRect.Elements.ToArray());
				Assert.Equal(2.5, link.EntryBS.EntryW);
				Assert.Equal("D", link.EntryBS.EntryS);
				Assert.Null(link.EntryBS.Ref);
			}
		}

		[Fact]
		public void ValidatingAnAnnotationWithoutItsRectReportsTheMissingEntry()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject host = NewPage(doc);
				// The dictionary has Type, Subtype and H but no Rect, so Rect must be the entry
				// reported missing, and Subtype must not be.
				int id = doc.AddObject("<</Type /Annot /Subtype /Link /H /I>>");
				LinkAnnotationElement link = new LinkAnnotationElement(doc.ObjectSoup[id]);
				ReportList validation = new ReportList();

				link.Validate(validation);

				Assert.Contains("missing Rect", validation.Reports);
				Assert.DoesNotContain("missing Subtype", validation.Reports);
			}
		}

		[Fact]
		public void ValidationReportsUnknownNamesLaterVersionsAndDirectAnnotations()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject host = NewPage(doc);
				// Rect is a known entry, QuadPoints must be reported with PDF16 as the version it
				// needs, Foo is an unknown name, and the annotation exists only as an atom, not as
				// an indirect object.
				Atom annot = Atom.FromString("<</Type /Annot /Subtype /Link /Rect [0 0 1 1] /QuadPoints [0 0 1 0 1 1 0 1] /Foo 1>>");
				LinkAnnotationElement link = new LinkAnnotationElement(annot, host);
				ReportList validation = new ReportList();

				link.Validate(validation);

				Assert.Contains("unknown Foo", validation.Reports);
				Assert.Contains("version QuadPoints " + PDFVersion.PDF16, validation.Reports);
				Assert.Contains("not indirect", validation.Reports);
				Assert.DoesNotContain("unknown Rect", validation.Reports);
				// Rect must get no version report of any kind, unlike QuadPoints.
				Assert.DoesNotContain(validation.Reports, r => r.StartsWith("version Rect"));
			}
		}

		[Fact]
		public void AnElementGivenAnAtomOfTheWrongTypeThrows()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject host = NewPage(doc);

				// Both wrappers reject an atom of the wrong kind when constructed: a
				// dictionary-based element given an array, and an array element given a
				// dictionary.
				Assert.Throws<ArgumentException>(() => new BorderStyleElement(new ArrayAtom(), host));
				ArgumentException e = Assert.Throws<ArgumentException>(() => new ArrayElement<AnnotationElement>(new DictAtom(), host));
				Assert.Equal("Invalid atom type for ArrayElement.", e.Message);
			}
		}

		[Fact]
		public void ASingleValueWhereAnArrayMayStandIsWrittenBackAsAnArrayWhenChanged()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject host = NewPage(doc);
				// BM may hold either one name or an array of names; here it starts as a single
				// NameAtom.
				DictAtom dict = (DictAtom)Atom.FromString("<</Type /ExtGState /BM /Multiply>>");
				GraphicsStateParameterElement state = new GraphicsStateParameterElement(dict, host);

				IList<string> modes = state.EntryBM;
				Assert.Equal(new[] { "Multiply" }, modes.ToArray());
				Assert.IsType<NameAtom>(dict["BM"]);

				// Adding through the list returned by EntryBM must replace the single NameAtom in
				// the dictionary with an ArrayAtom that holds both names, in order.
				modes.Add("Screen");

				ArrayAtom written = Assert.IsType<ArrayAtom>(dict["BM"]);
				Assert.Equal(new[] { "Multiply", "Screen" }, written.Select(a => ((NameAtom)a).Text).ToArray());
			}
		}

		[Fact]
		public void ValidatingAPageThePageTreeAnOutlineAndANoteWithAPopupEnds()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject host = NewPage(doc);
				// The note comes from TextAnnotation with a popup rectangle, and a bookmark is
				// added so that an outline exists. Each of the four elements can lead back to
				// itself through Parent, Kids, outline links or the popup.
				TextAnnotation note = new TextAnnotation(doc, new XRect("10 10 30 30"), new XRect("40 40 200 100"), "A note");
				doc.Bookmark.Add("Chapter 1");
				Element[] elements = {
					new PageObjectElement(host),
					new PageTreeNodeElement(doc.ObjectSoup[doc.ObjectSoup.Catalog.Pages.ID]),
					new OutlineElement(doc.ObjectSoup[doc.Bookmark.ID]),
					note.TextElement
				};
				foreach (Element element in elements)
				{
					ReportList validation = new ReportList();

					element.Validate(validation);

					// Only checks that something was reported; the test passes only if each
					// Validate call returns at all.
					Assert.NotEmpty(validation.Reports);
				}
			}
		}

		[Fact]
		public void AValidPageReportsNoOptionalOrInheritedEntryAsMissingAndABadTabsOnce()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject first = NewPage(doc);
				IndirectObject second = NewPage(doc);
				// MediaBox and Resources inherited from the page tree.
				doc.SetInfo(doc.ObjectSoup.Catalog.Pages.ID, "/MediaBox", "[0 0 612 792]");
				// The page's own MediaBox and Resources are set to empty while the page tree
				// carries both, so none of the listed entries, whether inherited or optional, may
				// be reported missing.
				doc.SetInfo(doc.ObjectSoup.Catalog.Pages.ID, "/Resources", "<<>>");
				doc.SetInfo(first.ID, "/MediaBox", "");
				doc.SetInfo(first.ID, "/Resources", "");
				// A Stack is set so that missing-entry reports carry the name of their owning
				// element, which the strings below rely on.
				ReportList validation = new ReportList { Stack = new Stack<ValidationStackNode>() };

				new PageObjectElement(first).Validate(validation);

				foreach (string entry in new[] { "Type", "Parent", "LastModified", "Resources", "MediaBox", "StructParents", "TemplateInstantiated", "DPart" })
					Assert.DoesNotContain("missing " + entry + " of PageObjectElement", validation.Reports);

				// Each page is reached again through Parent and Kids, and reported once.
				doc.SetInfo(first.ID, "/Tabs", "Q");
				// Q is not an accepted Tabs value. With two pages carrying it, a count of exactly
				// two shows each page was reported once and neither twice.
				doc.SetInfo(second.ID, "/Tabs", "Q");
				doc.SetInfo(first.ID, "/Type", "");
				validation = new ReportList { Stack = new Stack<ValidationStackNode>() };

				new PageObjectElement(first).Validate(validation);

				// Two reports, one per page, even though validation starting at the first page
				// reaches both pages again through the tree.
				Assert.Equal(2, validation.Reports.Count(r => r == "value Tabs Q"));
				Assert.Single(validation.Reports, "missing Type of PageObjectElement");
			}
		}

		[Fact]
		public void DeviceNColorantNamesAssignedBackToTheSpaceAreKept()
		{
			using (Doc doc = new Doc())
			{
				int id = doc.AddObject("[/DeviceN [/Cyan /Orange] /DeviceCMYK 0]");
				DeviceNColorSpaceElement space = new DeviceNColorSpaceElement(doc.ObjectSoup[id]);

				// Reading EntryNames and assigning the same list straight back must not lose or
				// change the names.
				space.EntryNames = space.EntryNames;

				Assert.Equal(new[] { "Cyan", "Orange" }, space.EntryNames.ToArray());
			}
		}

		[Fact]
		public void DeviceNColorantNamesAreReadAgainAfterClearCache()
		{
			using (Doc doc = new Doc())
			{
				int id = doc.AddObject("[/DeviceN [/Cyan /Orange] /DeviceCMYK 0]");
				DeviceNColorSpaceElement space = new DeviceNColorSpaceElement(doc.ObjectSoup[id]);
				Assert.Equal(new[] { "Cyan", "Orange" }, space.EntryNames.ToArray());

				((ArrayAtom)space.Atom)[1] = Atom.FromString("[/Magenta /Green]");
				// The names array was replaced directly in the atom; after ClearCache, EntryNames
				// must return the new names instead of the ones read before.
				space.ClearCache();

				Assert.Equal(new[] { "Magenta", "Green" }, space.EntryNames.ToArray());
			}
		}

		[Fact]
		public void AFunctionGivenAsTheTransferFunctionIsStoredInTheGraphicsState()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject host = NewPage(doc);
				int id = doc.AddObject("<</FunctionType 2 /Domain [0 1] /C0 [0] /C1 [1] /N 1>>");
				DictAtom dict = (DictAtom)Atom.FromString("<</Type /ExtGState>>");
				GraphicsStateParameterElement state = new GraphicsStateParameterElement(dict, host);

				// Assigning a function element that sits in an indirect object must write a
				// reference to that object under TR, with the function's own ID, rather than a
				// copy of its dictionary.
				state.EntryTR = new Type2FunctionElement(doc.ObjectSoup[id]);

				RefAtom tr = Assert.IsType<RefAtom>(dict["TR"]);
				Assert.Equal(id, tr.ID);
			}
		}

		[Fact]
		public void AFileSpecificationInAMediaClipIsReadAsAFileSpecification()
		{
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				// D is an inline Filespec dictionary rather than a reference, and EntryD must
				// still come back as a file specification.
				int id = doc.AddObject("<</Type /MediaClip /S /MCD /CT (video/mp4) /D <</Type /Filespec /F (clip.mp4)>> >>");
				MediaClipDataElement clip = new MediaClipDataElement(doc.ObjectSoup[id]);

				Assert.IsAssignableFrom<FileSpecificationElement>(clip.EntryD);
			}
		}

		[Fact]
		public void ValidatingAMediaClipSectionValidatesItsDataClip()
		{
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				// Type Clip is not an accepted value for the data clip, so its report shows that
				// the clip referenced by D was validated; no S value report and no unknown-name
				// report may appear.
				int clip = doc.AddObject("<</Type /Clip /S /MCD /CT (video/mp4) /D (clip.mp4)>>");
				int id = doc.AddObject("<</Type /MediaClip /S /MCS /D " + clip + " 0 R>>");
				ReportList validation = new ReportList();

				new MediaClipSectionElement(doc.ObjectSoup[id]).Validate(validation);

				Assert.Contains("value Type Clip", validation.Reports);
				Assert.DoesNotContain(validation.Reports, r => r.StartsWith("value S") || r.StartsWith("unknown "));
			}
		}

		[Fact]
		public void ValidatingARenditionValidatesTheMediaCriteriaOfItsMHAndBE()
		{
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				// The criteria under MH are typed Criteria, which must be reported, while those
				// under BE use MediaCriteria. The MH report shows that the nested criteria
				// dictionaries are reached.
				int id = doc.AddObject("<</Type /Rendition /S /MR /MH <</C <</Type /Criteria /A true>> >> /BE <</C <</Type /MediaCriteria /O 1>> >> >>");
				ReportList validation = new ReportList();

				new RenditionElement(doc.ObjectSoup[id]).Validate(validation);

				Assert.Contains("value Type Criteria", validation.Reports);
				Assert.DoesNotContain(validation.Reports, r => r.StartsWith("unknown "));
			}
		}

		[Fact]
		public void AValidPublicKeyCryptFilterReportsNoIncorrectValue()
		{
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				// AESV2 with a recipients array of strings must produce no "value" report of any
				// kind.
				int id = doc.AddObject("<</Type /CryptFilter /CFM /AESV2 /Recipients [(recipient)]>>");
				ReportList validation = new ReportList();

				new PublicKeyCryptFilterElement(doc.ObjectSoup[id]).Validate(validation);

				Assert.DoesNotContain(validation.Reports, r => r.StartsWith("value "));
			}
		}

		[Fact]
		public void ValidatingATableCellWithZeroPaddingReportsOnlyTheNegativeValue()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject host = NewPage(doc);
				// TPadding has four values; the zeros must pass and only the -1 may be reported.
				StandardLayoutAttributesElement attributes = new StandardLayoutAttributesElement(Atom.FromString("<</O /Layout /TPadding [0 0 2 -1]>>"), host);
				ReportList validation = new ReportList();

				attributes.Validate(validation);

				Assert.DoesNotContain("value TPadding 0", validation.Reports);
				Assert.Contains("value TPadding -1", validation.Reports);
			}
		}

		[Fact]
		public void ValidatingAStreamWithExternalFileFiltersCountsItsParametersAgainstThem()
		{
			// The stream's own data has no filter; its external file has one, with parameters.
			string fFilter = global::am.bkh(-420784317), fDecodeParms = global::am.bkh(-420788035);
			using (Doc doc = new Doc())
			{
				StreamObject stream = new StreamObject(doc.ObjectSoup, new byte[] { 1, 2, 3 });
				doc.SetInfo(stream.ID, "/" + fFilter, "[/FlateDecode]");
				doc.SetInfo(stream.ID, "/" + fDecodeParms, "[<</Predictor 12>>]");
				// The first validation of an element type also learns its entry names, reading the
				// parameters before the counted run; the second element reads them afresh.
				new StreamElement(stream).Validate(new ReportList());
				ReportList validation = new ReportList();

				new StreamElement(stream).Validate(validation);

				// A count report for the entry named by fDecodeParms would mean its one parameter
				// dictionary had been counted against the stream's own filters, of which there are
				// none, instead of the one filter set under fFilter.
				Assert.DoesNotContain("count " + fDecodeParms, validation.Reports);
			}
		}

		[Fact]
		public void ValidatingATextStreamReportsTheVersionOfAnEntryFromPDF15On()
		{
			// DL first appears in PDF 1.5; a text stream's entries are at least PDF 1.5.
			string dl = global::am.bkh(-420788064);
			using (Doc doc = new Doc())
			{
				StreamObject stream = new StreamObject(doc.ObjectSoup, new byte[] { 1, 2, 3 });
				doc.SetInfo(stream.ID, "/" + dl, "3");
				ReportList validation = new ReportList();

				new TextStreamElement(stream).Validate(validation);

				Assert.Contains("version " + dl + " " + PDFVersion.PDF15, validation.Reports);
			}
		}

		[Fact]
		public void AFitRDestinationIsMadeWithItsFourCoordinates()
		{
			using (Doc doc = new Doc())
			{
				PageObjectElement page = new PageObjectElement(NewPage(doc));
				DestinationElement dest = new DestinationElement(page);

				// FitR takes four coordinates. With none given, all four parameters must read as 0
				// and not null.
				dest.SetTarget(page, DestinationType.FitR);

				Assert.Equal("FitR", dest.EntryType);
				Assert.Equal(new double?[] { 0, 0, 0, 0 }, new[] { dest.EntryParameter1, dest.EntryParameter2, dest.EntryParameter3, dest.EntryParameter4 });
			}
		}

		[Fact]
		public void ValidatingTheStandardSymbolAndDingbatsFontsReportsNoMissingWidths()
		{
			using (Doc doc = new Doc())
			{
				foreach (string name in new[] { "Symbol", "ZapfDingbats" })
				{
					// For these two standard fonts, FirstChar, LastChar, Widths and FontDescriptor
					// may be absent, so none of them may be reported missing; the loop runs once
					// per font.
					Type1FontElement font = new Type1FontElement(doc.ObjectSoup[doc.AddFont(name)]);
					ReportList validation = new ReportList();

					font.Validate(validation);

					Assert.Equal(name, font.EntryBaseFont);
					foreach (string entry in new[] { "FirstChar", "LastChar", "Widths", "FontDescriptor" })
						Assert.DoesNotContain("missing " + entry, validation.Reports);
				}
			}
		}

		[Fact]
		public void ValidatingAPatchMeshShadingAcceptsEightBitFlagsAndReportsThree()
		{
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				// A type 6 shading is tried with each BitsPerFlag value. The assertion ties the
				// report to bits == 3, so 8 must pass without one and 3 must be reported.
				foreach (int bits in new[] { 8, 3 })
				{
					StreamObject stream = new StreamObject(doc.ObjectSoup, new byte[] { 0 });
					doc.SetInfo(stream.ID, "/ShadingType", "6");
					doc.SetInfo(stream.ID, "/BitsPerFlag", bits.ToString());
					ReportList validation = new ReportList();

					new Type6ShadingElement(stream).Validate(validation);

					Assert.Equal(bits == 3, validation.Reports.Contains("value BitsPerFlag " + bits));
				}
			}
		}

		[Fact]
		public void AMatrixAssignedAnotherArrayReadsAndEditsThatArray()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject host = NewPage(doc);
				MatrixElement matrix = new MatrixElement(Atom.FromString("[1 0 0 1 0 0]"), host);
				Assert.Equal(1, matrix.Elements[0]);
				ArrayAtom other = (ArrayAtom)Atom.FromString("[2 0 0 2 5 5]");

				// Assign moves the matrix onto the other array, so the later edit to the fifth
				// element lands in that array's atom and shows in its ToString.
				matrix.Assign(other, host);
				matrix.Elements[4] = 7;

				Assert.Equal(new double[] { 2, 0, 0, 2, 7, 5 }, matrix.Elements.ToArray());
				Assert.Equal("[2 0 0 2 7 5]", other.ToString());
			}
		}

		[Fact]
		public void ANewRectangleTakesTheRectGivenToSetRect()
		{
			using (Doc doc = new Doc())
			{
				PageObjectElement page = new PageObjectElement(NewPage(doc));
				RectangleElement rect = new RectangleElement(page);

				// SetRect on a rectangle made without an atom must fill Elements in Left, Bottom,
				// Right, Top order.
				rect.SetRect(new XRect { Left = 10, Bottom = 20, Right = 110, Top = 40 });

				Assert.Equal(new double[] { 10, 20, 110, 40 }, rect.Elements.ToArray());
			}
		}

		[Fact]
		public void ValidatingAnALawSoundReportsNoIncorrectEncoding()
		{
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				StreamObject stream = new StreamObject(doc.ObjectSoup, new byte[] { 1, 2, 3 });
				doc.SetInfo(stream.ID, "/Type", "/Sound");
				doc.SetInfo(stream.ID, "/R", "8000");
				// ALaw set as the E entry of a sound stream must be accepted, with no
				// incorrect-value report for it.
				doc.SetInfo(stream.ID, "/E", "/ALaw");
				ReportList validation = new ReportList();

				new SoundObjectStreamElement(stream).Validate(validation);

				Assert.DoesNotContain("value E ALaw", validation.Reports);
			}
		}

		[Fact]
		public void ValidatingAThreadActionWithoutItsThreadReportsTheMissingEntry()
		{
			// The action's entry names are hidden strings; D is the thread to jump to.
			string d = global::am.bkh(-420743909);
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				int id = doc.AddObject("<</Type /Action /S /Thread>>");
				ReportList validation = new ReportList();

				new ThreadActionElement(doc.ObjectSoup[id]).Validate(validation);

				Assert.Contains("missing " + d, validation.Reports);
			}
		}

		[Fact]
		public void ValidatingASourceInformationWithoutItsSourceReportsTheMissingEntry()
		{
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				// TS and S are present but AU is not, so AU must be reported missing.
				int id = doc.AddObject("<</TS (D:20200101) /S 0>>");
				ReportList validation = new ReportList();

				new SourceInformationElement(doc.ObjectSoup[id]).Validate(validation);

				Assert.Contains("missing AU", validation.Reports);
			}
		}

		[Fact]
		public void ValidatingACollectionOfTypeCollectionReportsNoIncorrectType()
		{
			using (Doc doc = new Doc())
			{
				// Collection is the right Type for this dictionary, so no incorrect-value report
				// may name it.
				int id = doc.AddObject("<</Type /Collection /View /D>>");
				ReportList validation = new ReportList();

				new CollectionElement(doc.ObjectSoup[id]).Validate(validation);

				Assert.DoesNotContain("value Type Collection", validation.Reports);
			}
		}

		[Fact]
		public void ValidatingACertificateSeedValueOfTypeSVCertReportsNoIncorrectType()
		{
			using (Doc doc = new Doc())
			{
				// SVCert is the right Type for a certificate seed value, so it must not be
				// reported; Ff and Issuer are present only to make the dictionary complete.
				int id = doc.AddObject("<</Type /SVCert /Ff 2 /Issuer [(issuer)]>>");
				ReportList validation = new ReportList();

				new CertificateSeedValueElement(doc.ObjectSoup[id]).Validate(validation);

				Assert.DoesNotContain("value Type SVCert", validation.Reports);
			}
		}

		[Fact]
		public void ClearingTheAttributesOfADeviceNSpaceKeepsItsTintTransform()
		{
			using (Doc doc = new Doc())
			{
				// Five elements: the DeviceN name, the colorant names, the alternate space, the
				// tint transform dictionary and the attributes dictionary.
				int id = doc.AddObject("[/DeviceN [/Cyan /Spot] /DeviceCMYK <</FunctionType 2 /Domain [0 1] /C0 [0 0 0 0] /C1 [1 0 0 0] /N 1>> <</Subtype /NChannel>>]");
				DeviceNColorSpaceElement space = new DeviceNColorSpaceElement(doc.ObjectSoup[id]);

				space.EntryAttributes = null;

				ArrayAtom array = (ArrayAtom)space.Atom;
				// Clearing the attributes must drop only the last element, leaving four with the
				// tint transform still a dictionary at index 3.
				Assert.Equal(4, array.Count);
				Assert.IsType<DictAtom>(array[3]);
			}
		}

		[Fact]
		public void AProcessDictionaryIsReadFromItsColorSpaceAndComponents()
		{
			using (Doc doc = new Doc())
			{
				// Both entries must be read, the components in order and the colour space
				// non-null, and validation may report nothing as missing or unknown.
				int id = doc.AddObject("<</ColorSpace /DeviceCMYK /Components [/Cyan /Magenta /Yellow /Black]>>");
				DeviceNProcessElement process = new DeviceNProcessElement(doc.ObjectSoup[id]);
				ReportList validation = new ReportList();

				process.Validate(validation);

				Assert.Equal(new[] { "Cyan", "Magenta", "Yellow", "Black" }, process.EntryComponents.ToArray());
				Assert.NotNull(process.EntryColorSpace);
				Assert.DoesNotContain(validation.Reports, r => r.StartsWith("missing ") || r.StartsWith("unknown "));
			}
		}

		[Fact]
		public void ValidatingAnFDFFieldWithoutAnOptionListReportsNoMissingEntry()
		{
			using (Doc doc = new Doc())
			{
				// Only T and V are present; the option list is optional, so no entry may be
				// reported missing.
				int id = doc.AddObject("<</T (name) /V (value)>>");
				ReportList validation = new ReportList();

				new FDFFieldElement(doc.ObjectSoup[id]).Validate(validation);

				Assert.DoesNotContain(validation.Reports, r => r.StartsWith("missing "));
			}
		}

		[Fact]
		public void APolygonAnnotationsBorderEffectIsReadAndWrittenUnderBE()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject host = NewPage(doc);
				// The border effect sits under the BE key and must be read from there.
				DictAtom dict = (DictAtom)Atom.FromString("<</Type /Annot /Subtype /Polygon /Rect [0 0 100 100] /Vertices [0 0 100 0 50 100] /BE <</S /C>> >>");
				PolygonAnnotationElement polygon = new PolygonAnnotationElement(dict, host);

				Assert.NotNull(polygon.EntryBE);

				polygon.EntryBE = null;
				// Setting EntryBE to null must remove the BE key from the dictionary itself.
				Assert.Null(dict["BE"]);
			}
		}

		[Fact]
		public void ValidatingAStampAnnotationReportsNoIncorrectSubtype()
		{
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				// Stamp is the subtype this element expects, so no Subtype value report may
				// appear.
				int id = doc.AddObject("<</Type /Annot /Subtype /Stamp /Rect [10 10 110 60] /Name /Approved>>");
				ReportList validation = new ReportList();

				new RubberStampAnnotationElement(doc.ObjectSoup[id]).Validate(validation);

				Assert.DoesNotContain(validation.Reports, r => r.StartsWith("value Subtype"));
			}
		}

		[Fact]
		public void ValidatingUsageRightsReportsNoValidFormPermission()
		{
			using (Doc doc = new Doc())
			{
				IndirectObject host = NewPage(doc);
				// Of the five Form names, FillIn and BarcodePlaintext must be accepted and Title
				// and FF_A must be reported; Add is not asserted either way.
				Atom parameters = Atom.FromString("<</Type /TransformParams /Form [/Add /FillIn /BarcodePlaintext /Title /FF_A]>>");
				ReportList validation = new ReportList();

				new UrTransformParametersElement(parameters, host).Validate(validation);

				Assert.DoesNotContain("value Form FillIn", validation.Reports);
				Assert.DoesNotContain("value Form BarcodePlaintext", validation.Reports);
				Assert.Contains("value Form Title", validation.Reports);
				Assert.Contains("value Form FF_A", validation.Reports);
			}
		}

		[Fact]
		public void ValidatingA3DStreamWithItsTypeAndSubtypeReportsNoIncorrectValue()
		{
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				StreamObject stream = new StreamObject(doc.ObjectSoup, new byte[] { 1, 2, 3 });
				// Type 3D and Subtype U3D, set through the element's properties, must both pass
				// validation.
				D3DStreamElement artwork = new D3DStreamElement(stream) { EntryType = "3D", EntrySubtype = "U3D" };
				ReportList validation = new ReportList();

				artwork.Validate(validation);

				Assert.DoesNotContain("value Type 3D", validation.Reports);
				Assert.DoesNotContain("value Subtype U3D", validation.Reports);
			}
		}

		[Fact]
		public void ValidatingALineAnnotationWithANegativeLeaderLineLengthReportsNoIncorrectValue()
		{
			string fLL = global::am.bkh(-420798323), fLLE = global::am.bkh(-420798221);
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				// The fLL entry holds -12 and the fLLE entry holds -1; the negative fLL must pass,
				// while the -1 under fLLE must be reported.
				int id = doc.AddObject("<</Type /Annot /Subtype /Line /Rect [0 0 100 100] /L [10 10 90 90] /" + fLL + " -12 /" + fLLE + " -1>>");
				ReportList validation = new ReportList();

				new LineAnnotationElement(doc.ObjectSoup[id]).Validate(validation);

				Assert.DoesNotContain("value " + fLL + " -12", validation.Reports);
				Assert.Contains("value " + fLLE + " -1", validation.Reports);
			}
		}

		[Fact]
		public void ValidatingAGeospatialMeasureWithAGeographicSystemReportsNoIncorrectType()
		{
			string fGCS = global::am.bkh(-420795616);
			using (Doc doc = new Doc())
			{
				NewPage(doc);
				// The fGCS entry holds a dictionary typed GEOGCS with an EPSG code, and that Type
				// must not be reported as an incorrect value.
				int id = doc.AddObject("<</" + fGCS + " <</Type /GEOGCS /EPSG 4326>>>>");
				ReportList validation = new ReportList();

				new GeospatialMeasureElement(doc.ObjectSoup[id]).Validate(validation);

				Assert.DoesNotContain("value Type GEOGCS", validation.Reports);
			}
		}
	}
}
