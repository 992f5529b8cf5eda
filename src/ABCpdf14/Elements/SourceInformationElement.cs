using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	 /// Represents a PDF Source Information
	 /// </summary> 
	public class SourceInformationElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the SourceInformationElement class.
		/// </summary>
		public SourceInformationElement() 
		{
		}
		/// <summary>
		/// Initializes a new instance of the SourceInformationElement class holding an existing object.
		/// </summary>
		/// <param name="atom">The atom that will form the nucelus of this new Element.</param>
		/// <param name="host">The indirect object that will host this new Element.</param>
		public SourceInformationElement(Atom atom, IndirectObject host)  : this()
		{
			if ( !Assign(atom, host) ) throw new ArgumentException(WebAlvetor.ABCpdf14.Texts.Exceptions.AtomCantBeAssigned);
		}
		/// <summary>
		/// Initializes a new instance of the SourceInformationElement class holding an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object that will be wrapped by this new Element.</param>
		public SourceInformationElement(IndirectObject obj)  : this()
		{
			if ( !Assign(obj) ) throw new ArgumentException(WebAlvetor.ABCpdf14.Texts.Exceptions.IndirectObjectCantBeAssigned);
		}
		/// <summary>
		/// Initializes a new instance of the SourceInformationElement class as an indirect object.
		/// </summary>
		/// <param name="relation">An element that will form the context of this new object.</param>
		/// <param name="options">Specifies how the Element is to be created. Clone the Element's context (default), apply it's indirect/direct status or create it directly. </param>
		public SourceInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
        {            
			if(options == CreationOptions.Indirect )
				Indirect = true; 			
			if(options == CreationOptions.Direct) 
				Indirect = false; 
			Create(relation.Host);
		}
		/// <summary>
		/// Assigns an atom with an indirect object context to this Element.
		/// </summary>
		/// <param name="atom">An atom to be assigned to the Element.</param>
		/// <param name="host">An indirect object to provide the atom's context.</param>
		/// <returns>True if the assignment succeeded.</returns>
		public override bool Assign(Atom atom, IndirectObject host) 
		{
			// The atom must be a dictionary; any other atom makes Assign return false and the
			// constructors throw.
			return (base.Assign(atom, host)) && (Atom is DictAtom);
		}
		/// <summary>
		/// Clones the Element.
		/// </summary>
		/// <returns>A copy of the Element, which may then be independently modified without affecting the source.</returns>
		public override System.Object Clone() { return Clone<SourceInformationElement>(this,Indirect); }
		internal override void GetRequiredEntries(List<String> entries) 
		{
			base.GetRequiredEntries (entries);			
			// AU is the only entry this type adds to the required list.
			entries.AddRange(new string[] {EntryNames.AU});
		}				
		/// <summary>
		/// The PDF version in which the specified entry was introduced.
		/// </summary>
		/// <param name="entry">The PDF key for the entry.</param>
		/// <returns>
		/// The minimum PDF version at which this entry became part of the specification.
		/// </returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base versions win; the listed keys all report PDF 1.0.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unversioned) return ver;
			if (entry == EntryNames.AU) return PDFVersion.PDF10;
			if (entry == EntryNames.TS) return PDFVersion.PDF10;
			if (entry == EntryNames.E) return PDFVersion.PDF10;
			if (entry == EntryNames.S) return PDFVersion.PDF10;
			if (entry == EntryNames.C) return PDFVersion.PDF10;
			return ver;
		}			
		/// <summary>
		/// Validate the content of an element.
		/// </summary>
		/// <param name="validation">A Validation for collecting validation errors.</param>
		public override void Validate(Validation validation)
		{
			try			
			{					
				if (!validation.Start(this)) return;
	            base.Validate(validation);
				ValidationContext = validation;
				validation.Start(EntryNames.AU); 
				Element vAU = EntryAU;
				// The string text is read only to force decoding; a bad string throws and is
				// reported by the catch.
				if (vAU != null && vAU.Atom is StringAtom) _ = ((StringAtom)vAU.Atom).Text; 
				// AU is required, so an absent AU is reported.
				if (vAU == null) validation.ReportMissingRequiredEntry();
				if (vAU != null && vAU != null) vAU.Validate(validation);
				validation.Start(EntryNames.TS); 
				String nill_vTS = EntryTS;
				validation.Start(EntryNames.E); 
				String nill_vE = EntryE;
				validation.Start(EntryNames.S); 
				int? nill_vS = EntryS;
				validation.Start(EntryNames.C); 
				WebCaptureCommandElement vC = EntryC;
				if (vC != null) 
				{
					// The command dictionary must be indirect; a direct one is reported but still
					// validated.
					if (vC.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					vC.Validate(validation);
				}
			}
			catch (System.Exception exp)
			{
				validation.ReportException(this,exp);
			}
			finally
            {
                ValidationContext = null; 
				validation.Finish(this);
			}
		}
	/// <summary>
	/// The location of the source, either as a string or as a URL alias dictionary.
	/// </summary>
	 /// <para>May be null.</para>
	public Element EntryAU
	{
		get
		{
			if (mEntryAU == null)
			{
				// The raw atom may be a reference, so it is resolved to choose the wrapper, while
				// the unresolved atom keeps the reference.
				Atom a = DictAtom[EntryNames.AU];
				Atom ra = Host.Resolve(a);
				if (ra != null)
				{
					// AU may be a string or a URL alias dictionary; a string gets a plain Element
					// and anything else is read as a UrlAliasElement.
					if (ra is StringAtom)
						mEntryAU = new Element(a, Host);
					else
						mEntryAU = GetElement<UrlAliasElement>(EntryNames.AU,false);
				}
			}
			return mEntryAU;
		}
		set
		{
			// The string case is tested first so a string atom is never wrapped as an alias.
			if (value != null && value.Atom is StringAtom)
				mEntryAU = SetElement<Element>(EntryNames.AU, false, ElementFactories.AutodetectFactory, value);
			else if (value is UrlAliasElement)
				mEntryAU = SetElement<UrlAliasElement>(EntryNames.AU, false, null, value as UrlAliasElement);
			else if (value != null)
				mEntryAU = SetElement<Element>(EntryNames.AU, false, ElementFactories.AutodetectFactory, value);
			else
				mEntryAU = SetElement<Element>(EntryNames.AU, false, null, null);
		}
	}
	/// <summary>
	/// The time of the last information capture.
	/// </summary>
	 /// <para>May be null.</para>
	public string EntryTS
	{
		get 
		{
			return GetString(EntryNames.TS);
		}
		set 
		{
			SetString(EntryNames.TS,value);
		}
	}
	/// <summary>
	/// A date after which the captured content should be considered out of date.
	/// </summary>
	 /// <para>May be null.</para>
	public string EntryE
	{
		get 
		{
			return GetString(EntryNames.E);
		}
		set 
		{
			SetString(EntryNames.E,value);
		}
	}
	/// <summary>
	/// An integer describing how the source was submitted.
	/// </summary>
	 /// <para>Default: 0.</para>
	 /// <para>May be null.</para>
	public int? EntryS
	{
		get 
		{
			return GetNum(EntryNames.S);
		}
		set 
		{
			SetNum(EntryNames.S,value);
		}
	}
	/// <summary>
	/// A command dictionary specifying the command used by the capturer.
	/// </summary>
	 /// <para>May be null.</para>
	public WebCaptureCommandElement EntryC
	{
		get 
		{
			// C is fetched with the indirect flag set, matching the check in Validate.
			if (mEntryC == null)
				mEntryC = GetElement<WebCaptureCommandElement>(EntryNames.C,true);
			return mEntryC;
		}
		set 
		{
			mEntryC = SetElement<WebCaptureCommandElement>(EntryNames.C,true,null,value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryAU;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected WebCaptureCommandElement mEntryC;
	/// <summary> 
	/// Clear any cached field values.
	/// </summary> 
	public override void ClearCache() 
	{
		base.ClearCache();
		// Both cached entries are dropped so AU's string-or-dictionary form is worked out again on
		// the next read.
		mEntryAU = null;
		mEntryC = null; 
	}   
	}	
}
