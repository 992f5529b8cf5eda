/*
 * Wraps an action dictionary whose S entry Validate checks against one fixed name, with a required
 * TA annotation and an optional V entry. V may hold a number, a name, a string or another object.
 * The getter wraps the first three as a plain Element and anything else as a D3DViewElement, and
 * the setter branches the same way. TA and V are cached lazily in protected fields that ClearCache
 * resets. All three keys listed in GetRequiredEntries map to PDF10 in GetEntryVersion.
 */
#region WebAlvetor.ABCpdf14.Elements.GoTo3DViewActionElement
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements {
#region Class
/// <summary>
/// Represents a PDF GoTo3DView Action Element.
/// </summary>
public class GoTo3DViewActionElement : ActionElement {
	#region Constructors
	/// <summary>
	/// Creates an unattached GoTo3DViewActionElement element.
	/// </summary>
	public GoTo3DViewActionElement() {
	}
	/// <summary>
	/// Initializes a new instance of the GoTo3DViewActionElement class.
	/// </summary>
	public GoTo3DViewActionElement(Atom atom, IndirectObject host) : this() {
		// A failed Assign becomes an ArgumentException, so a returned instance is always bound to
		// the given atom and host.
		if(!Assign(atom, host)) {
			throw new ArgumentException(StringTable.Get(-420744256));
		}
	}
	/// <summary>
	/// Initializes a new instance of the GoTo3DViewActionElement class.
	/// </summary>
	public GoTo3DViewActionElement(IndirectObject obj) : this() {
		if(!Assign(obj)) {
			throw new ArgumentException(StringTable.Get(-420744436));
		}
	}
	/// <summary>
	/// Initializes a new instance of the GoTo3DViewActionElement class.
	/// </summary>
	public GoTo3DViewActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Default leaves Indirect unchanged. The new object is created through the host of
		// relation.
		if(options == CreationOptions.Indirect) { Indirect = true; }
		if(options == CreationOptions.Direct) { Indirect = false; }
		Create(relation.Host);
	}
	#endregion
	#region Cloning
	public override object Clone() {
		return Element.Clone<GoTo3DViewActionElement>(this, Indirect);
	}
	#endregion
	#region GetRequiredEntries
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// These three keys are the same ones Validate opens scopes for, in the same order.
		entries.AddRange(new string[] {StringTable.Get(-420750033), StringTable.Get(-420793170), StringTable.Get(-420746856)});
	}
	#endregion
	#region GetEntryVersion
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion version = base.GetEntryVersion(entry);
		// The base result wins, and a key matched by none of the three tests below stays
		// Unspecified.
		if(version != PDFVersion.Unspecified) { return version; }
		if(entry == StringTable.Get(-420750033)) {
		 	return PDFVersion.PDF10;
		}
		if(entry == StringTable.Get(-420793170)) {
		 	return PDFVersion.PDF10;
		}
		if(entry == StringTable.Get(-420746856)) {
		 	return PDFVersion.PDF10;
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
			// A missing S is reported only as missing, because the value comparison skips null.
			if(entryS != StringTable.Get(-420744087) && entryS != null) {
				validation.ReportIncorrectEntryValue(entryS);
			}
			#endregion
			#region TA
			validation.Start(StringTable.Get(-420793170));
			AnnotationElement entryTA = EntryTA;
			// A missing TA is reported, and validation then continues with V.
			if(entryTA == null) {
				validation.ReportMissingRequiredEntry();
			}
			if(entryTA != null) {
				entryTA.Validate(validation);
			}
			#endregion
			#region V
			validation.Start(StringTable.Get(-420746856));
			Element entryV = EntryV;
			if(entryV != null) {
				// Only a V whose atom is a name is compared with the five allowed names. Numbers,
				// strings and other objects skip this check.
				if(entryV.Atom is NameAtom) {
					string vAsName = ((NameAtom)entryV.Atom).Text;
					if(vAsName != StringTable.Get(-420757864)
						&& vAsName != StringTable.Get(-420805267)
						&& vAsName != StringTable.Get(-420743424)
						&& vAsName != StringTable.Get(-420773322)
						&& vAsName != StringTable.Get(-420743909)
						&& vAsName != null) {
						validation.ReportIncorrectEntryValue(vAsName);
					}
				}
			}
			if(entryV != null) {
				if(entryV != null) {
					// Every non-null V is validated as whatever element the getter produced,
					// including a name that was already checked above.
					entryV.Validate(validation);
				}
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
		mEntryTA = null;
		mEntryV = null;
	}
	#endregion
	#region EntryTA
	/// <summary>
	/// Gets or sets the value of the TA entry. The result is an AnnotationElement.
	/// </summary>
	public AnnotationElement EntryTA {
		get {
			if(mEntryTA == null) {
				// The autodetect factory lets the factory choose the concrete annotation element
				// type.
				mEntryTA = GetElement<AnnotationElement>(StringTable.Get(-420793170), false, ElementFactories.AutodetectFactory);
			}
			return mEntryTA;
		}
		set {
			mEntryTA = SetElement<AnnotationElement>(StringTable.Get(-420793170), false, ElementFactories.AutodetectFactory, value);
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AnnotationElement mEntryTA;
	#endregion
	#region EntryV
	/// <summary>
	/// Gets or sets the value of the V entry. The result is an Element.
	/// </summary>
	public Element EntryV {
		get {
			if(mEntryV == null) {
				// The raw atom is resolved through Host only to classify it. The plain Element is
				// built from the unresolved atom.
				Atom atom = DictAtom[StringTable.Get(-420746856)];
				Atom atomResolved = Host.Resolve(atom);
				// An absent entry leaves mEntryV null, so the lookup is retried on the next read.
				if(atomResolved != null) {
					if(atomResolved is NumAtom) {
						mEntryV = new Element(atom, Host);
					}
					else if(atomResolved is NameAtom) {
						mEntryV = new Element(atom, Host);
					}
					else if(atomResolved is StringAtom) {
						mEntryV = new Element(atom, Host);
					}
					else {
						// Any resolved value that is not a number, name or string, such as a
						// dictionary, is wrapped as a D3DViewElement.
						mEntryV = GetElement<D3DViewElement>(StringTable.Get(-420746856), false);
					}
				}
			}
			return mEntryV;
		}
		set {
			// The setter branches by value kind like the getter. A D3DViewElement is stored
			// without a factory, other non-null values use the autodetect factory, and null
			// removes the entry.
			if(value != null && value.Atom is NumAtom) {
				mEntryV = SetElement<Element>(StringTable.Get(-420746856), false, ElementFactories.AutodetectFactory, value);
			}
			else if(value != null && value.Atom is NameAtom) {
				mEntryV = SetElement<Element>(StringTable.Get(-420746856), false, ElementFactories.AutodetectFactory, value);
			}
			else if(value != null && value.Atom is StringAtom) {
				mEntryV = SetElement<Element>(StringTable.Get(-420746856), false, ElementFactories.AutodetectFactory, value);
			}
			else if(value is WebAlvetor.ABCpdf14.Elements.D3DViewElement) {
				mEntryV = SetElement<D3DViewElement>(StringTable.Get(-420746856), false, null, value as D3DViewElement);
			}
			else if(value != null) {
				mEntryV = SetElement<Element>(StringTable.Get(-420746856), false, ElementFactories.AutodetectFactory, value);
			}
			else {
				mEntryV = SetElement<Element>(StringTable.Get(-420746856), false, null, null);
			}
		}
	}
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryV;
	#endregion
}
#endregion
}
#endregion
