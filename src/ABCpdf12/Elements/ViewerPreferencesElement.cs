using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf12.Elements
{
 /// <summary>
 /// Represents a viewer preferences element.
 /// </summary>
 public class ViewerPreferencesElement : Element
 {
    /// <summary>
    /// Creates a new viewer preferences element.
    /// </summary>
	/// <remarks>
	/// Indirect should be set to <b>true</b> if the element is to be embedded in the document, or <b>false</b> if the element is to be used to reference an existing element.
	/// </remarks>
	public ViewerPreferencesElement() {}
    /// <summary>
    /// Creates a new viewer preferences element.
    /// </summary>
	/// <remarks>
	/// This constructor is used internally when a document is initially loaded.
	/// </remarks>
	public ViewerPreferencesElement(Atom atom, IndirectObject host) : this() { if(!Assign(atom, host)) throw new ArgumentException(); }
    /// <summary>
    /// Creates a new viewer preferences element.
    /// </summary>
	/// <remarks>
	/// This constructor assigns the supplied indirect object to the element.
	/// </remarks>
	public ViewerPreferencesElement(IndirectObject obj) : this() { if(!Assign(obj)) throw new ArgumentException(); }
    /// <summary>
    /// Creates a new viewer preferences element.
    /// </summary>
	/// <remarks>
	/// Creates an element using the supplied element for its host.  Options specifies whether the new element should be direct or indirect.
	/// </remarks>
	    public ViewerPreferencesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
		// Only an explicit Indirect or Direct option changes the flag; Default keeps whatever the
		// parameterless constructor set, which for this type leaves Indirect untouched.
		if(options == CreationOptions.Indirect) Indirect = true;
		if(options == CreationOptions.Direct) Indirect = false;       
        // The new dictionary is created in the host of the relation element, so the relation must
        // already be attached to a host or this dereference fails.
        Create(relation.Host);
    }
    /// <summary>
    /// Assigns an operator atom and parent host to this element, so that it can be used.
    /// </summary>
    /// <remarks>
    /// This function is called directly after element creation.
    /// </remarks>
    public override bool Assign(Atom atom, IndirectObject host)
	{
		// Assignment fails unless the atom is a dictionary, and the loading constructors turn that
		// false result into an ArgumentException.
		return base.Assign(atom, host) && Atom is DictAtom;
	}

    /// <summary>
    /// Returns a deep copy of this viewer preferences element, cascading the clone operation to all referenced child elements.
    /// </summary>
    public override object Clone()
	{
		// The clone keeps the same direct or indirect form as this element.
		return Clone<ViewerPreferencesElement>(this, Indirect);    
	}

    /// <summary>
    /// Returns a <see cref="PDFVersion"/> value indicating the version in which the supplied entry name was introduced.
    /// </summary>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion p = base.GetEntryVersion(entry);
        // Entries known to the base element take precedence; only when the base returns zero is
        // the local table consulted.
        if(p != 0) return p;

		switch(entry)
		{	            
		case "HideToolbar": return PDFVersion.PDF10;
		case "HideMenubar": return PDFVersion.PDF10;
		case "HideWindowUI": return PDFVersion.PDF10;
		case "FitWindow": return PDFVersion.PDF10;
		case "CenterWindow": return PDFVersion.PDF10;
		case "DisplayDocTitle": return PDFVersion.PDF14;
		case "NonFullScreenPageMode": return PDFVersion.PDF10;
		case "Direction": return PDFVersion.PDF13;
		// The four page boundary entries carry a deprecation flag combined with their introducing
		// version, so callers must test bits rather than compare the value for equality.
		case "ViewArea": return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
		case "ViewClip": return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
		case "PrintArea": return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
		case "PrintClip": return PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
		case "PrintScaling": return PDFVersion.PDF16;
		case "Duplex": return PDFVersion.PDF17;
		case "PickTrayByPDFSize": return PDFVersion.PDF17;
		case "PrintPageRange": return PDFVersion.PDF17;
		case "NumCopies": return PDFVersion.PDF17;
		// Enforce is tied to an extension level rather than a plain version number, unlike every
		// other entry here.
		case "Enforce": return PDFVersion.PDF17Extension3;
		}
        // An unknown entry name falls through and returns zero, the same value the base returns
        // for names it does not know.
        return p;
	}

    /// <summary>
    /// Checks the PDF element for standards compatibility.
    /// </summary>
    /// <remarks>
 	/// <para>
    /// This function is called automatically during output or saving by an enabled standard or preflight procedure, and must not be called directly.  The supplied validation object should be persistent across an entire document, either used directly, or by the specialized subclass <see cref="Validation"/>.
	/// </para>
	/// </remarks>
    public override void Validate(Validation validation)
    {
        try
        {
            // If the validation object declines to start this element, nothing below runs, but the
            // finally block still calls Finish.
            if(!validation.Start(this)) return;
            base.Validate(validation);
			// Child arrays read their validation context from this property, so it must be set
			// before any entry is read and is cleared in the finally block.
			ValidationContext = validation;
			validation.Start("HideToolbar");
			// Reading each boolean entry is the check: the getter reports through the active
			// validation context when the stored value has the wrong type.
			Nullable<bool> _HideToolbar = EntryHideToolbar;
			validation.Start("HideMenubar");
			Nullable<bool> _HideMenubar = EntryHideMenubar;
			validation.Start("HideWindowUI");
			Nullable<bool> _HideWindowUI = EntryHideWindowUI;
			validation.Start("FitWindow");
			Nullable<bool> _FitWindow = EntryFitWindow;
			validation.Start("CenterWindow");
			Nullable<bool> _CenterWindow = EntryCenterWindow;
			validation.Start("DisplayDocTitle");
			Nullable<bool> _DisplayDocTitle = EntryDisplayDocTitle;
			validation.Start("NonFullScreenPageMode");
			switch(EntryNonFullScreenPageMode)
			{
            case "UseNone":
            case "UseOutlines":
            case "UseThumbs":
			case "UseOC":
            // A missing entry is allowed because every name entry in this dictionary is optional.
            case null: break;
			default: validation.ReportIncorrectEntryValue(EntryNonFullScreenPageMode); break;
			}
			validation.Start("Direction");
			switch(EntryDirection)
			{
            case "L2R":
			case "R2L":
            case null: break;
			default: validation.ReportIncorrectEntryValue(EntryDirection); break;
			}
			// ViewArea, ViewClip, PrintArea and PrintClip accept the same five page boundary
			// names, so a change to one list normally applies to all four.
			validation.Start("ViewArea");
			switch(EntryViewArea)
			{
			case "MediaBox":
			case "CropBox":
			case "BleedBox":
			case "TrimBox":
			case "ArtBox":
			case null: break;
			default: validation.ReportIncorrectEntryValue(EntryViewArea); break;
			}
			validation.Start("ViewClip");
			switch(EntryViewClip)
			{
			case "MediaBox":
			case "CropBox":
			case "BleedBox":
			case "TrimBox":
			case "ArtBox":
			case null: break;
			default: validation.ReportIncorrectEntryValue(EntryViewClip); break;
			}
			validation.Start("PrintArea");
			switch(EntryPrintArea)
			{
			case "MediaBox":
			case "CropBox":
			case "BleedBox":
			case "TrimBox":
			case "ArtBox":
			case null: break;
			default: validation.ReportIncorrectEntryValue(EntryPrintArea); break;
			}
			validation.Start("PrintClip");
			switch(EntryPrintClip)
			{
			case "MediaBox":
			case "CropBox":
			case "BleedBox":
			case "TrimBox":
			case "ArtBox":
			case null: break;
			default: validation.ReportIncorrectEntryValue(EntryPrintClip); break;
			}
			validation.Start("PrintScaling");
			switch(EntryPrintScaling)
			{
			case "None":
			case "AppDefault":
			case null: break;
			default: validation.ReportIncorrectEntryValue(EntryPrintScaling); break;
			}
			validation.Start("Duplex");
			switch(EntryDuplex)
			{
			case "Simplex":
			case "DuplexFlipShortEdge":
			case "DuplexFlipLongEdge":
			case null: break;
			default: validation.ReportIncorrectEntryValue(EntryDuplex); break;
			}
			validation.Start("PickTrayByPDFSize");
			Nullable<bool> _PickTrayByPDFSize = EntryPickTrayByPDFSize;
			validation.Start("PrintPageRange");
			IList<int> _PrintPageRange = EntryPrintPageRange;
			// PrintPageRange is only read for type here; pairing of first and last pages and their
			// order are not checked.
			if(_PrintPageRange != null)
			{
				int count1 = _PrintPageRange.Count;
				try
				{
					// The array element gets the context only while it is being read, and the
					// finally block clears it even if reading an item throws.
					mEntryPrintPageRange.ValidationContext = ValidationContext;
					for(int ic_PrintPageRange = 0; ic_PrintPageRange < count1; ic_PrintPageRange++)
					{
						int _PrintPageRange_ = _PrintPageRange[ic_PrintPageRange];
					}
				}
				finally
				{
					mEntryPrintPageRange.ValidationContext = null;
				}
			}
			validation.Start("NumCopies");
			Nullable<int> _NumCopies = EntryNumCopies;
			validation.Start("Enforce");
			IList<string> _Enforce = EntryEnforce;
			if(_Enforce != null)
			{
				int count1 = _Enforce.Count;
				try
				{
					// Each name in Enforce is checked against the single allowed value,
					// PrintScaling; a null item is skipped rather than reported.
					mEntryEnforce.ValidationContext = ValidationContext;
					for(int ic_Enforce = 0; ic_Enforce < count1; ic_Enforce++)
					{
						string _Enforce_ = _Enforce[ic_Enforce];
						switch(_Enforce_)
						{
						case "PrintScaling":
						case null: break;
						default: validation.ReportIncorrectEntryValue(_Enforce_); break;
						}
					}
				}
				finally
				{
					mEntryEnforce.ValidationContext = null;
				}
			}
        }
        catch(Exception e) { validation.ReportException(this, e); }
        finally { ValidationContext = null; validation.Finish(this); }
    }

	/// <summary>
	/// A boolean specifying whether to hide the viewer application's tool bars when the document is active.  Default value: false.
	/// </summary>
    public Nullable<bool> EntryHideToolbar
	{
		get { return GetBool("HideToolbar"); }
		set { SetBool("HideToolbar", value); }
	}
	
	/// <summary>
	/// A boolean specifying whether to hide the viewer application's menu bar when the document is active.  Default value: false.
	/// </summary>
    public Nullable<bool> EntryHideMenubar
	{
		get { return GetBool("HideMenubar"); }
		set { SetBool("HideMenubar", value); }
	}
	
	/// <summary>
	/// A boolean specifying whether to hide user interface elements in the document's window (such as scroll bars and navigation controls), leaving only the document's contents displayed.  Default value: false.
	/// </summary>
    public Nullable<bool> EntryHideWindowUI
	{
		get { return GetBool("HideWindowUI"); }
		set { SetBool("HideWindowUI", value); }
	}
	
	/// <summary>
	/// A boolean specifying whether to resize the document's window to fit the size of the first displayed page.  Default value: false.
	/// </summary>
    public Nullable<bool> EntryFitWindow
	{
		get { return GetBool("FitWindow"); }
		set { SetBool("FitWindow", value); }
	}
	
	/// <summary>
	/// A boolean specifying whether to position the document's window in the center of the screen.  Default value: false.
	/// </summary>
    public Nullable<bool> EntryCenterWindow
	{
		get { return GetBool("CenterWindow"); }
		set { SetBool("CenterWindow", value); }
	}
	
	/// <summary>
	/// A boolean specifying whether the window's title bar should display the document title taken from the Title entry of the document information dictionary.  If false, the title bar should instead display the name of the PDF file containing the document.  Default value: false.
	/// </summary>
    public Nullable<bool> EntryDisplayDocTitle
	{
		get { return GetBool("DisplayDocTitle"); }
		set { SetBool("DisplayDocTitle", value); }
	}
	
	/// <summary>
	/// The document's page mode, specifying how to display the document on exiting full-screen mode.  Default value: UseNone.
	/// </summary>
    public string EntryNonFullScreenPageMode
	{
		get { return GetName("NonFullScreenPageMode"); }
		set { SetName("NonFullScreenPageMode", value); }
	}
	
	/// <summary>
	/// The predominant reading order for text to be used in a bidirectional context.  Default value: L2R.
	/// </summary>
    public string EntryDirection
	{
		get { return GetName("Direction"); }
		set { SetName("Direction", value); }
	}
	
	/// <summary>
	/// The name of the page boundary representing the area of a page that should be displayed when viewing the document on the screen.  Default value: CropBox.
	/// </summary>
    public string EntryViewArea
	{
		get { return GetName("ViewArea"); }
		set { SetName("ViewArea", value); }
	}
	
	/// <summary>
	/// The name of the page boundary to which the contents of a page should be clipped when viewing the document on the screen.  Default value: CropBox.
	/// </summary>
    public string EntryViewClip
	{
		get { return GetName("ViewClip"); }
		set { SetName("ViewClip", value); }
	}
	
	/// <summary>
	/// The name of the page boundary representing the area of a page that should be rendered when printing the document.  Default value: CropBox.
	/// </summary>
    public string EntryPrintArea
	{
		get { return GetName("PrintArea"); }
		set { SetName("PrintArea", value); }
	}
	
	/// <summary>
	/// The name of the page boundary to which the contents of a page should be clipped when printing the document.  Default value: CropBox.
	/// </summary>
    public string EntryPrintClip
	{
		get { return GetName("PrintClip"); }
		set { SetName("PrintClip", value); }
	}
	
	/// <summary>
	/// The page scaling option that should be selected by default when the print dialog is displayed for this file.  Default value: AppDefault.
	/// </summary>
    public string EntryPrintScaling
	{
		get { return GetName("PrintScaling"); }
		set { SetName("PrintScaling", value); }
	}
	
	/// <summary>
	/// The paper handling option that should be selected by default when printing this file from the print dialog.  No default value.
	/// </summary>
    public string EntryDuplex
	{
		get { return GetName("Duplex"); }
		set { SetName("Duplex", value); }
	}
	
	/// <summary>
	/// A boolean indicating whether the PDF page size should be used to select the input paper tray.
	/// </summary>
    public Nullable<bool> EntryPickTrayByPDFSize
	{
		get { return GetBool("PickTrayByPDFSize"); }
		set { SetBool("PickTrayByPDFSize", value); }
	}
	
	/// <summary>
	/// An array of integer pairs specifying the page ranges used to initialize the print dialog when the file is printed.  Each pair gives the first and last page of a range.  No default value.
	/// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> mEntryPrintPageRange;
    public IList<int> EntryPrintPageRange
	{
	    get 
	    {
			// The array wrapper is cached on first read, so ClearCache must reset it after the
			// dictionary changes elsewhere.
			if(mEntryPrintPageRange == null) mEntryPrintPageRange = GetAtomicArrayElement<int>("PrintPageRange", false, AtomicTypes.Numbers);
            return mEntryPrintPageRange;
	    }
	    set 
	    {
			// The setter replaces the cached wrapper with the one it returns, keeping the cache
			// and the stored entry in step.
			mEntryPrintPageRange = SetAtomicArrayElement<int>("PrintPageRange", AtomicTypes.Numbers, mEntryPrintPageRange, value);
		}
	}
	
	/// <summary>
	/// The number of copies to be printed when the print dialog is opened for this file.  No default value.
	/// </summary>
    public Nullable<int> EntryNumCopies
	{
		get { return GetNum("NumCopies"); }
		set { SetNum("NumCopies", value); }
	}
	
	/// <summary>
	/// An array of names of viewer preferences entries that should be enforced.  The only allowed value is PrintScaling.
	/// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> mEntryEnforce;
    public IList<string> EntryEnforce
	{
	    get 
	    {
			if(mEntryEnforce == null) mEntryEnforce = GetAtomicArrayElement<string>("Enforce", false, AtomicTypes.Names);
            return mEntryEnforce;
	    }
	    set 
	    {
			mEntryEnforce = SetAtomicArrayElement<string>("Enforce", AtomicTypes.Names, mEntryEnforce, value);
		}
	}
	
	/// <summary>
	/// Resets the internal element cache.  This should be called if the underlying document is modified externally.
	/// </summary>
	public override void ClearCache()
	{
        // Only the array entries hold cached wrappers; the simple entries are read from the
        // dictionary every time.
        base.ClearCache();              
		mEntryPrintPageRange = null;
		mEntryEnforce = null;
	}

 }
}
