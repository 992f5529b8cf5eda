using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;


namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
/// Implements <b>RenditionElement</b> as defined in ISO 32000-2.
/// </summary>
public class RenditionElement : Element
{           
    // protected fields
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryMH;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryBE;

    /// <summary>
    /// Initializes a new instance of the RenditionElement class.
    /// </summary>
    public RenditionElement() { }

    /// <summary>
    /// Initializes a new instance of the RenditionElement class from another element.
    /// </summary>
    /// <param name="atom">Element Atom</param>
    /// <param name="host">Host object</param>
    public RenditionElement(Atom atom, IndirectObject host)
    : this()
    {
        // Construction fails with an exception when the atom is not a dictionary.
        if (!Assign(atom, host))
            throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.FullName, "badelementconstructor");
    }

    /// <summary>
    /// Initializes a new instance of the RenditionElement class from a dictionary.
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public RenditionElement(IndirectObject obj)
    : this()
    {
        if (!Assign(obj))	
            throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.FullName, "badelementconstructor");
    }

    /// <summary>
    /// Initializes a new instance of the RenditionElement class and links it to the specified host document.
    /// </summary>
    /// <param name="relation">Element relation</param>
    /// <param name="options">Creation options</param>
    public RenditionElement(Element relation, CreationOptions options = CreationOptions.Default)
    : this()
    {
        // Only explicit Indirect or Direct change the stored form; Default keeps the base setting.
        if (options == CreationOptions.Indirect) Indirect = true;
        if (options == CreationOptions.Direct) Indirect = false;
        Create(relation.Host);
    }
    
	public override bool Assign(Atom atom, IndirectObject host)
	{
        // Only dictionaries are accepted, so the typed getters below can assume a DictAtom.
        return base.Assign(atom, host) && Atom is DictAtom;
	}

    /// <summary>
    /// Creates a copy of this element.
    /// </summary>
    /// <returns>The copy</returns>
	public override object Clone()
	{
		// The copy keeps this element's direct or indirect form.
		return Element.Clone<RenditionElement>(this, Indirect);
	}
    
    /// <summary>
    /// Adds the names of required entries.
    /// </summary>
    /// <param name="entries">Entry list</param>
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		// S is the only entry this dictionary adds to the required list.
		entries.AddRange(new string[] { "S" } );
	}

    /// <summary>
    /// Gets the earliest PDF specification containing the named entry.
    /// </summary>
    /// <param name="entry">Entry name</param>
    /// <returns>PDF Specification</returns>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion result = base.GetEntryVersion(entry);
		// The base class's version for a shared entry takes precedence over this table.
		if (result != PDFVersion.Any) return result;
		switch(entry)
		{
			case "Type": return PDFVersion.PDF10;
			case "S": return PDFVersion.PDF10;
			case "N": return PDFVersion.PDF10;
			case "MH": return PDFVersion.PDF10;
			case "BE": return PDFVersion.PDF10;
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
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			// /Type
			validation.Start("Type");
	        {
				string val = EntryType;
				// Type is optional, so only a present value other than Rendition is reported.
				if (val != "Rendition" && val != null) validation.ReportIncorrectEntryValue(val);
            }

			// /S
			validation.Start("S");
	        {
				string val = EntryS;
				// A missing S gives one missing-entry report; the next check skips null.
				if (val == null) validation.ReportMissingRequiredEntry();
				// Only the subtypes MR and SR are accepted here.
				if (val != "MR" && val != "SR" && val != null) validation.ReportIncorrectEntryValue(val);
            }

			// /N
			validation.Start("N");
	        {
				// N is read so a malformed entry surfaces through the exception handler; its value
				// is not checked.
				var val = EntryN;

            }

			// /MH
			validation.Start("MH");
	        {
				var elm = EntryMH;
				if (elm != null) elm.Validate(validation);

            }

			// /BE
			validation.Start("BE");
	        {
				var elm = EntryBE;
				if (elm != null) elm.Validate(validation);

            }

			
		}
        catch(Exception ex)
        {
			validation.ReportException(this, ex);
        }
        finally
        {
			// The context is cleared and Finish is called on every path, including an early
			// exception.
			ValidationContext = null;
			validation.Finish(this);
        }
    }

    /// <summary>
    /// Gets or sets rendition type.
    /// </summary>
	public string EntryType
	{
		get { return GetName("Type"); }
		set { SetName("Type", value); }
	}

    /// <summary>
    /// Gets or sets rendition subtype.
    /// </summary>
	public string EntryS
	{
		get { return GetName("S"); }
		set { SetName("S", value); }
	}

    /// <summary>
    /// Gets or sets rendition name.
    /// </summary>
	public string EntryN
	{
		get { return GetString("N"); }
		set { SetString("N", value); }
	}

    /// <summary>
    /// Gets or sets media criteria dictionary.
    /// </summary>
	public Element EntryMH
	{
		get 
        { 
            // MH and BE are read as RenditionMhBeElement, so their media criteria are
            // validated.
            if (mEntryMH == null) mEntryMH = GetElement<RenditionMhBeElement>("MH", false, null); 
            return mEntryMH; 
        }
		set { mEntryMH = SetElement<Element>("MH", false, null, value); }
	}

    /// <summary>
    /// Gets or sets viewing preferences dictionary.
    /// </summary>
	public Element EntryBE
	{
		get 
        { 
            if (mEntryBE == null) mEntryBE = GetElement<RenditionMhBeElement>("BE", false, null); 
            return mEntryBE; 
        }
		set { mEntryBE = SetElement<Element>("BE", false, null, value); }
	}

    /// <summary>
    /// Clear cached objects.
    /// </summary>
	public override void ClearCache()
	{
		base.ClearCache();
		// Cached MH and BE wrappers are dropped so the next read rebuilds them from the
		// dictionary.
		mEntryMH = null;
		mEntryBE = null;
	}
}

}
