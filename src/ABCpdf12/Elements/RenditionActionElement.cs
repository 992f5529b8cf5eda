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
/// Implements <b>RenditionActionElement</b> as defined in ISO 32000-2.
/// </summary>
public class RenditionActionElement : ActionElement
{           
    // protected fields
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RenditionElement mEntryR;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ScreenAnnotationElement mEntryAN;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryJS;

    /// <summary>
    /// Initializes a new instance of the RenditionActionElement class.
    /// </summary>
    public RenditionActionElement() { }

    /// <summary>
    /// Initializes a new instance of the RenditionActionElement class from another element.
    /// </summary>
    /// <param name="atom">Element Atom</param>
    /// <param name="host">Host object</param>
    public RenditionActionElement(Atom atom, IndirectObject host)
    : this()
    {
        // Assign rejects atoms this element cannot wrap; the constructor turns that into an
        // exception so no half-initialised element escapes.
        if (!Assign(atom, host))
            throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.FullName, "badelementconstructor");
    }

    /// <summary>
    /// Initializes a new instance of the RenditionActionElement class from a dictionary.
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public RenditionActionElement(IndirectObject obj)
    : this()
    {
        if (!Assign(obj))	
            throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.FullName, "badelementconstructor");
    }

    /// <summary>
    /// Initializes a new instance of the RenditionActionElement class and links it to the specified host document.
    /// </summary>
    /// <param name="relation">Element relation</param>
    /// <param name="options">Creation options</param>
    public RenditionActionElement(Element relation, CreationOptions options = CreationOptions.Default)
    : this()
    {
        // Default leaves Indirect as the base class set it; only the explicit Indirect and Direct
        // options override it.
        if (options == CreationOptions.Indirect) Indirect = true;
        if (options == CreationOptions.Direct) Indirect = false;
        // Create uses the host of the related element, so the new dictionary belongs to the same
        // document as the relation.
        Create(relation.Host);
    }

    /// <summary>
    /// Creates a copy of this element.
    /// </summary>
    /// <returns>The copy</returns>
	public override object Clone()
	{
		// The copy keeps this element's direct or indirect form.
		return Element.Clone<RenditionActionElement>(this, Indirect);
	}
    
    /// <summary>
    /// Adds the names of required entries.
    /// </summary>
    /// <param name="entries">Entry list</param>
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		// These names are added to whatever the base class listed; duplicates are not removed
		// here.
		entries.AddRange(new string[] { "S" } );
	}

    /// <summary>
    /// Gets the earliest PDF specification containing the named entry.
    /// </summary>
    /// <param name="entry">Entry name</param>
    /// <returns>PDF Specification</returns>
	public override PDFVersion GetEntryVersion(string entry)
	{
		// A version the base class knows for a shared entry wins over the table below.
		PDFVersion result = base.GetEntryVersion(entry);
		if (result != PDFVersion.Any) return result;
		switch(entry)
		{
			case "S": return PDFVersion.PDF10;
			case "R": return PDFVersion.PDF10;
			case "AN": return PDFVersion.PDF10;
			case "OP": return PDFVersion.PDF10;
			case "JS": return PDFVersion.PDF10;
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
			// Start returns false when this element should not be checked again, and the finally
			// block still calls Finish.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// ValidationContext is set here so the checks below can report through it; finally
			// clears it even after an exception.
			ValidationContext = validation;
			// /S
			validation.Start("S");
	        {
				string val = EntryS;
				if (val == null) validation.ReportMissingRequiredEntry();
				// A missing S is reported once as missing, not also as incorrect, because the
				// second check skips null.
				if (val != "Rendition" && val != null) validation.ReportIncorrectEntryValue(val);
            }

			// /R
			validation.Start("R");
	        {
				var elm = EntryR;
				if (elm != null) elm.Validate(validation);

            }

			// /AN
			validation.Start("AN");
	        {
				var elm = EntryAN;
				if (elm != null)
				{
			        // AN must be an indirect reference; a direct dictionary is reported but still
			        // validated.
			        if (elm.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					elm.Validate(validation);
				}

            }

			// /OP
			validation.Start("OP");
	        {
				var val = EntryOP;
				// OP is valid only from 0 to 4; null means the entry is absent and is not
				// reported.
				if (val < 0 && val != null) validation.ReportIncorrectEntryValue(val.ToString());
				if (val > 4 && val != null) validation.ReportIncorrectEntryValue(val.ToString());

            }

			// /JS
			validation.Start("JS");
	        {
				var elm = EntryJS;
				// A string JS has no checks of its own beyond the generic Validate call below.
				if (elm?.Atom is StringAtom)
				{
					var val = ((StringAtom)elm.Atom).Text;
				}
				if (elm != null) elm.Validate(validation);

            }

			
		}
        catch(Exception ex)
        {
			// Any exception from a child check becomes a validation report instead of leaving
			// Validate.
			validation.ReportException(this, ex);
        }
        finally
        {
			ValidationContext = null;
			validation.Finish(this);
        }
    }

    /// <summary>
    /// Gets or sets rendition dictionary.
    /// </summary>
	public RenditionElement EntryR
	{
		get 
        { 
            // The wrapper is cached after the first read; ClearCache must be called if the
            // dictionary changes underneath it.
            if (mEntryR == null) mEntryR = GetElement<RenditionElement>("R", false, ElementFactories.AutodetectFactory); 
            return mEntryR; 
        }
		set { mEntryR = SetElement<RenditionElement>("R", false, ElementFactories.AutodetectFactory, value); }
	}

    /// <summary>
    /// Gets or sets screen annotation.
    /// </summary>
	public ScreenAnnotationElement EntryAN
	{
		get 
        { 
            // AN is read and written as an indirect object, matching the check in Validate.
            if (mEntryAN == null) mEntryAN = GetElement<ScreenAnnotationElement>("AN", true, null); 
            return mEntryAN; 
        }
		set { mEntryAN = SetElement<ScreenAnnotationElement>("AN", true, null, value); }
	}

    /// <summary>
    /// Gets or sets operator.
    /// </summary>
	public int? EntryOP
	{
		get { return GetNum("OP"); }
		set { SetNum("OP", value); }
	}

    /// <summary>
    /// Gets or sets JavaScript.
    /// </summary>
	public Element EntryJS
	{
		get 
        { 
            if(mEntryJS == null)
            {
                // use atom() as GetElement(DictAtom, ...) resolves references automatically
                Atom atm = DictAtom["JS"];
                // The raw atom is kept for a string so the element still refers to the original
                // entry, reference or not; resolving is only used to choose the type.
                Atom a = Host.Resolve(atm);
                if(a != null)
                {                    
                    // JS may be a text string or a stream; anything that resolves to neither is
                    // read as a stream element.
                    if(a is StringAtom)
                        mEntryJS = new Element(atm, Host);
                    else
                        mEntryJS = GetElement<StreamElement>("JS", true, null);
                }            
            }
            return mEntryJS; 
        }
		set 
        { 
            // Strings are stored direct, streams are stored indirect, and other elements are
            // stored indirect through autodetection.
            if(value?.Atom is StringAtom) 
                mEntryJS = SetElement("JS", false, ElementFactories.AutodetectFactory, value);
            else if(value is StreamElement) 
                mEntryJS = SetElement<StreamElement>("JS", true, null, (StreamElement)value);
            else if(value != null) 
                mEntryJS = SetElement("JS", true, ElementFactories.AutodetectFactory, value);
            else
                mEntryJS = SetElement<Element>("JS", false, null, (Element)null);
        }
	}

    /// <summary>
    /// Clear cached objects.
    /// </summary>
	public override void ClearCache()
	{
		base.ClearCache();
		// Each cached wrapper is dropped so the next read rebuilds it from the dictionary.
		mEntryR = null;
		mEntryAN = null;
		mEntryJS = null;
	}
}

}
