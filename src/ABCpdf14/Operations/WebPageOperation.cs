using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Docling;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations.Accessibility;

namespace WebAlvetor.ABCpdf14.Operations
{
	public class WebPageOperation {

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private Doc mDoc = null;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private bool mTagged = false;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private bool mOutline = false;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private string mHeaderHtml = string.Empty;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private string mFooterHtml = string.Empty;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private bool mFixBBoxes = true;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private bool mFixFigures = true;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private bool mConfigured = false;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private Margins mArtifactMargins = null;

		/// <summary>
		/// Constructs a WebPage.
		/// </summary>
		public WebPageOperation() {
			Doc = new Doc();
		}

		/// <summary>
		/// The Doc that will receive the HTML.
		/// </summary>
		public Doc Doc { 
			get {
				return mDoc;
			}
			set {
				mDoc = value;
			}
		}

		/// <summary>
		/// Indicates whether or not to create PDF content or tagged PDF content. Default is false.
		/// </summary>
		public bool Tagged {
			get {
				return mTagged;
			}
			set {
				mTagged = value;
			}
		}

		/// <summary>
		/// Indicates whether or not to add outline/bookmarks containing H1, H2, ... tags. Default is false.  Only HTML that has been tagged for accessibility can be used to create an outline/bookmarks.
		/// </summary>
		public bool Outline {
			get {
				return mOutline;
			}
			set {
				mOutline = value;
			}
		}

		/// <summary>
		/// HTML for headers. These HTML strings can contain %PAGE% and %COUNT% tags that will be replaced with the page number and page count. They can also contain i1 and i2 attributes that specify known hard coded positions for those tags.
		/// </summary>
		public string HeaderHtml {
			get {
				return mHeaderHtml;
			}
			set {
				mHeaderHtml = value;
			}
		}

		/// <summary>
		/// HTML for footers. These HTML strings can contain %PAGE% and %COUNT% tags that will be replaced with the page number and page count. They can also contain i1 and i2 attributes that specify known hard coded positions for those tags.
		/// </summary>
		public string FooterHtml {
			get {
				return mFooterHtml;
			}
			set {
				mFooterHtml = value;
			}
		}
		/// <summary>
		/// Indicates whether or not to corrrect tagged content BBox values. Default is true.
		/// </summary>
		public bool FixBBoxes {
			get {
				return mFixBBoxes;
			}
			set {
				mFixBBoxes = value;
			}
		}
		/// <summary>
		/// Indicates whether or not to correct tagged Figure BBox values. Default is true.
		/// </summary>
		public bool FixFigures {
			get {
				return mFixFigures;
			}
			set {
				mFixFigures = value;
			}
		}

		/// <summary>
		/// Creates a WebPage from HTML source.
		/// </summary>
		/// <param name="html"></param>
		public void ReadHtml(string html) {
			Config();
			Doc.AddImageHtml(html);
			Post();
		}

		/// <summary>
		/// Creates a WebPage from HTML content on a page in a remote website.
		/// </summary>
		/// <param name="url"></param>
		public void ReadUrl(string url) {
			Config();
			Doc.AddImageUrl(url);
			Post();
		}

		private void Config() {
			// Each instance configures and renders only once; a second ReadHtml or ReadUrl throws.
			if (mConfigured) {
				throw new Exception("You must instantiate a new WebPage object.");
			}
			mConfigured = true;
			this.Doc.HtmlOptions.Margins = null;
			this.Doc.HtmlOptions.AllPages = false;
			
			// setup header and footer artifacting
			bool hasFooter, hasHeader;
			Margins margins = null;
			EngineType engine = Doc.HtmlOptions.Engine;
			// Only engines other than these three are supported.
			if (engine == EngineType.Default || engine == EngineType.MSHtml || engine == EngineType.WebKit) {
				throw new Exception(string.Format("WebPage does not support engine type {0}.", Doc.HtmlOptions.Engine));
			}
			hasFooter = !string.IsNullOrWhiteSpace(FooterHtml);
			hasHeader = !string.IsNullOrWhiteSpace(HeaderHtml);
			margins = new Margins();
			// Margins are the gaps between MediaBox and the current Rect. For example a 612x792
			// MediaBox with Rect 36 36 576 756 gives 36 on each side.
			margins.Top = Doc.MediaBox.Top - Doc.Rect.Top;
			margins.Bottom = Doc.Rect.Bottom - Doc.MediaBox.Bottom;
			margins.Left = Doc.Rect.Left - Doc.MediaBox.Left;
			margins.Right = Doc.MediaBox.Right - Doc.Rect.Right;
			// A header or footer needs a margin of at least HalfEpsilon to be drawn in; checking
			// this before the negative checks gives the more specific message.
			if (hasFooter && margins.Bottom < PDFLimits.HalfEpsilon) {
				throw new Exception("WebPage requires a bottom margin to be specified for the provided footer.");
			}
			if (hasHeader && margins.Top < PDFLimits.HalfEpsilon) {
				throw new Exception("WebPage requires a top margin to be specified for the provided header.");
			}
			if (margins.Top < 0) { 
				throw new Exception("WebPage requires a non-zero top margin.");
			}
			if (margins.Left < 0) {
				throw new Exception("WebPage requires a non-zero left margin.");
			}
			if (margins.Bottom < 0) {
				throw new Exception("WebPage requires a non-zero bottom margin.");
			}
			if (margins.Right < 0) {
				throw new Exception("WebPage requires a non-zero right margin.");
			}
			// All-zero margins become null, which also makes Post skip header and footer
			// artifacting.
			if (margins.AreZero) {
				margins = null;
			}
			mArtifactMargins = margins;
			this.Doc.HtmlOptions.Margins = margins;
			// AllPages is set only after validation succeeds; it was cleared above so a throw
			// leaves it false.
			this.Doc.HtmlOptions.AllPages = true;
			this.Doc.HtmlOptions.Tagged = Tagged;
			this.Doc.HtmlOptions.Outline = Outline;
			this.Doc.HtmlOptions.Header = HeaderHtml;
			this.Doc.HtmlOptions.Footer = FooterHtml;
			// Browser width is always 800 here, whatever the caller set before.
			this.Doc.HtmlOptions.BrowserWidth = 800;
		}

