using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf12.Elements
{
 /// <summary>
 /// Represents a viewport element.
 /// </summary>
 public class ViewportElement : Element
 {
    /// <summary>
    /// Creates a new viewport element.
    /// </summary>
	/// <remarks>
	/// Indirect should be set to <b>true</b> if the element is to be embedded in the document, or <b>false</b> if the element is to be used to reference an existing element.
	/// </remarks>
	public ViewportElement() {}
    /// <summary>
    /// Creates a new viewport element.
    /// </summary>
	/// <remarks>
	/// This constructor is used internally when a document is initially loaded.
	/// </remarks>
	public ViewportElement(Atom atom, IndirectObject host) : this() { if(!Assign(atom, host)) throw new ArgumentException(); }
    /// <summary>
    /// Creates a new viewport element.
    /// </summary>
	/// <remarks>
	/// This constructor assigns the supplied indirect object to the element.
	/// </remarks>
	public ViewportElement(IndirectObject obj) : this() { if(!Assign(obj)) throw new ArgumentException(); }
    /// <summary>
    /// Creates a new viewport element.
    /// </summary>
	/// <remarks>
	/// Creates an element using the supplied element for its host.  Options specifies whether the new element should be direct or indirect.
	/// </remarks>
	    public ViewportElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
		// Only Indirect or Direct changes the flag; Default leaves the value set by the
		// parameterless constructor.
		if(options == CreationOptions.Indirect) Indirect = true;
		if(options == CreationOptions.Direct) Indirect = false;       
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
		// A viewport must be a dictionary; anything else fails assignment and makes the loading
		// constructors throw.
		return base.Assign(atom, host) && Atom is DictAtom;
	}

    /// <summary>
    /// Returns a deep copy of this viewport element, cascading the clone operation to all referenced child elements.
    /// </summary>
    public override object Clone()
	{
		return Clone<ViewportElement>(this, Indirect);    
	}

	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		// BBox is the only entry this type adds to the required list, on top of those the base
		// element requires.
		entries.AddRange(new string[] {"BBox",});
	}

    /// <summary>
    /// Returns a <see cref="PDFVersion"/> value indicating the version in which the supplied entry name was introduced.
    /// </summary>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion p = base.GetEntryVersion(entry);
        // Base element entries win; the local table applies only when the base returns zero.
        if(p != 0) return p;

		switch(entry)
		{	            
		case "Type": return PDFVersion.PDF10;
		case "BBox": return PDFVersion.PDF10;
		case "Name": return PDFVersion.PDF10;
		case "Measure": return PDFVersion.PDF10;
		// PtData is the one entry tied to an extension level rather than a plain version.
		case "PtData": return PDFVersion.PDF17Extension3;
		}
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
            if(!validation.Start(this)) return;
            base.Validate(validation);
			ValidationContext = validation;
			validation.Start("Type");
			string _Type = EntryType;
			switch(_Type)
			{
            case "Viewport":
            // Type may be absent, but when present it must be Viewport.
            case null: break;
			default: validation.ReportIncorrectEntryValue(_Type); break;
			}
			validation.Start("BBox");
			RectangleElement _BBox = EntryBBox;
			// A missing BBox is reported, and validation then carries on with the remaining
			// entries instead of stopping.
			if(_BBox == null) validation.ReportMissingRequiredEntry();
			if(_BBox != null)  _BBox.Validate(validation);
			validation.Start("Name");
			string _Name = EntryName;
			validation.Start("Measure");
			MeasureElement _Measure = EntryMeasure;
			if(_Measure != null)  _Measure.Validate(validation);
			validation.Start("PtData");
			PointDataElement _PtData = EntryPtData;
			if(_PtData != null)  _PtData.Validate(validation);
        }
        catch(Exception e) { validation.ReportException(this, e); }
        finally { ValidationContext = null; validation.Finish(this); }
    }

	/// <summary>
	/// The type of PDF object that this dictionary describes; must be <i>Viewport</i>.
	/// </summary>
    public string EntryType
	{
		get { return GetName("Type"); }
		set { SetName("Type", value); }
	}
	
	/// <summary>
	/// A rectangle in default user space units defining a rectangular region of a page.
	/// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryBBox;
    public RectangleElement EntryBBox
	{
	    get 
	    {
			// The rectangle, measure and point data wrappers are cached on first read and reset by
			// ClearCache.
			if(mEntryBBox == null) mEntryBBox = GetElement<RectangleElement>("BBox", false);
            return mEntryBBox;
	    }
	    set 
	    {
			mEntryBBox = SetElement<RectangleElement>("BBox", false, null, value);
		}
	}
	
	/// <summary>
	/// A default name for the viewport, used for reference.
	/// </summary>
    public string EntryName
	{
		get { return GetString("Name"); }
		set { SetString("Name", value); }
	}
	
	/// <summary>
	/// A measure dictionary that specifies the scale and units that apply to the measurements for the viewport.
	/// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected MeasureElement mEntryMeasure;
    public MeasureElement EntryMeasure
	{
	    get 
	    {
			// Measure goes through a factory so the dictionary is wrapped according to its
			// contents rather than a single fixed type.
			if(mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory);
            return mEntryMeasure;
	    }
	    set 
	    {
			mEntryMeasure = SetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory, value);
		}
	}
	
	/// <summary>
	/// A point data dictionary containing extended geospatial point data associated with the viewport.
	/// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected PointDataElement mEntryPtData;
    public PointDataElement EntryPtData
	{
	    get 
	    {
			if(mEntryPtData == null) mEntryPtData = GetElement<PointDataElement>("PtData", false);
            return mEntryPtData;
	    }
	    set 
	    {
			mEntryPtData = SetElement<PointDataElement>("PtData", false, null, value);
		}
	}
	
	/// <summary>
	/// Resets the internal element cache.  This should be called if the underlying document is modified externally.
	/// </summary>
	public override void ClearCache()
	{
        base.ClearCache();              
		mEntryBBox = null;
		mEntryMeasure = null;
		mEntryPtData = null;
	}

 }
}
