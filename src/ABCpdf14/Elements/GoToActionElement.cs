/*
 * Wraps a GoTo action dictionary whose S entry Validate checks against one fixed name, with a D
 * entry and an optional SD entry. D may be a name, a string or a destination object. The getter
 * wraps names and strings as a plain Element and resolves anything else through the autodetect
 * factory into a DestinationElement. D and SD are cached lazily and reset by ClearCache.
 * GetEntryVersion maps S and D to PDF10 and the key read by EntrySD to PDF20.
 */
#region WebAlvetor.ABCpdf14.Elements.GoToActionElement
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
#region Class
/// <summary>
/// Represents a PDF GoTo Action Element.
/// </summary>
public class GoToActionElement : ActionElement {
	#region Constructors
	/// <summary>
	/// Creates an unattached GoToActionElement element.
	/// </summary>
	public GoToActionElement() {
	}
	/// <summary>
	/// Initializes a new instance of the GoToActionElement class.
	/// </summary>
	public GoToActionElement(Atom atom, IndirectObject host) : this() {
		// A failed Assign becomes an ArgumentException, so no unbound instance is returned.
		if(!Assign(atom, host)) {
			throw new ArgumentException(StringTable.Get(-420744256));
		}
	}
	/// <summary>
	/// Initializes a new instance of the GoToActionElement class.
	/// </summary>
	public GoToActionElement(IndirectObject obj) : this() {
		if(!Assign(obj)) {
			throw new ArgumentException(StringTable.Get(-420744436));
		}
	}
	/// <summary>
	/// Initializes a new instance of the GoToActionElement class.
	/// </summary>
	public GoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Default keeps the current Indirect setting. The new object is created through the host
		// of relation.
		if(options == CreationOptions.Indirect) { Indirect = true; }
		if(options == CreationOptions.Direct) { Indirect = false; }
		Create(relation.Host);
	}
	#endregion
	#region Cloning
	public override object Clone() {
		return Element.Clone<GoToActionElement>(this, Indirect);
	}
	#endregion
	#region GetRequiredEntries
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// Only S and D are listed as required here. Validate reports only a missing S.
		entries.AddRange(new string[] {StringTable.Get(-420750033), StringTable.Get(-420743909)});
	}
	#endregion
	#region GetEntryVersion
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion version = base.GetEntryVersion(entry);
		// Base results take precedence, and keys matched by none of the tests below remain
		// Unspecified.
		if(version != PDFVersion.Unspecified) { return version; }
		if(entry == StringTable.Get(-420750033)) {
		 	return PDFVersion.PDF10;
		}
		if(entry == StringTable.Get(-420743909)) {
		 	return PDFVersion.PDF10;
		}
		if(entry == StringTable.Get(-420795153)) {
		 	return PDFVersion.PDF20;
		}
		return version;
	}
	#endregion
	#region Validate
	public override void Validate(Validation validation) {
		try {
			if(!validation.Start(this)) { return; }
			base.Validate(validation);
			ValidationContext = validation;
			#region S
			validation.Start(StringTable.Get(-420750033));
			string entryS = EntryS;
			if(entryS == null) {
				validation.ReportMissingRequiredEntry();
			}
			// A null S is reported only as missing, never as an incorrect value.
			if(entryS != StringTable.Get(-420744021) && entryS != null) {
				validation.ReportIncorrectEntryValue(entryS);
			}
			#endregion
			#region D
			validation.Start(StringTable.Get(-420743909));
			Element entryD = EntryD;
			if(entryD != null) {
				if(entryD != null) {
					// D is validated as whichever element the getter produced: a plain Element for
					// a name or string, otherwise the factory-chosen destination type.
					entryD.Validate(validation);
				}
			}
			#endregion
			#region SD
			validation.Start(StringTable.Get(-420795153));
			DestinationElement entrySD = EntrySD;
			// SD is optional and is validated only when present.
			if(entrySD != null) {
				entrySD.Validate(validation);
			}
			#endregion
		}
		catch(Exception exception) {
			validation.ReportException(this, exception);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	#endregion
	#region ClearCache
	public override void ClearCache() {
		base.ClearCache();
		// Clearing both caches forces D and SD to be re-read from the dictionary on their next
		// access.
		mEntryD = null;
		mEntrySD = null;
	}
	#endregion
	#region EntryD
	/// <summary>
	/// Gets or sets the value of the D entry. The result is an Element.
	/// </summary>
	public Element EntryD {
		get {
			if(mEntryD == null) {
				Atom atom = DictAtom[StringTable.Get(-420743909)];
				// Resolution is used only to classify the value. Names and strings keep the
				// unresolved atom in a plain Element.
				Atom atomResolved = Host.Resolve(atom);
				// An absent D leaves the cache null, so each later read repeats the lookup.
				if(atomResolved != null) {
					if(atomResolved is NameAtom) {
						mEntryD = new Element(atom, Host);
					}
					else if(atomResolved is StringAtom) {
						mEntryD = new Element(atom, Host);
					}
					else {
						mEntryD = GetElement<DestinationElement>(StringTable.Get(-420743909), false, ElementFactories.AutodetectFactory);
					}
				}
			}
			return mEntryD;
		}
		set {
			// A name, a string, a DestinationElement or any other non-null value is stored through
			// the autodetect factory, and null removes the entry.
			if(value != null && value.Atom is NameAtom) {
				mEntryD = SetElement<Element>(StringTable.Get(-420743909), false, ElementFactories.AutodetectFactory, value);
			}
			else if(value != null && value.Atom is StringAtom) {
				mEntryD = SetElement<Element>(StringTable.Get(-420743909), false, ElementFactories.AutodetectFactory, value);
			}
			else if(value is WebAlvetor.ABCpdf14.Elements.DestinationElement) {
				mEntryD = SetElement<DestinationElement>(StringTable.Get(-420743909), false, ElementFactories.AutodetectFactory, value as DestinationElement);
			}
			else if(value != null) {
				mEntryD = SetElement<Element>(StringTable.Get(-420743909), false, ElementFactories.AutodetectFactory, value);
			}
			else {
				mEntryD = SetElement<Element>(StringTable.Get(-420743909), false, null, null);
			}
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryD;
	#endregion
	#region EntrySD
	/// <summary>
	/// Gets or sets the value of the SD entry. The result is a DestinationElement.
	/// </summary>
	public DestinationElement EntrySD {
		get {
			if(mEntrySD == null) {
				// No factory is passed, so SD is always wrapped as a plain DestinationElement.
				mEntrySD = GetElement<DestinationElement>(StringTable.Get(-420795153), false);
			}
			return mEntrySD;
		}
		set {
			mEntrySD = SetElement<DestinationElement>(StringTable.Get(-420795153), false, null, value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected DestinationElement mEntrySD;
	#endregion
}
#endregion
}
#endregion
