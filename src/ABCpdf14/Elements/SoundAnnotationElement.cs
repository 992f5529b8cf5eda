using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	 /// Represents a PDF Sound Annotation
	 /// </summary> 
	public class SoundAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Initializes a new instance of the SoundAnnotationElement class.
		/// </summary>
		public SoundAnnotationElement() 
		{
			// Annotations default to indirect objects; the relation constructor can still override
			// this with Direct.
			Indirect = true;
		}
		/// <summary>
		/// Initializes a new instance of the SoundAnnotationElement class holding an existing object.
		/// </summary>
		/// <param name="atom">The atom that will form the nucelus of this new Element.</param>
		/// <param name="host">The indirect object that will host this new Element.</param>
		public SoundAnnotationElement(Atom atom, IndirectObject host)  : this()
		{
			// Assign can reject the atom; the constructor then throws instead of returning an
			// empty element.
			if ( !Assign(atom, host) ) throw new ArgumentException(WebAlvetor.ABCpdf14.Texts.Exceptions.AtomCantBeAssigned);
		}
		/// <summary>
		/// Initializes a new instance of the SoundAnnotationElement class holding an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object that will be wrapped by this new Element.</param>
		public SoundAnnotationElement(IndirectObject obj)  : this()
		{
			if ( !Assign(obj) ) throw new ArgumentException(WebAlvetor.ABCpdf14.Texts.Exceptions.IndirectObjectCantBeAssigned);
		}
		/// <summary>
		/// Initializes a new instance of the SoundAnnotationElement class as an indirect object.
		/// </summary>
		/// <param name="relation">An element that will form the context of this new object.</param>
		/// <param name="options">Specifies how the Element is to be created. Clone the Element's context (default), apply it's indirect/direct status or create it directly. </param>
		public SoundAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
        {            
			if(options == CreationOptions.Indirect )
				Indirect = true; 			
			if(options == CreationOptions.Direct) 
				Indirect = false; 
			// relation must not be null, since its Host is read before Create.
			Create(relation.Host);
		}
		/// <summary>
		/// Clones the Element.
		/// </summary>
		/// <returns>A copy of the Element, which may then be independently modified without affecting the source.</returns>
		public override System.Object Clone() { return Clone<SoundAnnotationElement>(this,Indirect); }
		internal override void GetRequiredEntries(List<String> entries) 
		{
			base.GetRequiredEntries (entries);			
			// Subtype and Sound are added on top of the markup annotation entries.
			entries.AddRange(new string[] {EntryNames.Subtype, EntryNames.Sound});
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
			// Base versions win; only Unversioned keys are checked against this list.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unversioned) return ver;
			if (entry == EntryNames.Subtype) return PDFVersion.PDF10;
			if (entry == EntryNames.Sound) return PDFVersion.PDF10;
			if (entry == EntryNames.Name) return PDFVersion.PDF10;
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
				// Set only after base.Validate, whose finally block clears the shared context.
				ValidationContext = validation;
				validation.Start(EntryNames.Subtype);
				String vSubtype = EntrySubtype;
				if (vSubtype == null) validation.ReportMissingRequiredEntry();
				// The subtype value must equal the Sound name; null is excluded because it was
				// already reported as missing.
				if ((vSubtype != EntryNames.Sound) && (vSubtype != null))
					validation.ReportIncorrectEntryValue(vSubtype);
				validation.Start(EntryNames.Sound); 
				SoundObjectStreamElement vSound = EntrySound;
				if (vSound == null) validation.ReportMissingRequiredEntry();
				if (vSound != null) 
				{
					// The sound stream must be indirect; a direct one is reported and still
					// validated.
					if (vSound.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					vSound.Validate(validation);
				}
				validation.Start(EntryNames.Name); 
				// Read only, so a malformed Name surfaces as an exception reported by the catch.
				String nill_vName = EntryName;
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
	/// A stream containing the sound data.
	/// </summary>
	 /// <para>Default: null</para>
	 /// <para>May be null.</para>
	public SoundObjectStreamElement EntrySound
	{
		get 
		{
			// Cached after the first read until ClearCache or the setter replaces it.
			if (mEntrySound == null)
				mEntrySound = GetElement<SoundObjectStreamElement>(EntryNames.Sound,true);
			return mEntrySound;
		}
		set 
		{
			mEntrySound = SetElement<SoundObjectStreamElement>(EntryNames.Sound,true,null,value);
		}
	}
	/// <summary>
	/// A name representing an icon to be used in rendering the annotation. Standard values: Speaker (default), Mic. The annotation dictionary's AP entry, if present, takes precedence over the Name entry.
	/// </summary>
	 /// <para>Default: Speaker.</para>
	 /// <para>May be null.</para>
	public string EntryName
	{
		get 
		{
			return GetName(EntryNames.Name);
		}
		set 
		{
			SetName(EntryNames.Name,value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected SoundObjectStreamElement mEntrySound;
	/// <summary> 
	/// Clear any cached field values.
	/// </summary> 
	public override void ClearCache() 
	{
		base.ClearCache();
		// Drops the cached stream so the next read goes back to the dictionary.
		mEntrySound = null; 
	}   
	}	
}
