using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Operations.Accessibility;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Objects;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Operations
{
	/// <summary>
	/// A class for creating a web page from HTML.
	/// </summary>
	public class WebPageOperation
	{
		#region Data
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Doc _doc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _tagged;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _outline;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]private Margins _appliedMargins;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _start;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]private String _hhtml = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]private String _fhtml = string.Empty;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _fixBBoxes = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool _fixFigures = true;
		#endregion
		#region Construction

		/// <summary>
		/// Create a new instance of the WebPageOperation.
		/// </summary>
		public WebPageOperation()
		{
			this.Doc = new Doc();
		}
		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets the Doc that receives the web page.
		/// </summary>
		public Doc Doc
		{
			get { return _doc; }
			set { _doc = value; }
		}
        
		/// <summary>
		/// Indicates whether to build tagging structure for the web page.
		/// </summary>
		public bool Tagged
		{
			get { return _tagged; }
			set { _tagged = value; }
		}
        
		/// <summary>
		/// Indicates whether to build bookmaarks for the web page.
		/// </summary>
		public bool Outline
		{
			get { return _outline; }
			set { _outline = value; }
		}

		/// <summary>
		/// Content of the Header.
		/// </summary>
		public String HeaderHtml
		{
			get { return _hhtml; }
			set { _hhtml = value; }
		}

		/// <summary>
		/// Content of the Footer.
		/// </summary>
		public String FooterHtml
		{
			get { return _fhtml; }
			set { _fhtml = value; }
		}

		/// <summary>
		/// Indicates whether to fix BBox entries in web page.
		/// </summary>
		public bool FixBBoxes
		{
			get { return _fixBBoxes; }
			set { _fixBBoxes = value; }
		}

		/// <summary>
		/// Indicates whether to fix figure structure in web page.
		/// </summary>
		public bool FixFigures
		{
			get { return _fixFigures; }
			set { _fixFigures = value; }
		}
		#endregion
		#region Actions

		/// <summary>
		/// Add a web page to the Doc from a html string.
		/// </summary>
		/// <param name="html">The HTML to add to the Doc.</param>
		public void ReadHtml(String html)
        						{
			Start();
			Doc.AddImageHtml(html);
			Finish();
        						}

		/// <summary>
		/// Add a web page the Doc from a URL.
		/// </summary>
		/// <param name="url">The URL of the page to add to the Doc.</param>
		public void ReadUrl(String url)
        						{
			Start();
			Doc.AddImageUrl(url);
			Finish();
        						}

		private void Start()
		{
			// _start is never reset, so each instance can read only one page. A second ReadHtml or
			// ReadUrl call throws.
			if (_start)	throw new Exception(XSettings.WebPageOperationInUseError);
			_start = true;

			// Margins and AllPages are reset before the engine check, so they are already cleared
			// if it throws.
			Doc.HtmlOptions.Margins = null;
			Doc.HtmlOptions.AllPages = false;

			bool hasHeader;
			bool hasFooter;
			Margins applyMargins;
			EngineType engine = Doc.HtmlOptions.Engine;
			// Only engines other than Default, MSHtml and WebKit are accepted.
			if (engine == EngineType.Default || engine == EngineType.MSHtml || engine == EngineType.WebKit)
			{
				throw new Exception(String.Format(XSettings.WebPageOperationRequiresWKError, Doc.HtmlOptions.Engine));
			}

			hasFooter = !String.IsNullOrWhiteSpace(this.FooterHtml);
			hasHeader = !String.IsNullOrWhiteSpace(this.HeaderHtml);

			// Margins are the gaps between MediaBox and Rect. MediaBox 0,0,612,792 with Rect
			// 36,72,576,720 gives top 72, bottom 72, left 36, right 36.
			applyMargins = new Margins();
			applyMargins.Top = Doc.MediaBox.Top - Doc.Rect.Top;
			applyMargins.Bottom = Doc.Rect.Bottom - Doc.MediaBox.Bottom;
			applyMargins.Left = Doc.Rect.Left - Doc.MediaBox.Left;
			applyMargins.Right = Doc.MediaBox.Right - Doc.Rect.Right;

			// A footer needs a bottom margin of at least HalfEpsilon to sit in, and a header needs
			// the same at the top.
			if (hasFooter && applyMargins.Bottom < PDFLimits.HalfEpsilon)
			{
				throw new Exception(XSettings.WebPageOperationRequiresCropBoxError);
			}

			if (hasHeader && applyMargins.Top < PDFLimits.HalfEpsilon)
			{
				throw new Exception(XSettings.WebPageOperationRequiresCropBoxError);
			}

			if (applyMargins.Top < 0.0)
			{
				throw new Exception(XSettings.WebPageOperationTopMarginMustBePositiveError);
			}

			if (applyMargins.Left < 0.0)
			{
				throw new Exception(XSettings.WebPageOperationLeftMarginMustBePositiveError);
			}

			if (applyMargins.Bottom < 0.0)
			{
				throw new Exception(XSettings.WebPageOperationBottomMarginMustBePositiveError);
			}

			if (applyMargins.Right < 0.0)
			{
				throw new Exception(XSettings.WebPageOperationRightMarginMustBePositiveError);
			}

			// All-zero margins become null. Finish then skips the header and footer artifact pass.
			if (applyMargins.AreZero)
			{
				applyMargins = null;
			}
			
			_appliedMargins = applyMargins;
			Doc.HtmlOptions.Margins = applyMargins;
			Doc.HtmlOptions.AllPages = true;

			Doc.HtmlOptions.Tagged = this.Tagged;
			Doc.HtmlOptions.Outline = this.Outline;
			Doc.HtmlOptions.Header = this.HeaderHtml;
			Doc.HtmlOptions.Footer = this.FooterHtml;
			// The browser width is always 800, whatever the caller set.
			Doc.HtmlOptions.BrowserWidth = 800;
		}

		private void Finish()
		{
			if (this.Tagged && this.FixBBoxes)
			{
				Figurizer.AddBBoxes(this.Doc);
			}

			if (this.Tagged && this.FixFigures)
			{
				this.FixUpDynamicImages();
			}

			// Bookmark parents are repaired starting from the root bookmark. The set stops
			// revisiting and cycles.
			if (this.Outline)
			{
				this.FixOutline(this.Doc, Doc.Bookmark, new HashSet<int>());
			}

			if (_appliedMargins == null) return;
			XRect headerBand = null;
			XRect footerBand = null;
			if (!String.IsNullOrWhiteSpace(this.HeaderHtml))
			{
				headerBand = this.Doc.MediaBox.Clone();
				// The header band is the top strip of the MediaBox, as tall as the top margin.
				// With MediaBox top 792 and margin 72 it spans 720 to 792. The footer band is the
				// mirror image at the bottom.
				headerBand.Bottom = headerBand.Top - this._appliedMargins.Top;
			}

			if (!String.IsNullOrWhiteSpace(this.FooterHtml))
			{
				footerBand = this.Doc.MediaBox.Clone();
				footerBand.Top = footerBand.Bottom + this._appliedMargins.Bottom;
			}

			if (headerBand == null && footerBand == null) return;
			Artifacter artifacter = new Artifacter();
			// PageNumber is 1-based, so index i selects page i + 1. Page 1 is left current
			// afterwards.
			for (int i = 0; i < this.Doc.PageCount; i++)
			{
				this.Doc.PageNumber = i + 1;
				Page p = (Page)this.Doc.ObjectSoup[this.Doc.Page];
				artifacter.Scan(p, headerBand, footerBand);
			}
			this.Doc.PageNumber = 1;
		}

		private void FixUpDynamicImages()
		{
			Structure structTree = new Structure(this.Doc);
			List<StructureElementElement> figs = structTree.FindElementsByType(XConstants.Figure);
			for (int i = 0; i < figs.Count; i++)
			{
				StructureElementElement fig = figs[i];
				// Only Figures whose direct parent is also a Figure with kids are processed.
				if (fig.EntryS != XConstants.Figure)
				{
					continue;
				}
	
				StructureElementElement par = fig.EntryP as StructureElementElement;
				if (par == null || par.EntryS != XConstants.Figure || par.EntryK == null)
				{
					continue;
				}
	
				XRect parBox = new XRect();
				bool allowAlt = true;
				String pastAlt = null;
				List<StructureElementElement> kidElems = new List<StructureElementElement>();
				foreach (Element e in par.EntryK)
				{
					StructureElementElement se = e as StructureElementElement;
					if (se != null)
					{
						kidElems.Add(se);
					}
				}

				// The parent's box is the union of its kids' boxes. pastAlt ends as the last
				// non-null kid Alt.
				foreach (StructureElementElement kid in kidElems)
				{
					parBox.Union(kid.GetBBox());
					if (kid.EntryAlt == null)
					{
						continue;
					}
	
					// A non-null Alt differing from the previous non-null Alt blocks the merge.
					if (pastAlt != null && kid.EntryAlt != pastAlt)
					{
						allowAlt = false;
					}
	
					pastAlt = kid.EntryAlt;
				}
	
				// With no area, differing Alts, or no Alt at all, the parent is demoted to Div and
				// its kids are left unchanged.
				if (!parBox.HasArea || !allowAlt || pastAlt == null)
				{
					par.EntryS = XConstants.Div;
					continue;
				}

				// Otherwise the parent becomes the single figure: it takes the union box, Block
				// placement and the Alt. Kids lose their Alt, Figure kids become Div and Div kids
				// become Span.
				par.SetBBox(parBox).EntryPlacement = XConstants.Block;
				par.EntryAlt = pastAlt;
				foreach (StructureElementElement kid in kidElems)
				{
					kid.EntryAlt = null;
					if (kid.EntryS == XConstants.Figure)
					{
						kid.EntryS = XConstants.Div;
						continue;
					}
					if (kid.EntryS == XConstants.Div)
					{
						kid.EntryS = XConstants.Span;
					}
				}
			}
		}

		private void FixOutline(Doc doc, Bookmark bm, HashSet<int> found)
		{
			if (bm == null || found.Contains(bm.ID))
			{
				return;
			}
			found.Add(bm.ID);
			foreach (Bookmark child in bm)
			{
				// Children whose Parent entry does not point back to this bookmark are re-pointed
				// to it.
				if (child.Parent != bm)
				{
					Atom.SetItem(child.Atom, XConstants.Parent, new RefAtom(bm));
				}
				FixOutline(doc, child, found);
			}
		}
		#endregion
	}
}
