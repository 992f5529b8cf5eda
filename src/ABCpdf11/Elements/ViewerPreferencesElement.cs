using System;
using System.Collections.Generic;
using System.Reflection;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>Information for viewing a document.</summary>
    /// <remarks>Defines viewer preferences for the document.</remarks>
    public class ViewerPreferencesElement : Element
    {
		#region Constructor/Destructor

		/// <summary>Initializes a new instance of ViewerPreferencesElement.</summary>
        public ViewerPreferencesElement()
        {
        }

		/// <summary>Initializes a new instance of ViewerPreferencesElement.</summary>
		/// <param name="atom">Atom to assign.</param>
		/// <param name="host">Host this element belongs to.</param>
		public ViewerPreferencesElement(Atom atom, IndirectObject host)
		: this()
		{
			// Throws when Assign rejects the atom, for instance when it is not a dictionary, so a
			// constructed instance always wraps a DictAtom.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.ToString() + Res.InvalidAssignment);
			}
		}

		/// <summary>Initializes a new instance of ViewerPreferencesElement.</summary>
		/// <param name="obj">Indirect object to assign to this Element.</param>
		public ViewerPreferencesElement(IndirectObject obj)
		: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.ToString() + Res.InvalidAssignment);
			}
		}

		/// <summary>Initializes a new instance of ViewerPreferencesElement.</summary>
		/// <param name="relation">Related element to create this one from.</param>
		/// <param name="options">Creation options.</param>
		public ViewerPreferencesElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
		{
			// Default leaves Indirect at whatever the parameterless constructor set; only an
			// explicit Indirect or Direct option overrides it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the same host document as the related element, so
			// the two can reference each other.
			Create(relation.Host);
		}
		#endregion

		#region Element overrides

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first; an atom that is not a dictionary is refused even
			// when the base accepts it.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Versions known to the base class win; this switch only answers for keys the base
			// reports as Unknown.
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.Unknown) return result;
			//core
			switch (entry)
			{
				case PdfKeys.HideToolbar:
				case PdfKeys.HideMenubar:
				case PdfKeys.HideWindowUI:
				case PdfKeys.FitWindow:
				case PdfKeys.CenterWindow:
				case PdfKeys.NonFullScreenPageMode:
					result = PDFVersion.PDF10;
					break;
				case PdfKeys.DisplayDocTitle:
					result = PDFVersion.PDF14;
					break;
				case PdfKeys.Direction:
					result = PDFVersion.PDF13;
					break;
				case PdfKeys.ViewArea:
				case PdfKeys.ViewClip:
				case PdfKeys.PrintArea:
				case PdfKeys.PrintClip:
					// These four page-boundary keys are flagged both as introduced in 1.4 and as
					// deprecated in 2.0, combined as flags.
					result = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
					break;
				case PdfKeys.PrintScaling:
					result = PDFVersion.PDF16;
					break;
				case PdfKeys.Duplex:
				case PdfKeys.PickTrayByPDFSize:
				case PdfKeys.PrintPageRange:
				case PdfKeys.NumCopies:
					result = PDFVersion.PDF17;
					break;
				case PdfKeys.Enforce:
					// Enforce needs an extension level of 1.7, not just the base 1.7 version.
					result = PDFVersion.PDF17Extension3;
					break;
			}
			// Keys not listed here stay Unknown, which the caller sees unchanged.
			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				#region Basics
				// Start returns false when this element should not be validated, for instance when
				// it has already been visited; Finish in the finally block still runs.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so entry reads below report into this run; cleared in
				// the finally block so a later read outside validation reports nothing.
				ValidationContext = validation;
				#endregion

				#region <HideToolbar>;
				validation.Start(PdfKeys.HideToolbar);
				// Reading the flag is the check: the typed getter reports into ValidationContext
				// if the stored value has the wrong type. The same holds for the other reads with
				// no further test.
				var hidetoolbar = EntryHideToolbar;
				#endregion

				#region <HideMenubar>;
				validation.Start(PdfKeys.HideMenubar);
				var hidemenubar = EntryHideMenubar;
				#endregion

				#region <HideWindowUI>;
				validation.Start(PdfKeys.HideWindowUI);
				var hidewindowui = EntryHideWindowUI;
				#endregion

				#region <FitWindow>;
				validation.Start(PdfKeys.FitWindow);
				var fitwindow = EntryFitWindow;
				#endregion

				#region <CenterWindow>;
				validation.Start(PdfKeys.CenterWindow);
				var centerwindow = EntryCenterWindow;
				#endregion

				#region <DisplayDocTitle>;
				validation.Start(PdfKeys.DisplayDocTitle);
				var displaydoctitle = EntryDisplayDocTitle;
				#endregion

				#region <NonFullScreenPageMode>;
				validation.Start(PdfKeys.NonFullScreenPageMode);
				var direction = EntryNonFullScreenPageMode;
				// A missing entry (null) is allowed; only a present name outside the listed values
				// is reported.
				if (direction != PdfValues.UseNone
					&& direction != PdfValues.UseOC
					&& direction != PdfValues.UseOutlines
					&& direction != PdfValues.UseThumbs
					&& direction != null)
				{
					validation.ReportIncorrectEntryValue(direction);
				}
				#endregion

				#region <Direction>;
				validation.Start(PdfKeys.Direction);
				var direction2 = EntryDirection;
				if (direction2 != PdfValues.Left
					&& direction2 != PdfValues.Right
					&& direction2 != null)
				{
					validation.ReportIncorrectEntryValue(direction2);
				}
				#endregion

				#region <ViewArea>;
				validation.Start(PdfKeys.ViewArea);
				var viewarea = EntryViewArea;
				// The same five page boundaries are accepted for ViewArea, ViewClip, PrintArea and
				// PrintClip.
				if (viewarea != PdfValues.MediaBox
					&& viewarea != PdfValues.CropBox
					&& viewarea != PdfValues.BleedBox
					&& viewarea != PdfValues.TrimBox
					&& viewarea != PdfValues.ArtBox
					&& viewarea != null)
				{
					validation.ReportIncorrectEntryValue(viewarea);
				}
				#endregion

				#region <ViewClip>;
				validation.Start(PdfKeys.ViewClip);
				var viewclip = EntryViewClip;
				if (viewclip != PdfValues.MediaBox
					&& viewclip != PdfValues.CropBox
					&& viewclip != PdfValues.BleedBox
					&& viewclip != PdfValues.TrimBox
					&& viewclip != PdfValues.ArtBox
					&& viewclip != null)
				{
					validation.ReportIncorrectEntryValue(viewclip);
				}
				#endregion

				#region <PrintArea>;
				validation.Start(PdfKeys.PrintArea);
				var printarea = EntryPrintArea;
				if (printarea != PdfValues.MediaBox
					&& printarea != PdfValues.CropBox
					&& printarea != PdfValues.BleedBox
					&& printarea != PdfValues.TrimBox
					&& printarea != PdfValues.ArtBox
					&& printarea != null)
				{
					validation.ReportIncorrectEntryValue(printarea);
				}
				#endregion

				#region <PrintClip>;
				validation.Start(PdfKeys.PrintClip);
				var printclip = EntryPrintClip;
				if (printclip != PdfValues.MediaBox
					&& printclip != PdfValues.CropBox
					&& printclip != PdfValues.BleedBox
					&& printclip != PdfValues.TrimBox
					&& printclip != PdfValues.ArtBox
					&& printclip != null)
				{
					validation.ReportIncorrectEntryValue(printclip);
				}
				#endregion

				#region <PrintScaling>;
				validation.Start(PdfKeys.PrintScaling);
				var printscaling = EntryPrintScaling;
				if (printscaling != PdfValues.None
					&& printscaling != PdfValues.AppDefault
					&& printscaling != null)
				{
					validation.ReportIncorrectEntryValue(printscaling);
				}
				#endregion

				#region <Duplex>;
				validation.Start(PdfKeys.Duplex);
				var duplex = EntryDuplex;
				if (duplex != PdfValues.Simplex
					&& duplex != PdfValues.DuplexFlipShortEdge
					&& duplex != PdfValues.DuplexFlipLongEdge
					&& duplex != null)
				{
					validation.ReportIncorrectEntryValue(duplex);
				}
				#endregion

				#region <PickTrayByPDFSize>;
				validation.Start(PdfKeys.PickTrayByPDFSize);
				var picktraybypdfsize = EntryPickTrayByPDFSize;
				#endregion

				#region <PrintPageRange>;
				validation.Start(PdfKeys.PrintPageRange);
				var printpagerange = EntryPrintPageRange;
				// Each element is read only so the array wrapper can report non-numeric items; the
				// pair structure of the range is not checked here.
				if (printpagerange != null)
				{
					int n = printpagerange.Count;
					try
					{
						// The context is attached only for the loop and removed in finally so
						// later reads of the cached array report nothing.
						mEntryPrintPageRange.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++)
						{
							var entryprintpagerange = printpagerange[i];
						}
					}
					finally { mEntryPrintPageRange.ValidationContext = null; }
				}
				#endregion

				#region <NumCopies>;
				validation.Start(PdfKeys.NumCopies);
				var numcopies = EntryNumCopies;
				#endregion

				#region <Enforce>;
				validation.Start(PdfKeys.Enforce);
				var enforce = EntryEnforce;
				if (enforce != null)
				{
					int n = enforce.Count;
					try
					{
						mEntryEnforce.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++)
						{
							var entryenforce = enforce[i];
							// PrintScaling is the only name accepted inside Enforce; null items
							// are skipped.
							if (entryenforce != PdfKeys.PrintScaling
								&& entryenforce != null)
							{
								validation.ReportIncorrectEntryValue(entryenforce);
							}
						}
					}
					finally { mEntryEnforce.ValidationContext = null; }
				}
				#endregion
			}
			catch (Exception ex)
			{
				// Any exception while reading entries is recorded against this element instead of
				// ending the whole validation.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries

		#region <HideToolbar>;
		/// <summary>A flag specifying whether to hide the viewer application's tool bars when the document is active.</summary>
		public bool? EntryHideToolbar
		{
			get
			{
				return GetBool(PdfKeys.HideToolbar);
			}
			set
			{
				SetBool(PdfKeys.HideToolbar, value);
			}
		}
		#endregion

		#region <HideMenubar>;
		/// <summary>A flag specifying whether to hide the viewer application's menu bar when the document is active.</summary>
		public bool? EntryHideMenubar
		{
			get
			{
				return GetBool(PdfKeys.HideMenubar);
			}
			set
			{
				SetBool(PdfKeys.HideMenubar, value);
			}
		}
		#endregion

		#region <HideWindowUI>;
		/// <summary>A flag specifying whether to hide user interface elements in the document's window (such as scroll bars and navigation controls), leaving only the document's contents displayed.</summary>
		/// <remarks>Core since PDF 1.0.</remarks>
		public bool? EntryHideWindowUI
		{
			get
			{
				return GetBool(PdfKeys.HideWindowUI);
			}
			set
			{
				SetBool(PdfKeys.HideWindowUI, value);
			}
		}
		#endregion

		#region <FitWindow>
		/// <summary>A flag specifying whether to resize the document's window to fit the size of the first displayed page.</summary>
		public bool? EntryFitWindow
		{
			get
			{
				return GetBool(PdfKeys.FitWindow);
			}
			set
			{
				SetBool(PdfKeys.FitWindow, value);
			}
		}
		#endregion

		#region <CenterWindow>;
		/// <summary>A flag specifying whether to position the document's window in the center of the screen.</summary>
		public bool? EntryCenterWindow
		{
			get
			{
				return GetBool(PdfKeys.CenterWindow);
			}
			set
			{
				SetBool(PdfKeys.CenterWindow, value);
			}
		}
		#endregion

		#region <DisplayDocTitle>;
		/// <summary>A flag specifying whether the window's title bar should display the document title taken from the Title entry of the document information dictionary.</summary>
		public bool? EntryDisplayDocTitle
		{
			get
			{
				return GetBool(PdfKeys.DisplayDocTitle);
			}
			set
			{
				SetBool(PdfKeys.DisplayDocTitle, value);
			}
		}
		#endregion

		#region <NonFullScreenPageMode>;
		/// <summary>A name object specifying the page mode to use when exiting full-screen mode. UseNone, UseOutlines, UseThumbs or UseOC.</summary>
		public string EntryNonFullScreenPageMode
		{
			get
			{
				return GetName(PdfKeys.NonFullScreenPageMode);
			}
			set
			{
				SetName(PdfKeys.NonFullScreenPageMode, value);
			}
		}
		#endregion

		#region <Direction>;
		/// <summary>A default reading order predominately used to determine relative positioning on the screen of facing pages, the position of the initial page when opening the file and the position of pages when printing.</summary>
		public string EntryDirection
		{
			get
			{
				return GetName(PdfKeys.Direction);
			}
			set
			{
				SetName(PdfKeys.Direction, value);
			}
		}
		#endregion

		#region <ViewArea>;
		/// <summary>Name ArtBox, BleedBox, CropBox, MediaBox, TrimBox. The name of the page boundary representing the area of a page to be displayed when viewing.</summary>
		public string EntryViewArea
		{
			get
			{
				return GetName(PdfKeys.ViewArea);
			}
			set
			{
				SetName(PdfKeys.ViewArea, value);
			}
		}
		#endregion

		#region <ViewClip>;
		/// <summary>Name ArtBox, BleedBox, CropBox, MediaBox, TrimBox. The name of the page boundary to which the contents of a page are to be clipped when viewing.</summary>
		public string EntryViewClip
		{
			get
			{
				return GetName(PdfKeys.ViewClip);
			}
			set
			{
				SetName(PdfKeys.ViewClip, value);
			}
		}
		#endregion

		#region <PrintArea>;
		/// <summary>Name ArtBox, BleedBox, CropBox, MediaBox, TrimBox. The name of the page boundary representing the area of a page to be rendered when printing.</summary>
		public string EntryPrintArea
		{
			get
			{
				return GetName(PdfKeys.PrintArea);
			}
			set
			{
				SetName(PdfKeys.PrintArea, value);
			}
		}
		#endregion

		#region <PrintClip>;
		/// <summary>Name ArtBox, BleedBox, CropBox, MediaBox, TrimBox. The name of the page boundary to which the contents of a page are to be clipped when printing.</summary>
		public string EntryPrintClip
		{
			get
			{
				return GetName(PdfKeys.PrintClip);
			}
			set
			{
				SetName(PdfKeys.PrintClip, value);
			}
		}
		#endregion

		#region <PrintScaling>;
		/// <summary>A name object specifying the page scaling.</summary>
		/// <remarks>Name None, AppDefault (may not be supported).</remarks>
		public string EntryPrintScaling
		{
			get
			{
				return GetName(PdfKeys.PrintScaling);
			}
			set
			{
				SetName(PdfKeys.PrintScaling, value);
			}
		}
		#endregion

		#region <Duplex>;
		/// <summary>Name Simplex, DuplexFlipShortEdge, DuplexFlipLongEdge (may not be supported).</summary>
		/// <remarks>A name object specifying the paper handling option.</remarks>
		public string EntryDuplex
		{
			get
			{
				return GetName(PdfKeys.Duplex);
			}
			set
			{
				SetName(PdfKeys.Duplex, value);
			}
		}
		#endregion

		#region <PickTrayByPDFSize>;
		/// <summary>A flag specifying whether the PDF page size is to be used to select the input paper tray.</summary>
		public bool? EntryPickTrayByPDFSize
		{
			get
			{
				return GetBool(PdfKeys.PickTrayByPDFSize);
			}
			set
			{
				SetBool(PdfKeys.PickTrayByPDFSize, value);
			}
		}
		#endregion

		#region <PrintPageRange>;
		/// <summary>An array specifying the page numbers used to initialize the print dialog box when the file is printed (may not be supported).</summary>
		/// <remarks>The array shall contain an even number of integers to be interpreted in pairs, with each pair consisting of the first and last pages in the sub range.</remarks>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryPrintPageRange = null;
		public IList<int> EntryPrintPageRange
		{
			get
			{
				// The array wrapper is cached on first read; ClearCache must reset it if the
				// underlying dictionary changes.
				if (mEntryPrintPageRange == null) mEntryPrintPageRange = GetAtomicArrayElement<int>(PdfKeys.PrintPageRange, false, AtomicTypes.Numbers);
				return mEntryPrintPageRange;
			}
			set
			{
				// The setter stores the returned wrapper so the cache matches what was written,
				// including null when the entry is removed.
				mEntryPrintPageRange = SetAtomicArrayElement<int>(PdfKeys.PrintPageRange, AtomicTypes.Numbers, mEntryPrintPageRange, value);
			}
		}
		#endregion

		#region <NumCopies>;
		/// <summary>An integer specifying the number of copies to be printed when the print dialog is opened for this file (may not be supported). The user may change the number of copies to be printed before printing.</summary>
		public int? EntryNumCopies
		{
			get
			{
				return GetNum(PdfKeys.NumCopies);
			}
			set
			{
				SetNum(PdfKeys.NumCopies, value);
			}
		}
		#endregion

		#region <Enforce>;
		/// <summary>Name PrintScaling (may not be supported).</summary>
		/// <remarks>An array of names corresponding to entries in this dictionary whose values shall be enforced programmatically and not by using user interface controls that the user may interact with.</remarks>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryEnforce = null;
		public IList<string> EntryEnforce
		{
			get
			{
				if (mEntryEnforce == null) mEntryEnforce = GetAtomicArrayElement<string>(PdfKeys.Enforce, false, AtomicTypes.Names);
				return mEntryEnforce;
			}
			set
			{
				mEntryEnforce = SetAtomicArrayElement<string>(PdfKeys.Enforce, AtomicTypes.Names, mEntryEnforce, value);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Drops cached wrappers so the next read rebuilds them from the current dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryPrintPageRange = null;
			mEntryEnforce = null;
		}
	}
}
