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
/// Implements <b>RequirementElement</b> as defined in ISO 32000-2.
/// </summary>
public class RequirementElement : Element
{           
    // protected fields
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<RequirementHandlerElement> mEntryRH;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryV;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected EncryptionElement mEntryEncrypt;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected SignatureElement mEntryDigSig;

    /// <summary>
    /// Initializes a new instance of the RequirementElement class.
    /// </summary>
    public RequirementElement() { }

    /// <summary>
    /// Initializes a new instance of the RequirementElement class from another element.
    /// </summary>
    /// <param name="atom">Element Atom</param>
    /// <param name="host">Host object</param>
    public RequirementElement(Atom atom, IndirectObject host)
    : this()
    {
        // Construction fails with an exception when the atom is not a dictionary.
        if (!Assign(atom, host))
            throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.FullName, "badelementconstructor");
    }

    /// <summary>
    /// Initializes a new instance of the RequirementElement class from a dictionary.
    /// </summary>
    /// <param name="obj">Indirect object</param>
    public RequirementElement(IndirectObject obj)
    : this()
    {
        if (!Assign(obj))	
            throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType.FullName, "badelementconstructor");
    }

    /// <summary>
    /// Initializes a new instance of the RequirementElement class and links it to the specified host document.
    /// </summary>
    /// <param name="relation">Element relation</param>
    /// <param name="options">Creation options</param>
    public RequirementElement(Element relation, CreationOptions options = CreationOptions.Default)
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
		return Element.Clone<RequirementElement>(this, Indirect);
	}
    
    /// <summary>
    /// Adds the names of required entries.
    /// </summary>
    /// <param name="entries">Entry list</param>
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		// S is added to whatever the base class already lists.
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
			case "RH": return PDFVersion.PDF10;
			// V, Penalty and DigSig need PDF 2.0; the other entries are accepted from PDF 1.0.
			case "V": return PDFVersion.PDF20;
			case "Penalty": return PDFVersion.PDF20;
			case "Encrypt": return PDFVersion.PDF10;
			case "DigSig": return PDFVersion.PDF20;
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
				if (val != "Requirement" && val != null) validation.ReportIncorrectEntryValue(val);
            }

			// /S
			validation.Start("S");
	        {
				string val = EntryS;
				if (val == null) validation.ReportMissingRequiredEntry();
				// EncryptMetadata is the only accepted subtype; a missing S is reported only as
				// missing.
				if (val != "EncryptMetadata" && val != null) validation.ReportIncorrectEntryValue(val);
            }

			// /RH
			validation.Start("RH");
	        {
				var arr = EntryRH;
				if (arr != null)
				{
					int n = arr.Count;
					try
					{
						// The array shares this element's context while its items are checked, and
						// finally clears it even if an item throws.
						mEntryRH.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++)
						{
							var item = arr[i];
							// Null items are skipped rather than reported.
							if (item != null) item.Validate(validation);
						}
					}
					finally
					{
						mEntryRH.ValidationContext = null;
					}

				}

            }

			// /V
			validation.Start("V");
	        {
				var elm = EntryV;
				// A name V has no checks of its own beyond the generic Validate call below.
				if (elm?.Atom is NameAtom)
				{
					var val = ((NameAtom)elm.Atom).Text;
				}
				if (elm != null) elm.Validate(validation);

            }

			// /Penalty
			validation.Start("Penalty");
	        {
				// Penalty is read so a malformed value surfaces through the exception handler; it
				// has no range check.
				var val = EntryPenalty;

            }

			// /Encrypt
			validation.Start("Encrypt");
	        {
				var elm = EntryEncrypt;
				if (elm != null) elm.Validate(validation);

            }

			// /DigSig
			validation.Start("DigSig");
	        {
				var elm = EntryDigSig;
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
			// Clearing the context in finally keeps a failed check from leaving stale state on the
			// element.
			ValidationContext = null;
			validation.Finish(this);
        }
    }

    /// <summary>
    /// Gets or sets requirement type.
    /// </summary>
	public string EntryType
	{
		get { return GetName("Type"); }
		set { SetName("Type", value); }
	}

    /// <summary>
    /// Gets or sets requirement subtype.
    /// </summary>
	public string EntryS
	{
		get { return GetName("S"); }
		set { SetName("S", value); }
	}

    /// <summary>
    /// Gets or sets requirement handlers.
    /// </summary>
	public ArrayElement<RequirementHandlerElement> EntryRH
	{
		get 
        { 
            // RH is read as a direct array of handler dictionaries and cached until ClearCache is
            // called.
            if (mEntryRH == null) mEntryRH = GetArrayElement<RequirementHandlerElement>("RH", false, false, false, null); 
            return mEntryRH; 
        }
		set { mEntryRH = SetArrayElement<RequirementHandlerElement>("RH", false, false, false, null, value); }
	}

    /// <summary>
    /// Gets or sets version.
    /// </summary>
	public Element EntryV
	{
		get 
        { 
            if(mEntryV == null)
            {
                // use atom() as GetElement(DictAtom, ...) resolves references automatically
                Atom atm = DictAtom["V"];
                // The raw atom is kept for a name; resolving is only used to pick between a name
                // and an extensions dictionary.
                Atom a = Host.Resolve(atm);
                if(a != null)
                {                    
                    if(a is NameAtom)
                        mEntryV = new Element(atm, Host);
                    else
                        mEntryV = GetElement<ExtensionsElement>("V", false, null);
                }            
            }
            return mEntryV; 
        }
		set 
        { 
            // Names, extensions dictionaries and other elements are all stored direct; null
            // removes the entry.
            if(value?.Atom is NameAtom) 
                mEntryV = SetElement("V", false, ElementFactories.AutodetectFactory, value);
            else if(value is ExtensionsElement) 
                mEntryV = SetElement<ExtensionsElement>("V", false, null, (ExtensionsElement)value);
            else if(value != null) 
                mEntryV = SetElement("V", false, ElementFactories.AutodetectFactory, value);
            else
                mEntryV = SetElement<Element>("V", false, null, (Element)null);
        }
	}

    /// <summary>
    /// Gets or sets penalty.
    /// </summary>
	public int? EntryPenalty
	{
		get { return GetNum("Penalty"); }
		set { SetNum("Penalty", value); }
	}

    /// <summary>
    /// Gets or sets encryption dictionary.
    /// </summary>
	public EncryptionElement EntryEncrypt
	{
		get 
        { 
            // Encrypt goes through its own factory, which builds the encryption element type from
            // the atom.
            if (mEntryEncrypt == null) mEntryEncrypt = GetElement<EncryptionElement>("Encrypt", false, ElementFactories.EncryptionElementFromAtom); 
            return mEntryEncrypt; 
        }
		set { mEntryEncrypt = SetElement<EncryptionElement>("Encrypt", false, ElementFactories.EncryptionElementFromAtom, value); }
	}

    /// <summary>
    /// Gets or sets digital signature.
    /// </summary>
	public SignatureElement EntryDigSig
	{
		get 
        { 
            if (mEntryDigSig == null) mEntryDigSig = GetElement<SignatureElement>("DigSig", false, null); 
            return mEntryDigSig; 
        }
		set { mEntryDigSig = SetElement<SignatureElement>("DigSig", false, null, value); }
	}

    /// <summary>
    /// Clear cached objects.
    /// </summary>
	public override void ClearCache()
	{
		base.ClearCache();
		// All cached wrappers are dropped so the next read rebuilds them from the dictionary.
		mEntryRH = null;
		mEntryV = null;
		mEntryEncrypt = null;
		mEntryDigSig = null;
	}
}

}
