using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	 /// Represents a PDF Sound Action
	 /// </summary> 
	public class SoundActionElement : ActionElement
	{
		/// <summary>
		/// Initializes a new instance of the SoundActionElement class.
		/// </summary>
		public SoundActionElement() 
		{
		}
		/// <summary>
		/// Initializes a new instance of the SoundActionElement class holding an existing object.
		/// </summary>
		/// <param name="atom">The atom that will form the nucelus of this new Element.</param>
		/// <param name="host">The indirect object that will host this new Element.</param>
		public SoundActionElement(Atom atom, IndirectObject host)  : this()
		{
			// Assign can reject the atom; the constructor then throws instead of leaving an
			// element with no object behind it.
			if ( !Assign(atom, host) ) throw new ArgumentException(WebAlvetor.ABCpdf14.Texts.Exceptions.AtomCantBeAssigned);
		}
		/// <summary>
		/// Initializes a new instance of the SoundActionElement class holding an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object that will be wrapped by this new Element.</param>
		public SoundActionElement(IndirectObject obj)  : this()
		{
			if ( !Assign(obj) ) throw new ArgumentException(WebAlvetor.ABCpdf14.Texts.Exceptions.IndirectObjectCantBeAssigned);
		}
		/// <summary>
		/// Initializes a new instance of the SoundActionElement class as an indirect object.
		/// </summary>
		/// <param name="relation">An element that will form the context of this new object.</param>
		/// <param name="options">Specifies how the Element is to be created. Clone the Element's context (default), apply it's indirect/direct status or create it directly. </param>
		public SoundActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() 
        {            
			// Default leaves Indirect as the parameterless constructor set it; only Indirect and
			// Direct override it before Create runs.
			if(options == CreationOptions.Indirect )
				Indirect = true; 			
			if(options == CreationOptions.Direct) 
				Indirect = false; 
			// Create needs the relation's host, so relation must not be null or the constructor
			// throws before any object exists.
			Create(relation.Host);
		}
		/// <summary>
		/// Clones the Element.
		/// </summary>
		/// <returns>A copy of the Element, which may then be independently modified without affecting the source.</returns>
		public override System.Object Clone() { return Clone<SoundActionElement>(this,Indirect); }
		internal override void GetRequiredEntries(List<String> entries) 
		{
			// The base entries come first; this type adds S and Sound, which its own validation
			// reports as missing when absent.
			base.GetRequiredEntries (entries);			
			entries.AddRange(new string[] {EntryNames.S, EntryNames.Sound});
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
			// An entry the base type already versions keeps that version; only entries the base
			// leaves Unversioned fall through to this type's list.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unversioned) return ver;
			if (entry == EntryNames.S) return PDFVersion.PDF10;
			if (entry == EntryNames.Sound) return PDFVersion.PDF10;
			if (entry == EntryNames.Volume) return PDFVersion.PDF10;
			if (entry == EntryNames.Synchronous) return PDFVersion.PDF10;
			if (entry == EntryNames.Repeat) return PDFVersion.PDF10;
			if (entry == EntryNames.Mix) return PDFVersion.PDF10;
			// Keys not listed here come back as Unversioned, unchanged from the base result.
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
				// Start returning false ends validation early; the finally block still clears the
				// context and calls Finish.
				if (!validation.Start(this)) return;
	            base.Validate(validation);
				// Set after base.Validate, because the base clears its own context in its finally
				// block.
				ValidationContext = validation;
				validation.Start(EntryNames.S);
				String vS = EntryS;
				if (vS == null) validation.ReportMissingRequiredEntry();
				// A missing S has already been reported above, so the null case is excluded here
				// to avoid a second report.
				if ((vS != EntryNames.Sound) && (vS != null))
					validation.ReportIncorrectEntryValue(vS);
				validation.Start(EntryNames.Sound); 
				SoundObjectStreamElement vSound = EntrySound;
				if (vSound == null) validation.ReportMissingRequiredEntry();
				if (vSound != null) 
				{
					// The sound stream must be an indirect object; a direct one is reported but
					// still validated.
					if (vSound.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					vSound.Validate(validation);
				}
				validation.Start(EntryNames.Volume); 
				double? vVolume = EntryVolume;
				// A null volume compares false against both bounds, so an absent entry passes; 1.5
				// or -0.2 is reported.
				if (vVolume < 0)
					validation.ReportIncorrectEntryValue(vVolume.ToString());
				if (vVolume > 1)
					validation.ReportIncorrectEntryValue(vVolume.ToString());
				validation.Start(EntryNames.Synchronous); 
				// These reads only start each entry and fetch it, so an unreadable value throws
				// into the catch and is reported there.
				bool? nill_vSynchronous = EntrySynchronous;
				validation.Start(EntryNames.Repeat); 
				bool? nill_vRepeat = EntryRepeat;
				validation.Start(EntryNames.Mix); 
				bool? nill_vMix = EntryMix;
			}
			catch (System.Exception exp)
			{
				// Any exception is recorded against this element instead of escaping Validate.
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
			// Cached after the first read; ClearCache drops it, so a changed dictionary is read
			// again.
			if (mEntrySound == null)
				mEntrySound = GetElement<SoundObjectStreamElement>(EntryNames.Sound,true);
			return mEntrySound;
		}
		set 
		{
			// The setter's return value replaces the cache, keeping it in step with the
			// dictionary.
			mEntrySound = SetElement<SoundObjectStreamElement>(EntryNames.Sound,true,null,value);
		}
	}
	/// <summary>
	/// The volume to be used when playing the sound.
	/// </summary>
	 /// <para>Default: one.</para>
	 /// <para>May be null.</para>
			 /// <para>All values from 0.00 to 1.0 are allowed.</para>					
	public double? EntryVolume
	{
		get 
		{
			// Returns null when the entry is absent; the default volume of one is not filled in.
			return GetReal(EntryNames.Volume);
		}
		set 
		{
			SetReal(EntryNames.Volume,value);
		}
	}
	/// <summary>
	/// Specifies that the sound should play synchronously. 
	/// </summary>
	 /// <para>Default: false.</para>
	 /// <para>May be null.</para>
	public bool? EntrySynchronous
	{
		get 
		{
			return GetBool(EntryNames.Synchronous);
		}
		set 
		{
			SetBool(EntryNames.Synchronous,value);
		}
	}
	/// <summary>
	/// Specifies that the sound should repeatedly play until the media is closed.
	/// </summary>
	 /// <para>Default: false.</para>
	 /// <para>May be null.</para>
	public bool? EntryRepeat
	{
		get 
		{
			return GetBool(EntryNames.Repeat);
		}
		set 
		{
			SetBool(EntryNames.Repeat,value);
		}
	}
	/// <summary>
	/// Specifies that the sound to be played should be mixed with any currently playing sounds.
	/// </summary>
	 /// <para>Default: true.</para>
	 /// <para>May be null.</para>
	public bool? EntryMix
	{
		get 
		{
			return GetBool(EntryNames.Mix);
		}
		set 
		{
			SetBool(EntryNames.Mix,value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected SoundObjectStreamElement mEntrySound;
	/// <summary> 
	/// Clear any cached field values.
	/// </summary> 
	public override void ClearCache() 
	{
		// The base caches are cleared as well as this type's own field.
		base.ClearCache();
		mEntrySound = null; 
	}   
	}	
}
