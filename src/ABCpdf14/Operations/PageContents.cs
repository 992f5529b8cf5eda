/*
 * Extracts page content as SVG-style text, one entry per page number, and caches each result.
 * Extraction settings can change freely until the first page is stored; after that, setting a
 * different value throws, so every cached page is built the same way. AddPages checks the range,
 * runs preflight when enabled and renders each page not yet cached. Before rendering a page it can
 * de-inline images, regenerate Unicode maps and flatten it. A shared character budget of about ten
 * million caps the total stored text, and resource lookups are cached per stream and type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14;
using Big = WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// An object that holds the extracted content of a document.
	/// </summary>
	[Category("Component")]
	[Description("Object to hold the extracted content of a document.")]
	public sealed partial class PageContents
	{
		/// <summary>
		/// The document being read; adding pages and preflight both change its current PageNumber
		/// as a side effect.
		/// </summary>
		private Doc doc;
		/// <summary>
		/// Set by every Add call, including AddPages on a document with no pages, so PageXml then
		/// returns an empty map instead of throwing.
		/// </summary>
		private bool hasPageXml = false;

		/// <summary>
		/// Keyed by 1-based page number. An entry whose Svg is null has been invalidated and is
		/// rebuilt on the next read of PageXml.
		/// </summary>
		private SortedDictionary<int, PageXmlData> pageXml = new SortedDictionary<int, PageXmlData>();
		/// <summary>
		/// Running total of stored characters. int.MaxValue marks that the budget was exceeded;
		/// from then on InvalidatePage stops subtracting from it.
		/// </summary>
		private int svgCharCount = 0;
		private bool flatten = true;
		private bool externalizeImages = true;
		private bool preflight = false;
		private bool preflightDone = false;
		/// <summary>
		/// Flags passed to the render call; several of the public and internal properties below
		/// forward to it.
		/// </summary>
		private PageTextParams textParams = new PageTextParams(true, true, true, true, true);
		private bool regenerateUnicode = true;
		/// <summary>
		/// The same set instance is passed to every page's font resource scan, so its contents
		/// carry across pages.
		/// </summary>
		private HashSet<int> toUnicodeIDs = new HashSet<int>();
		/// <summary>
		/// The same set instance is passed to every page's form resource scan in CheckProblemSpace,
		/// so its contents carry across pages.
		/// </summary>
		private HashSet<int> drawJdsIDs = new HashSet<int>();
		/// <summary>
		/// Filled lazily by DoGetResourceFromPage, with one name-to-resource map per stream and
		/// resource type.
		/// </summary>
		private Dictionary<string, Dictionary<string, Tuple<IndirectObject, Atom>>> resMapCache = new Dictionary<string, Dictionary<string, Tuple<IndirectObject, Atom>>>();

		/// <summary>
		/// A struct, so pageXml holds copies; changing Svg only takes effect once the copy is
		/// written back, as InvalidatePage does.
		/// </summary>
		internal struct PageXmlData
		{
			public int PageId;
			public CompressibleString Svg;

			public PageXmlData(int pageId, CompressibleString svg)
			{
				this.PageId = pageId;
				this.Svg = svg;
			}
		}

		/// <summary>
		/// Constructor. Does not execute without calling AddPages() etc.
		/// </summary>
		/// <param name="doc"><see cref="Big.Doc">Doc</see></param>
		[Category("Settings")]
		[Description("PageContents constructor.")]
		public PageContents(Doc doc)
		{
			if (doc == null) throw PDFException.Transcode(new ArgumentNullException(Enhance.bkh(-420764200)), false);
			this.doc = doc;
		}

		/// <summary>
		/// Gets the underlying doc.
		/// </summary>
		internal Doc Doc { get { return doc; } }

		/// <summary>
		/// Gets the page contents as XML.
		/// </summary>
		internal IDictionary<int, PageXmlData> PageXml
		{
			get
			{
				// Stale pages are collected first and rebuilt afterwards, because AddPages writes
				// into pageXml and changing a SortedDictionary during enumeration would throw.
				List<int> badPages = null;
				foreach (KeyValuePair<int, PageXmlData> pair in pageXml)
				{
					if (pair.Value.Svg == null)
					{
						if (badPages == null)
							badPages = new List<int>();
						badPages.Add(pair.Key);
					}
				}
				if (badPages != null)
				{
					// Each stale page number is checked again against the current PageCount by
					// AddPages(int).
					for (int i = 0; i < badPages.Count; i++)
						AddPages(badPages[i]);
				}
				if (!hasPageXml)
					throw PDFException.Create(Enhance.bkh(-420764202));
				{
					return pageXml;
				}
			}
		}

		internal bool Flatten
		{
			get { return flatten; }
			set { flatten = value; }
		}

		/// <summary>
		/// Set to true to trigger the externalization of inline images in the document.
		/// </summary>
		internal bool ExternalizeImages
		{
			get { return externalizeImages; }
			set
			{
				// Same rule in every setter below: assigning the current value is always allowed,
				// but a different value once any page is cached throws.
				if (externalizeImages != value && pageXml.Count > 0)
					throw PDFException.Create(Enhance.bkh(-420764290));
				externalizeImages = value;
			}
		}

		/// <summary>
		/// Set to true to fix errors such as greater than 32k strings that can occur when inline images are externalized.
		/// This is disabled by default to improve the performance and fidelity of contents extraction.
		/// </summary>
		internal bool Preflight
		{
			get { return preflight; }
			set
			{
				if (preflight != value && pageXml.Count > 0)
					throw PDFException.Create(Enhance.bkh(-420763980));
				preflight = value;
			}
		}

		/// <summary>
		/// True when preflight has run.
		/// </summary>
		internal bool PreflightDone { get { return preflightDone; } }

		/// <summary>
		/// Set to false to exclude annotations.
		/// </summary>
		public bool IncludeAnnotations
		{
			get { return textParams.IncludeAnnotations; }
			set
			{
				if (textParams.IncludeAnnotations != value && pageXml.Count > 0)
					throw PDFException.Create(Enhance.bkh(-420763926));
				textParams.IncludeAnnotations = value;
			}
		}

		/// <summary>
		/// Set to false to exclude images.
		/// </summary>
		internal bool IncludeImages
		{
			get { return textParams.IncludeImages; }
			set
			{
				if (textParams.IncludeImages != value && pageXml.Count > 0)
					throw PDFException.Create(Enhance.bkh(-420764127));
				textParams.IncludeImages = value;
			}
		}

		/// <summary>
		/// Set to false to exclude color.
		/// </summary>
		public bool IncludeColor
		{
			get { return textParams.IncludeColors; }
			set
			{
				if (textParams.IncludeColors != value && pageXml.Count > 0)
					throw PDFException.Create(Enhance.bkh(-420764069));
				textParams.IncludeColors = value;
			}
		}

		/// <summary>
		/// Set to true to remove BI/ID/EI operators from the content streams.
		/// </summary>
		internal bool ExcludeInlineImageOperators
		{
			get { return textParams.ExcludeInlineImageOperators; }
			set
			{
				if (textParams.ExcludeInlineImageOperators != value && pageXml.Count > 0)
					throw PDFException.Create(Enhance.bkh(-420763748));
				textParams.ExcludeInlineImageOperators = value;
			}
		}

		/// <summary>
		/// Set to true to remove extraneous operators from the document. This applies to paths only.
		/// </summary>
		internal bool ExcludeNonClippingPathOperators
		{
			get { return textParams.ExcludeNonClippingPathOperators; }
			set
			{
				if (textParams.ExcludeNonClippingPathOperators != value && pageXml.Count > 0)
					throw PDFException.Create(Enhance.bkh(-420763712));
				textParams.ExcludeNonClippingPathOperators = value;
			}
		}

		/// <summary>
		/// Set to true to regenerate Unicode maps. Required for most fonts in the PDF standard with no embedded font program.
		/// </summary>
		public bool RegenerateUnicode
		{
			get { return regenerateUnicode; }
			set
			{
				if (regenerateUnicode != value && pageXml.Count > 0)
					throw PDFException.Create(Enhance.bkh(-420763800));
				regenerateUnicode = value;
			}
		}

		/// <summary>
		/// Add layer contents.
		/// </summary>
		/// <param name="page">The page containing the layers.</param>
		/// <param name="layers">Layers to add.</param>
		public void AddLayers(Page page, params Layer[] layers)
		{
			// Renders only the given layers' contents and overwrites any existing entry for that
			// page number.
			CompressibleString svg = this.GetSvg(page, Page.TextType.SvgPlus2, Page.LayersToContents(layers));
			pageXml[page.PageNumber] = new PageXmlData(page.ID, svg);
			hasPageXml = true;
		}

		/// <summary>
		/// Add all pages.
		/// </summary>
		public void AddPages()
		{
			// A document with no pages adds nothing but still marks content as present.
			int count = doc.PageCount;
			if (count > 0)
				AddPages(1, count);
			hasPageXml = true;
		}

		/// <summary>
		/// Add page.
		/// </summary>
		/// <param name="pageNumber">Page to add.</param>
		public void AddPages(int pageNumber)
		{
			// Page numbers are 1-based and must lie within the current page count.
			if (pageNumber < 1 || pageNumber > doc.PageCount)
				throw PDFException.Transcode(new ArgumentOutOfRangeException(Enhance.bkh(-420751194), pageNumber, Enhance.bkh(-420751209)), false);
			AddPages(pageNumber, pageNumber);
			hasPageXml = true;
		}

		/// <summary>
		/// Add pages.
		/// </summary>
		/// <param name="startPageNumber">Start page to add.</param>
		/// <param name="endPageNumber">End page to add.</param>
		public void AddPages(int startPageNumber, int endPageNumber)
		{
			int pageCount = doc.PageCount;
			if (startPageNumber < 1 || startPageNumber > pageCount)
				throw PDFException.Transcode(new ArgumentOutOfRangeException(Enhance.bkh(-420751156), startPageNumber, Enhance.bkh(-420751209)), false);
			if (endPageNumber < startPageNumber || endPageNumber > pageCount)
				throw PDFException.Transcode(new ArgumentOutOfRangeException(Enhance.bkh(-420751306), endPageNumber, Enhance.bkh(-420751334)), false);
			// Preflight runs on every range call while enabled, before any page in the range is
			// rendered.
			if (preflight)
				DoPreflight();
			for (int pageNumber = startPageNumber; pageNumber <= endPageNumber; pageNumber++)
			{
				AddPagesInternal(pageNumber);
			}
			hasPageXml = true;
		}

		private void DoPreflight()
		{
			// Set before the scan, so it reports that preflight ran even when no layers were found
			// and nothing was reloaded.
			preflightDone = true;
			bool hasLayers;
			{
				hasLayers = false;
				int pageCount = doc.PageCount;
				for (int pageNumber = 1; pageNumber <= pageCount; pageNumber++)
				{
					// Scans pages in order and stops at the first page holding a Layer. When no
					// layer is found, the current page stays where the scan ended.
					doc.PageNumber = pageNumber;
					foreach (StreamObject layer in ((Page)doc.ObjectSoup[doc.Page]).GetLayers())
					{
						if (layer is Layer)
						{
							hasLayers = true;
							break;
						}
					}
					if (hasLayers) break;
				}
			}
			if (hasLayers)
			{
				// Snapshot of document state, because re-reading the document below replaces it;
				// the finally block restores each value.
				bool linea = doc.SaveOptions.Linearize;
				bool remap = doc.SaveOptions.Remap;
				bool topD = doc.TopDown;
				UnitType units = doc.Units;
				string str = doc.String;
				string strEnc = doc.Encryption.String;
				int pageNo = doc.PageNumber;
				int layer = doc.Layer;
				string rectStr = doc.Rect.String;
				string posStr = doc.Pos.String;
				try
				{
					// save remove linearization and remapping
					doc.Encryption.Type = 0;
					doc.SaveOptions.Linearize = false;
					doc.SaveOptions.Remap = false;
					// Saves the document with encryption, linearization and remapping turned off,
					// then reads those bytes back into the same Doc.
					doc.Read(doc.GetData());
				}
				finally
				{
					// restore
					doc.SaveOptions.Linearize = linea;
					doc.SaveOptions.Remap = remap;
					doc.TopDown = topD;
					doc.Units = units;
					doc.String = str;
					doc.Encryption.String = strEnc;
					doc.PageNumber = pageNo;
					doc.Layer = layer;
					doc.Rect.String = rectStr;
					doc.Pos.String = posStr;
				}
			}
		}

		private void AddPagesInternal(int pageNumber)
		{
			PageXmlData data;
			// A missing page yields a default struct with a null Svg, so missing and invalidated
			// pages are both rebuilt.
			pageXml.TryGetValue(pageNumber, out data);
			if (data.Svg != null)
				return; // no need to recompute
			doc.PageNumber = pageNumber;
			Page page = (Page)doc.ObjectSoup[doc.Page];

			// CheckProblemSpace flattens the page itself and is only evaluated when
			// externalizeImages is true.
			if (externalizeImages && CheckProblemSpace(page))
				page.DeInline(true);

			if (regenerateUnicode)
			{
				foreach (Atom resFontAtm in page.GetResourcesByType(Enhance.bkh(-420770329), IncludeAnnotations, true, true, true, toUnicodeIDs))
				{
					FontObject fontObj = page.ResolveObj(resFontAtm) as FontObject;
					if (fontObj == null) continue;
					fontObj.RegenerateToUnicode();
				}
			}

			// Flattening comes after de-inlining and Unicode regeneration, just before the page is
			// rendered.
			if (flatten)
				page.Flatten(true, false);

			data = new PageXmlData(page.ID, GetSvg(page, Page.TextType.SvgPlus2, null));
			pageXml[pageNumber] = data;
		}

		internal void InvalidatePage(int pageNumber)
		{
			PageXmlData data;
			if (!pageXml.TryGetValue(pageNumber, out data))
				return;
			if (data.Svg == null)
				return;
			// Subtracts only while the count is a real total; once it saturates at int.MaxValue it
			// stays there.
			if (svgCharCount < int.MaxValue)
				svgCharCount -= (int)data.Svg.Length;
			data.Svg = null;
			pageXml[pageNumber] = data;
		}

		private bool CheckProblemSpace(Page page)
		{
			page.Flatten(true, false);

			foreach (StreamObject layer in page.GetLayers())
			{
				// A layer counts only if it decompresses successfully and its data contains the
				// pattern.
				if (layer.Decompress() && Uses32KSpace(layer.GetData())) return true;
			}

			foreach (Atom resFormAtm in page.GetResourcesByType(Enhance.bkh(-420770560), IncludeAnnotations, true, true, true, drawJdsIDs))
			{
				StreamObject resFormObj = page.ResolveObj(resFormAtm) as StreamObject;
				if (resFormObj == null) continue;
				string resType = Atom.GetName(page.Resolve(Atom.GetItem(resFormObj.Atom, Enhance.bkh(-420772616))));
				// Only resources whose type entry resolves to the expected name are scanned; all
				// others are skipped.
				if (resType == null || resType != Enhance.bkh(-420751282)) continue;
				if (resFormObj != null && resFormObj.Decompress() && Uses32KSpace(resFormObj.GetData())) return true;
			}
			return false;
		}

		private bool Uses32KSpace(byte[] data)
		{
			// Finds each occurrence of a marker and reads the next 16 bytes, stopping when fewer
			// remain. It drops a 6- or 2-character prefix, then returns true if whitespace follows
			// and the trimmed rest is empty or starts with a digit. The pos++ moves the search
			// past each hit.
			for (int pos = 0; pos >= 0; pos++)
			{
				pos = Utilities.IndexOf(data, Enhance.bkh(-420751291), pos, data.Length - pos);
				if (pos < 0 || data.Length - pos < 16) break;
				string opEnd = System.Text.Encoding.ASCII.GetString(data, pos, 16);
				if (opEnd.StartsWith(Enhance.bkh(-420750926))) opEnd = opEnd.Substring(6);
				else opEnd = opEnd.Substring(2);
				if (char.IsWhiteSpace(opEnd[0]))
				{
					opEnd = opEnd.Trim();
					if (opEnd.Length == 0 || char.IsNumber(opEnd[0])) return true;
				}
			}
			return false;
		}

		internal Tuple<IndirectObject, Atom> GetResourceFromPage(int pageID, int streamID, string type, string name)
		{
			// First tries the map for the given stream; the fallback passes pageID as the stream
			// ID to search the page's own resources.
			Tuple<IndirectObject, Atom> res = DoGetResourceFromPage(pageID, streamID, type, name);
			if (res != null) return res;
			// Back up for resources that are too complex for our parser to identify.
			// Most common: nested sub-dictionaries.
			return DoGetResourceFromPage(pageID, pageID, type, name);
		}

		private CompressibleString GetSvg(Page page, Page.TextType textType, string content)
		{
			Doc d = this.Doc;
			if (d == null) throw new NullReferenceException(Enhance.bkh(-420760290));
			string oldContent = null;
			try
			{
				if (content != null)
				{
					// Temporarily swaps the page's content entry for the given content; the
					// finally block puts the old value back.
					oldContent = d.GetInfo(page.ID, Enhance.bkh(-420760218));
					d.SetInfo(page.ID, Enhance.bkh(-420760218), content);
				}
				ObjectMethod method = 0;
				switch (textType)
				{
					case Page.TextType.RawText:
						method = ObjectMethod.ContentAsText;
						break;
					case Page.TextType.Svg:
						method = ObjectMethod.ContentAsSvg;
						break;
					case Page.TextType.SvgPlus:
						method = ObjectMethod.ContentAsSvgPlus;
						break;
					case Page.TextType.SvgPlus2:
						method = ObjectMethod.ContentAsSvgPlus2;
						break;
					default:
						// An unknown text type returns an empty string without touching the
						// character budget.
						return new CompressibleString(string.Empty);
				}
				// The budget is 10 × 1,048,576 = 10,485,760 characters. With more than one page
				// stored, only the remainder is allowed: if svgCharCount is 4,000,000, maxSize is
				// 6,485,760, and it is 0 once the total is reached.
				int maxSize = 10 * 1048576;
				if (pageXml.Count > 1)
					maxSize = svgCharCount >= 1024 * 1024 * 10 ? 0 : (1024 * 1024 * 10) - svgCharCount;
				CompressibleString content1 = page.mIndirectObject.get_PropCompressibleString(method, textParams.Flags, 0, maxSize);
				GC.KeepAlive(page);

				// A result that reaches maxSize exceeds the budget. While the count is still below
				// saturation, every stored string is compressed, then the counter is saturated.
				if (content1.Length >= maxSize)
				{
					if (svgCharCount < 1048576 * 10)
					{
						foreach (KeyValuePair<int, PageXmlData> pair in pageXml)
						{
							if (pair.Value.Svg != null)
								pair.Value.Svg.Compress();
						}
					}
					svgCharCount = int.MaxValue;
				}
				else
					svgCharCount += (int)content1.Length;
				return content1;
			}
			finally
			{
				if (oldContent != null)
					d.SetInfo(page.ID, Enhance.bkh(-420760218), oldContent);
			}
		}

		private Tuple<IndirectObject, Atom> DoGetResourceFromPage(int pageID, int streamID, string type, string name)
		{
			// The cache key combines the stream ID and resource type, so different streams on the
			// same page get separate maps.
			string resMapKey = string.Format(Enhance.bkh(-420750929), streamID, type);
			Dictionary<string, Tuple<IndirectObject, Atom>> pageResMap;
			if (!resMapCache.TryGetValue(resMapKey, out pageResMap))
			{
				pageResMap = GetPageResMap(pageID, streamID, type);
				resMapCache[resMapKey] = pageResMap;
			}
			Tuple<IndirectObject, Atom> indAtm = null;
			pageResMap.TryGetValue(name, out indAtm);
			return indAtm;
		}

		private Dictionary<string, Tuple<IndirectObject, Atom>> GetPageResMap(int pageID, int streamID, string type)
		{
			Page page = (Page)doc.ObjectSoup[pageID];
			IDictionary<string, Atom> typeMap = page.GetResourceMap(streamID, type);
			Dictionary<string, Tuple<IndirectObject, Atom>> nameMap = new Dictionary<string, Tuple<IndirectObject, Atom>>(typeMap.Count);
			foreach (KeyValuePair<string, Atom> itemKV in typeMap)
			{
				// Each name maps to its resolved object together with the raw atom it was resolved
				// from.
				nameMap[itemKV.Key] = new Tuple<IndirectObject, Atom>(page.ResolveObj(itemKV.Value), itemKV.Value);
			}
			return nameMap;
		}

		/// <summary>
		/// Helper to get command from an xgen.
		/// </summary>
		internal static string GetCommand(string op)
		{
			// Returns the text after the last delimiter. For example, "(Hi) Tj" gives "Tj", "[1 2]
			// 0 d" gives "d", and "q" with no delimiter gives index −1 + 1 = 0, so the whole
			// string.
			int op0pos = op.LastIndexOfAny(new char[] { ' ', ')', '>', ']', '\t', '\n', '\r', '\f', '\0' }) + 1;
			return op.Substring(op0pos);
		}
	}
}
