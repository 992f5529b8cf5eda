using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf12.Elements
{
 /// <summary>
 /// Represents a watermark annotation element.
 /// </summary>
 public class WatermarkAnnotationElement : AnnotationElement
 {
    /// <summary>
    /// Creates a new watermark annotation element.
    /// </summary>
	/// <remarks>
	/// Indirect should be set to <b>true</b> if the element is to be embedded in the document, or <b>false</b> if the element is to be used to reference an existing element.
	/// </remarks>
	public WatermarkAnnotationElement() { Indirect = true; }
    /// <summary>
    /// Creates a new watermark annotation element.
    /// </summary>
	/// <remarks>
	/// This constructor is used internally when a document is initially loaded.
	/// </remarks>
	public WatermarkAnnotationElement(Atom atom, IndirectObject host) : this() { if(!Assign(atom, host)) throw new ArgumentException(); }
    /// <summary>
    /// Creates a new watermark annotation element.
    /// </summary>
	/// <remarks>
	/// This constructor assigns the supplied indirect object to the element.
	/// </remarks>
	public WatermarkAnnotationElement(IndirectObject obj) : this() { if(!Assign(obj)) throw new ArgumentException(); }
    /// <summary>
    /// Creates a new watermark annotation element.
    /// </summary>
	/// <remarks>
	/// Creates an element using the supplied element for its host.  Options specifies whether the new element should be direct or indirect.
	/// </remarks>
	    public WatermarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
		// Only an explicit Direct option overrides the indirect default set by the parameterless
		// constructor.
		if(options == CreationOptions.Indirect) Indirect = true;
		if(options == CreationOptions.Direct) Indirect = false;       
        Create(relation.Host);
    }

    /// <summary>
    /// Returns a deep copy of this watermark annotation element, cascading the clone operation to all referenced child elements.
    /// </summary>
    public override object Clone()
	{
		return Clone<WatermarkAnnotationElement>(this, Indirect);    
	}

	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		// Subtype is added to whatever the base annotation already requires.
		entries.AddRange(new string[] {"Subtype",});
	}

    /// <summary>
    /// Returns a <see cref="PDFVersion"/> value indicating the version in which the supplied entry name was introduced.
    /// </summary>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion p = base.GetEntryVersion(entry);
        // Entries defined by the base annotation are resolved there first; only Subtype and
        // FixedPrint are local.
        if(p != 0) return p;

		switch(entry)
		{	            
		case "Subtype": return PDFVersion.PDF10;
		case "FixedPrint": return PDFVersion.PDF10;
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
			validation.Start("Subtype");
			string _Subtype = EntrySubtype;
			// A missing Subtype is reported here, and the null case in the switch below then
			// avoids a second, incorrect value report.
			if(_Subtype == null) validation.ReportMissingRequiredEntry();
			switch(_Subtype)
			{
            case "Watermark":
            case null: break;
			default: validation.ReportIncorrectEntryValue(_Subtype); break;
			}
			validation.Start("FixedPrint");
			FixedPrintElement _FixedPrint = EntryFixedPrint;
			if(_FixedPrint != null)  _FixedPrint.Validate(validation);
        }
        catch(Exception e) { validation.ReportException(this, e); }
        finally { ValidationContext = null; validation.Finish(this); }
    }

	/// <summary>
	/// A fixed print dictionary to which the annotation is linked.
	/// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected FixedPrintElement mEntryFixedPrint;
    public FixedPrintElement EntryFixedPrint
	{
	    get 
	    {
			// The fixed print wrapper is cached on first read and reset by ClearCache.
			if(mEntryFixedPrint == null) mEntryFixedPrint = GetElement<FixedPrintElement>("FixedPrint", false);
            return mEntryFixedPrint;
	    }
	    set 
	    {
			mEntryFixedPrint = SetElement<FixedPrintElement>("FixedPrint", false, null, value);
		}
	}
	
	/// <summary>
	/// Resets the internal element cache.  This should be called if the underlying document is modified externally.
	/// </summary>
	public override void ClearCache()
	{
        base.ClearCache();              
		mEntryFixedPrint = null;
	}

 }
}
