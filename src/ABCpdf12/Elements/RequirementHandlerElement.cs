using System;
using System.Collections.Generic;
using System.Reflection;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;


namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
/// Implements <b>RequirementHandlerElement</b> as defined in ISO 32000-2.
/// </summary>
public class RequirementHandlerElement : Element
{           

    /// <summary>
    /// Initializes a new instance of the RequirementHandlerElement class.
    /// </summary>
    public RequirementHandlerElement() { }

    /// <summary>
    /// Initializes a new instance of the RequirementHandlerElement class from another element.
    /// </summary>
    /// <param name="atom">Element Atom</param>
    /// <param name="host">Host object</param>
    public RequirementHandlerElement(Atom atom, IndirectObject host)
    : this()
    {
        // An atom that does not wrap a dictionary makes construction throw instead of producing an
        // unusable element.
        if (!Assign(atom, host))
            throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.FullName, "badelementconstructor");
    }

    /// <summary>
    /// Initializes a new instance of the RequirementHandlerElement class from a dictionary.
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public RequirementHandlerElement(IndirectObject obj)
    : this()
    {
        if (!Assign(obj))	
            throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.FullName, "badelementconstructor");
    }

    /// <summary>
    /// Initializes a new instance of the RequirementHandlerElement class and links it to the specified host document.
    /// </summary>
    /// <param name="relation">Element relation</param>
    /// <param name="options">Creation options</param>
    public RequirementHandlerElement(Element relation, CreationOptions options = CreationOptions.Default)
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
        // Only dictionaries are accepted as requirement handlers.
        return base.Assign(atom, host) && Atom is DictAtom;
	}

    /// <summary>
    /// Creates a copy of this element.
    /// </summary>
    /// <returns>The copy</returns>
	public override object Clone()
	{
		// The copy keeps this element's direct or indirect form.
		return Element.Clone<RequirementHandlerElement>(this, Indirect);
	}
    
    /// <summary>
    /// Adds the names of required entries.
    /// </summary>
    /// <param name="entries">Entry list</param>
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		// S is the only entry this handler adds to the required list.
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
		// A version the base class defines for an entry wins over the local table.
		if (result != PDFVersion.Any) return result;
		switch(entry)
		{
			case "Type": return PDFVersion.PDF10;
			case "S": return PDFVersion.PDF10;
			case "Script": return PDFVersion.PDF10;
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
				// Type is optional, so only a present value other than ReqHandler is reported.
				if (val != "ReqHandler" && val != null) validation.ReportIncorrectEntryValue(val);
            }

			// /S
			validation.Start("S");
	        {
				string val = EntryS;
				if (val == null) validation.ReportMissingRequiredEntry();
				// Only the JS and URI subtypes are accepted; a missing S gives one missing-entry
				// report, not two.
				if (val != "JS" && val != "URI" && val != null) validation.ReportIncorrectEntryValue(val);
            }

			// /Script
			validation.Start("Script");
	        {
				// Script is read so a malformed string surfaces through the exception handler; its
				// text is not checked.
				var val = EntryScript;

            }

			
		}
        catch(Exception ex)
        {
			validation.ReportException(this, ex);
        }
        finally
        {
			// The context is cleared and Finish is called on every path.
			ValidationContext = null;
			validation.Finish(this);
        }
    }

    /// <summary>
    /// Gets or sets requirement handler type.
    /// </summary>
	public string EntryType
	{
		get { return GetName("Type"); }
		set { SetName("Type", value); }
	}

    /// <summary>
    /// Gets or sets requirement handler subtype.
    /// </summary>
	public string EntryS
	{
		get { return GetName("S"); }
		set { SetName("S", value); }
	}

    /// <summary>
    /// Gets or sets script.
    /// </summary>
	public string EntryScript
	{
		get { return GetString("Script"); }
		set { SetString("Script", value); }
	}

    /// <summary>
    /// Clear cached objects.
    /// </summary>
	public override void ClearCache()
	{
		// This class caches no wrappers, so only the base cache is cleared.
		base.ClearCache();
	}
}

}
