using System;
using System.Diagnostics;
using System.Reflection;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;


namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
/// Implements <b>RenditionMhBeElement</b> as defined in ISO 32000-2.
/// </summary>
public class RenditionMhBeElement : Element
{           
    // protected fields
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaCriteriaElement mEntryC;

    /// <summary>
    /// Initializes a new instance of the RenditionMhBeElement class.
    /// </summary>
    public RenditionMhBeElement() { }

    /// <summary>
    /// Initializes a new instance of the RenditionMhBeElement class from another element.
    /// </summary>
    /// <param name="atom">Element Atom</param>
    /// <param name="host">Host object</param>
    public RenditionMhBeElement(Atom atom, IndirectObject host)
    : this()
    {
        // An atom that does not wrap a dictionary makes construction throw instead of producing an
        // unusable element.
        if (!Assign(atom, host))
            throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.FullName, "badelementconstructor");
    }

    /// <summary>
    /// Initializes a new instance of the RenditionMhBeElement class from a dictionary.
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public RenditionMhBeElement(IndirectObject obj)
    : this()
    {
        // Assign from an indirect object must succeed or the constructor throws.
        if (!Assign(obj))	
            throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.FullName, "badelementconstructor");
    }

    /// <summary>
    /// Initializes a new instance of the RenditionMhBeElement class and links it to the specified host document.
    /// </summary>
    /// <param name="relation">Element relation</param>
    /// <param name="options">Creation options</param>
    public RenditionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default)
    : this()
    {
        // Default keeps the base class's form; only the explicit Indirect and Direct options
        // override it.
        if (options == CreationOptions.Indirect) Indirect = true;
        if (options == CreationOptions.Direct) Indirect = false;
        Create(relation.Host);
    }
    
	public override bool Assign(Atom atom, IndirectObject host)
	{
        // Only dictionaries are accepted, so later entry lookups can assume a DictAtom.
        return base.Assign(atom, host) && Atom is DictAtom;
	}

    /// <summary>
    /// Creates a copy of this element.
    /// </summary>
    /// <returns>The copy</returns>
	public override object Clone()
	{
		// The copy keeps this element's direct or indirect form.
		return Element.Clone<RenditionMhBeElement>(this, Indirect);
	}
    
    /// <summary>
    /// Gets the earliest PDF specification containing the named entry.
    /// </summary>
    /// <param name="entry">Entry name</param>
    /// <returns>PDF Specification</returns>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion result = base.GetEntryVersion(entry);
		// A version the base class defines for an entry wins over the local table.
		if (result != PDFVersion.Any) return result;
		switch(entry)
		{
			case "C": return PDFVersion.PDF10;
		}
		return result;
	}

    /// <summary>
    /// Confirm whether the element conforms to PDF specification.
    /// </summary>
    /// <param name="validation">Validation context</param>
    public override void Validate(Validation validation)
    {
        try
        {
			// A false return from Start skips the checks, but the finally block still calls
			// Finish.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			// /C
			validation.Start("C");
	        {
				var elm = EntryC;
				// C is optional; when present its own rules are checked in the same validation
				// pass.
				if (elm != null) elm.Validate(validation);

            }

			
		}
        catch(Exception ex)
        {
			validation.ReportException(this, ex);
        }
        finally
        {
			ValidationContext = null;
			validation.Finish(this);
        }
    }

    /// <summary>
    /// Gets or sets media criteria dictionary.
    /// </summary>
	public MediaCriteriaElement EntryC
	{
		get 
        { 
            // The criteria wrapper is created on first read and reused until ClearCache is called.
            if (mEntryC == null) mEntryC = GetElement<MediaCriteriaElement>("C", false, null); 
            return mEntryC; 
        }
		set { mEntryC = SetElement<MediaCriteriaElement>("C", false, null, value); }
	}

    /// <summary>
    /// Clear cached objects.
    /// </summary>
	public override void ClearCache()
	{
		base.ClearCache();
		// Dropping the cached wrapper makes the next read reflect the current dictionary.
		mEntryC = null;
	}
}

}
