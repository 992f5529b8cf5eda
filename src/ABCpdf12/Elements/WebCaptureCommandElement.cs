using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf12.Elements
{
 /// <summary>
 /// Represents a web capture command element.
 /// </summary>
 public class WebCaptureCommandElement : Element
 {
    /// <summary>
    /// Creates a new web capture command element.
    /// </summary>
	/// <remarks>
	/// Indirect should be set to <b>true</b> if the element is to be embedded in the document, or <b>false</b> if the element is to be used to reference an existing element.
	/// </remarks>
	public WebCaptureCommandElement() { Indirect = true; }
    /// <summary>
    /// Creates a new web capture command element.
    /// </summary>
	/// <remarks>
	/// This constructor is used internally when a document is initially loaded.
	/// </remarks>
	public WebCaptureCommandElement(Atom atom, IndirectObject host) : this() { if(!Assign(atom, host)) throw new ArgumentException(); }
    /// <summary>
    /// Creates a new web capture command element.
    /// </summary>
	/// <remarks>
	/// This constructor assigns the supplied indirect object to the element.
	/// </remarks>
	public WebCaptureCommandElement(IndirectObject obj) : this() { if(!Assign(obj)) throw new ArgumentException(); }
    /// <summary>
    /// Creates a new web capture command element.
    /// </summary>
	/// <remarks>
	/// Creates an element using the supplied element for its host.  Options specifies whether the new element should be direct or indirect.
	/// </remarks>
	    public WebCaptureCommandElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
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
		return base.Assign(atom, host) && Atom is DictAtom;
	}

    /// <summary>
    /// Returns a deep copy of this web capture command element, cascading the clone operation to all referenced child elements.
    /// </summary>
    public override object Clone()
	{
		return Clone<WebCaptureCommandElement>(this, Indirect);    
	}

	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		// URL is the only entry this type adds to the required list.
		entries.AddRange(new string[] {"URL",});
	}

    /// <summary>
    /// Returns a <see cref="PDFVersion"/> value indicating the version in which the supplied entry name was introduced.
    /// </summary>
	public override PDFVersion GetEntryVersion(string entry)
	{
		PDFVersion p = base.GetEntryVersion(entry);
        if(p != 0) return p;

		switch(entry)
		{	            
		case "URL": return PDFVersion.PDF10;
		case "L": return PDFVersion.PDF10;
		case "F": return PDFVersion.PDF10;
		case "P": return PDFVersion.PDF10;
		case "CT": return PDFVersion.PDF10;
		case "H": return PDFVersion.PDF10;
		case "S": return PDFVersion.PDF10;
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
			validation.Start("URL");
			// A missing URL is reported and validation continues with the optional entries.
			if(EntryURL == null) validation.ReportMissingRequiredEntry();
			validation.Start("L");
			Nullable<int> _L = EntryL;
			validation.Start("F");
			Nullable<int> _F = EntryF;
			validation.Start("P");
			Element _P = EntryP;
			// P may be either a text string or a stream, so its atom type is checked before it is
			// treated as a string.
			if(_P != null && _P.Atom is Atoms.StringAtom)
			{ string _P_text = ((Atoms.StringAtom)_P.Atom).Text; }
			if(_P != null && _P != null) _P.Validate(validation);
			validation.Start("CT");
			string _CT = EntryCT;
			validation.Start("H");
			string _H = EntryH;
			validation.Start("S");
			WebCaptureCommandSettingsElement _S = EntryS;
			if(_S != null)  _S.Validate(validation);
        }
        catch(Exception e) { validation.ReportException(this, e); }
        finally { ValidationContext = null; validation.Finish(this); }
    }

	/// <summary>
	/// The URL of the website to be downloaded and rendered.
	/// </summary>
    public string EntryURL
	{
		get { return GetString("URL"); }
		set { SetString("URL", value); }
	}
	
	/// <summary>
	/// The number of levels of links within the downloaded website to download and render.  Default value: 1.
	/// </summary>
    public Nullable<int> EntryL
	{
		get { return GetNum("L"); }
		set { SetNum("L", value); }
	}
	
	/// <summary>
	/// A set of flags specifying characteristics of the command.
	/// </summary>
    public Nullable<int> EntryF
	{
		get { return GetNum("F"); }
		set { SetNum("F", value); }
	}
	
	/// <summary>
	/// Either a text string or a stream specifying data to be posted to the URL.
	/// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element mEntryP;
    public Element EntryP
	{
	    get 
	    {
			if(mEntryP == null)
			{
				// The raw entry is kept so that a string read through an indirect reference is
				// wrapped around the original reference rather than the resolved value.
				Atom a = DictAtom["P"];
                Atom v = Host.Resolve(a);
				// When P is absent nothing is cached, so each read looks in the dictionary again.
				if(v != null)
				{                
				    // A string gets a plain Element; any other resolved value is read as an
				    // indirect stream.
				    if(v is StringAtom) mEntryP = new Element(a, Host);
				    else mEntryP = GetElement<StreamElement>("P", true);
	              }
		    }          
            return mEntryP;
	    }
	    set 
	    {
			// The setter picks its storage by value type: strings are stored directly, streams and
			// other elements indirectly, and null removes the entry.
			if((value != null) && value.Atom is StringAtom) mEntryP = SetElement<Element>("P", false, ElementFactories.AutodetectFactory, value);
		    else if(value is StreamElement) mEntryP = SetElement<StreamElement>("P", true, null, (StreamElement)value);
			else if(value != null) mEntryP = SetElement("P", true, ElementFactories.AutodetectFactory, value);
			else mEntryP = SetElement<Element>("P", false, null, null);
		}
	}
	
	/// <summary>
	/// The content type describing the data posted to the URL.
	/// </summary>
    public string EntryCT
	{
		get { return GetString("CT"); }
		set { SetString("CT", value); }
	}
	
	/// <summary>
	/// Additional HTTP request headers sent to the URL.
	/// </summary>
    public string EntryH
	{
		get { return GetString("H"); }
		set { SetString("H", value); }
	}
	
	/// <summary>
	/// A command settings dictionary holding settings used in the conversion process.
	/// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected WebCaptureCommandSettingsElement mEntryS;
    public WebCaptureCommandSettingsElement EntryS
	{
	    get 
	    {
			if(mEntryS == null) mEntryS = GetElement<WebCaptureCommandSettingsElement>("S", false);
            return mEntryS;
	    }
	    set 
	    {
			mEntryS = SetElement<WebCaptureCommandSettingsElement>("S", false, null, value);
		}
	}
	
	/// <summary>
	/// Resets the internal element cache.  This should be called if the underlying document is modified externally.
	/// </summary>
	public override void ClearCache()
	{
        base.ClearCache();              
		// Both cached wrappers are dropped, so the next read of P or S rebuilds them from the
		// dictionary.
		mEntryP = null;
		mEntryS = null;
	}

 }
}
