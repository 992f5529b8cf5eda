using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	 /// Represents a PDF Sound Object Stream
	 /// </summary> 
	public class SoundObjectStreamElement : Element
	{
		/// <summary>
		/// Initializes a new instance of the SoundObjectStreamElement class.
		/// </summary>
		public SoundObjectStreamElement() 
		{
			// A stream can only exist as an indirect object, so this type defaults to indirect.
			Indirect = true;
		}
		/// <summary>
		/// Initializes a new instance of the SoundObjectStreamElement class holding an existing object.
		/// </summary>
		/// <param name="atom">The atom that will form the nucelus of this new Element.</param>
		/// <param name="host">The indirect object that will host this new Element.</param>
		public SoundObjectStreamElement(Atom atom, IndirectObject host)  : this()
		{
			if ( !Assign(atom, host) ) throw new ArgumentException(WebAlvetor.ABCpdf14.Texts.Exceptions.AtomCantBeAssigned);
		}
		/// <summary>
		/// Initializes a new instance of the SoundObjectStreamElement class holding an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object that will be wrapped by this new Element.</param>
		public SoundObjectStreamElement(IndirectObject obj)  : this()
		{
			if ( !Assign(obj) ) throw new ArgumentException(WebAlvetor.ABCpdf14.Texts.Exceptions.IndirectObjectCantBeAssigned);
		}
		/// <summary>
		/// Initializes a new instance of the SoundObjectStreamElement class as an indirect object.
		/// </summary>
		/// <param name="relation">An element that will form the context of this new object.</param>
		/// <param name="options">Specifies how the Element is to be created. Clone the Element's context (default), apply it's indirect/direct status or create it directly. </param>
		public SoundObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
        {            
			if(options == CreationOptions.Indirect )
				Indirect = true; 			
			if(options == CreationOptions.Direct) 
				Indirect = false; 
			// Create is overridden below, so this constructor builds a new stream object in the
			// relation's host.
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host)
		{
			// Uses a StreamObject instead of a plain dictionary, because sound data is carried as
			// stream content.
			Assign(new StreamObject(host.Soup));
		}
		/// <summary>
		/// Assigns an atom with an indirect object context to this Element.
		/// </summary>
		/// <param name="atom">An atom to be assigned to the Element.</param>
		/// <param name="host">An indirect object to provide the atom's context.</param>
		/// <returns>True if the assignment succeeded.</returns>
		public override bool Assign(Atom atom, IndirectObject host) 
		{
			// Succeeds only when the wrapped object is a stream; a plain dictionary fails, and the
			// constructors then throw.
			return (base.Assign(atom, host)) && (Object is StreamObject);
		}
		/// <summary>
		/// Clones the Element.
		/// </summary>
		/// <returns>A copy of the Element, which may then be independently modified without affecting the source.</returns>
		public override System.Object Clone() { return Clone<SoundObjectStreamElement>(this,Indirect); }
		internal override void GetRequiredEntries(List<String> entries) 
		{
			base.GetRequiredEntries (entries);			
			// R is the only entry this type adds to the required list.
			entries.AddRange(new string[] {EntryNames.R});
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
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unversioned) return ver;
			// The stream's own entries, for example its filters, get their version from the
			// StreamElement before this type's list is checked.
			StreamElement s = StreamElement;
			if (s != null) 
			{
				ver = s.GetEntryVersion(entry);
				if (ver != PDFVersion.Unversioned) return ver;
			}
			if (entry == EntryNames.Type) return PDFVersion.PDF10;
			if (entry == EntryNames.R) return PDFVersion.PDF10;
			if (entry == EntryNames.C) return PDFVersion.PDF10;
			if (entry == EntryNames.B) return PDFVersion.PDF10;
			if (entry == EntryNames.E) return PDFVersion.PDF10;
			if (entry == EntryNames.CO) return PDFVersion.PDF10;
			if (entry == EntryNames.CP) return PDFVersion.PDF10;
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
				// Without a stream element the stream part is reported missing, while the
				// dictionary entries are still checked.
				StreamElement vS = StreamElement;
				if (vS != null) vS.Validate(validation);
				if (vS == null) validation.ReportMissingRequiredEntry();
				validation.Start(EntryNames.Type); 
				String vType = EntryType;
				// Type is optional; only a present value other than Sound is reported.
				if ((vType != EntryNames.Sound) && (vType != null))
					validation.ReportIncorrectEntryValue(vType);
				validation.Start(EntryNames.R); 
				// R holds a sample rate as a real number, so only its absence is reported; any
				// value, zero included, passes.
				if (!EntryR.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start(EntryNames.C); 
				int? nill_vC = EntryC;
				validation.Start(EntryNames.B); 
				int? nill_vB = EntryB;
				validation.Start(EntryNames.E); 
				String vE = EntryE;
				// E must be Raw, Signed, muLaw or ALaw when present; an absent E passes.
				if ((vE != "Raw") && (vE != EntryNames.Signed) && (vE != "muLaw") && (vE != "ALaw") && (vE != null))
					validation.ReportIncorrectEntryValue(vE);
				validation.Start(EntryNames.CO); 
				String nill_vCO = EntryCO;
				validation.Start(EntryNames.CP); 
				Element vCP = EntryCP;
				// CP is not validated as a dictionary; it is only marked as seen through its Ref,
				// so it is not reported elsewhere.
				if (vCP != null && ValidationContext != null) ValidationContext.Seen(vCP.Ref);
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
	/// The StreamElement that holds the sound data.
	/// </summary>
	 /// <para>May be null.</para>
	public StreamElement StreamElement
	{
		get
		{
			return GetStreamElement();
		} 
	}							
	/// <summary>
	/// The name type for a sound stream is Sound.
	/// </summary>
	 /// <para>Must be Sound.</para>
	 /// <para>May be null.</para>
	public string EntryType
	{
		get 
		{
			return GetName(EntryNames.Type);
		}
		set 
		{
			SetName(EntryNames.Type,value);
		}
	}
	/// <summary>
	/// The sampling rate, in samples per second.
	/// </summary>
	 /// <para>May be null.</para>
	public double? EntryR
	{
		get 
		{
			return GetReal(EntryNames.R);
		}
		set 
		{
			SetReal(EntryNames.R,value);
		}
	}
	/// <summary>
	/// The number of sound channels. A value of 1 indicates monophonic sound; a value of 2 indicates stereo.
	/// </summary>
	 /// <para>Default: 1.</para>
	 /// <para>May be null.</para>
	public int? EntryC
	{
		get 
		{
			return GetNum(EntryNames.C);
		}
		set 
		{
			SetNum(EntryNames.C,value);
		}
	}
	/// <summary>
	/// The number of bits per sample value per channel.
	/// </summary>
	 /// <para>Default: 8.</para>
	 /// <para>May be null.</para>
	public int? EntryB
	{
		get 
		{
			return GetNum(EntryNames.B);
		}
		set 
		{
			SetNum(EntryNames.B,value);
		}
	}
	/// <summary>
	/// The encoding format for the sound data.
	/// </summary>
	 /// <para>Must be one of the following values. Raw, Signed, muLaw, ALaw.</para>
	 /// <para>Default: Raw.</para>
	 /// <para>May be null.</para>
	public string EntryE
	{
		get 
		{
			return GetName(EntryNames.E);
		}
		set 
		{
			SetName(EntryNames.E,value);
		}
	}
	/// <summary>
	/// A name specifying a conditioning algorithm and any parameters that is used when encoding the file.
	/// </summary>
	 /// <para>Default: None.</para>
	 /// <para>May be null.</para>
	public string EntryCO
	{
		get 
		{
			return GetName(EntryNames.CO);
		}
		set 
		{
			SetName(EntryNames.CO,value);
		}
	}
	/// <summary>
	/// Optional parameters specific to the sound compression format used.
	/// </summary>
	/// <para>May be null.</para>
	public Element EntryCP
	{
		get 
		{
			// CP is read without a concrete type, so the cache holds a plain Element.
			if (mEntryCP == null)
				mEntryCP = GetElement<Element>(EntryNames.CP,false);
			return mEntryCP;
		}
		set 
		{
			mEntryCP = SetElement<Element>(EntryNames.CP,false,null,value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryCP;
	/// <summary> 
	/// Clear any cached field values.
	/// </summary> 
	public override void ClearCache() 
	{
		base.ClearCache();
		// Only CP is cached here; the other entries are read directly each time.
		mEntryCP = null; 
	}   
	}	
}