		void Post() {
			if (Tagged) {
				if (FixBBoxes) {
					Figurizer.AddBBoxes(Doc);
				}
				if (FixFigures) {
					Figures();
				}
			}
			if (Outline) {
				// The walked set stops recursion if bookmarks refer back to one already visited.
				FixBookmarkParents(Doc, Doc.Bookmark, new HashSet<int>());
			}
			if (mArtifactMargins == null) {
				return;
			}
			XRect hdrRect = null;
			XRect ftrRect = null;
			if (!string.IsNullOrWhiteSpace(HeaderHtml)) {
				// The header band runs from the page top down by the top margin; the footer band
				// from the page bottom up by the bottom margin.
				hdrRect = Doc.MediaBox.Clone();
				hdrRect.Bottom = hdrRect.Top - mArtifactMargins.Top;
			}
			if (!string.IsNullOrWhiteSpace(FooterHtml)) {
				ftrRect = Doc.MediaBox.Clone();
				ftrRect.Top = ftrRect.Bottom + mArtifactMargins.Bottom;
			}
			if (hdrRect == null && ftrRect == null) {
				return;
			}
			Artifacter artifacter = new Artifacter();
			// PageNumber is changed on each pass to reach each page's object, then reset to 1
			// afterwards.
			for (int i = 0; i < Doc.PageCount; i++) {
				Doc.PageNumber = i + 1;
				Page page = (Page)Doc.ObjectSoup[Doc.Page];
				artifacter.Scan(page, hdrRect, ftrRect);
			}
			Doc.PageNumber = 1;
		}

		void Figures() {
			// look for any Figure elements that have .EntryP.EntryS == Figure, in which case
			// move the alt text and bounding box to the parent
			Structure structure = new Structure(Doc);
			List<StructureElementElement> figures = structure.FindElementsByType("/Figure");
			for (int i = 0; i < figures.Count; i++) {
				StructureElementElement figure = figures[i];
				// Only a Figure whose parent is also a Figure with kids is processed.
				if (figure.EntryS != "/Figure")
					continue;
				StructureElementElement parent = figure.EntryP as StructureElementElement;
				if (parent == null)
					continue;
				if (parent.EntryS != "/Figure")
					continue;
				if (parent.EntryK == null)
					continue;
				XRect rect = new XRect();
				bool addAlt = true;
				string lastAlt = null;
				List<StructureElementElement> figKids = new List<StructureElementElement>();
				// Non-structure-element kids are dropped so only those add to the bounding box and
				// alt text.
				foreach (Element ele in parent.EntryK) {
					StructureElementElement kid = ele as StructureElementElement;
					if (kid != null)
						figKids.Add(kid);
				}
				foreach (StructureElementElement kid in figKids) {
					rect.Union(kid.GetBBox());
					if (kid.EntryAlt != null) {
						// multiple alts into one figure element suggests this figure is cut or composed on the page
						// we don't want to set an alt structure element from these
						if (lastAlt != null && kid.EntryAlt != lastAlt) {
							addAlt = false;
						}
						lastAlt = kid.EntryAlt;
					}
				}
				// With a box and a single alt, the parent takes the union box, Block placement and
				// the alt; kid Figures become Code and kid Code becomes Span. Otherwise the parent
				// itself becomes Code.
				if (rect.HasArea & addAlt && lastAlt != null) {
					parent.SetBBox(rect).EntryPlacement = "/Block";
					parent.EntryAlt = lastAlt;
					foreach (StructureElementElement kid in figKids) {
						kid.EntryAlt = null;
						if (kid.EntryS == "/Figure") {
							kid.EntryS = "/Code";
						}
						else if (kid.EntryS == "/Code") {
							kid.EntryS = "/Span";
						}
					}
				}
				else {
					parent.EntryS = "/Code";
				}
			}
		}

		private void FixBookmarkParents(Doc doc, Bookmark bmark, HashSet<int> walked) {
			if (bmark != null && !walked.Contains(bmark.ID)) {
				walked.Add(bmark.ID);
				foreach (Bookmark bk in bmark) {
					if (bk.Parent != bmark) {
						// A child whose Parent entry does not point at this bookmark is rewritten
						// to point at it.
						Atom.SetItem(bk.Atom, "Parent", new RefAtom(bmark));
					}
					FixBookmarkParents(doc, bk, walked);
				}
			}
		}
	}
}
