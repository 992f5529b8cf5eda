using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
/// <summary>
/// Represents a signature field's lock dictionary.
/// </summary>
public class SignatureFieldLockElement : Element {
	/// <summary>
	/// Lazy loaded accessor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryFields;

	/// <summary>
	/// Creates a new tag.
	/// </summary>
	public SignatureFieldLockElement() : base() {
		// New lock dictionaries default to indirect objects; the relation constructor may override
		// this before Create runs.
		Indirect = true;
	}

	/// <summary>
	/// Initializes a new instance of the element class.
	/// </summary>
	/// <param name="atom">The contents of the element.</param>
	/// <param name="host">The object associated with the element.</param>
	/// <exception cref="System.ArgumentException">
	/// If the element cannot be initialized from the given atom.
	/// </exception>
	public SignatureFieldLockElement(Atom atom, IndirectObject host) : this() {
		// Assign fails when the atom is not a dictionary, so a lock element never wraps any other
		// atom type.
		if (!Assign(atom, host))
			throw new ArgumentException(FromGlyphs("Bad comb"));
	}

	/// <summary>
	/// Initializes a new instance of the element class.
	/// </summary>
	/// <param name="obj">The indirect object associated with the element.</param>
	/// <exception cref="System.ArgumentException">
	/// If the object's value is not suitable for the element.
	/// </exception>
	public SignatureFieldLockElement(IndirectObject obj) : this() {
		if (!Assign(obj))
			throw new ArgumentException(FromGlyphs("Bad typeArg"));
	}

	/// <summary>
	/// Creates a new element linked to the specified relation.
	/// </summary>
	/// <param name="relation">The object that will own this element.</param>
	/// <param name="options">Whether to make the element indirect.</param>
	public SignatureFieldLockElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Default leaves the indirect setting from the parameterless constructor, which is true
		// for this type.
		if (options == CreationOptions.Indirect)
			Indirect = true;
		if (options == CreationOptions.Direct)
			Indirect = false;
		Create(relation.Host);
	}

	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:Assign(Atom,IndirectObject)"]/*'/>
	public override bool Assign(Atom atom, IndirectObject host) {
		// The base assignment must succeed first, since Atom is only meaningful once it has been
		// set.
		return base.Assign(atom, host) && Atom is DictAtom;
	}
	
	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:Clone"]/*'/>
	public override object Clone() {
		return Clone<SignatureFieldLockElement>(this, Indirect);
	}

	/// <summary>
	/// Adds to a list this element's entries that require validation.
	/// </summary>
	/// <param name="entries">The list of entries.</param>
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// A and F are listed as the entries that require validation; Validate only reports A when
		// it is missing.
		entries.AddRange(new string[] { FromGlyphs("A"), FromGlyphs("F") });
	}

	/// <summary>
	/// Determines which version of PDF is required to support an entry.
	/// </summary>
	/// <param name="entry">The entry.</param>
	/// <returns>The PDF version.</returns>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion res = base.GetEntryVersion(entry);
		// A nonzero version from the base class takes precedence, so the entries below only cover
		// keys the base does not know.
		if (res != 0) return res;
		if (entry == FromGlyphs("Type")) res = PDFVersion.PDF10;
		else if (entry == FromGlyphs("A")) res = PDFVersion.PDF10;
		else if (entry == FromGlyphs("F")) res = PDFVersion.PDF10;
		else if (entry == FromGlyphs("P")) res = PDFVersion.PDF17Extension3;
		// An unknown entry returns zero.
		return res;
	}
	
	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:Validate(Validation)"]/*'/>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// Set after the base validation so that array accessors can pick up this context while
			// their items are read.
			ValidationContext = validation;
			validation.Start(FromGlyphs("Type"));
			string type = EntryType;
			switch (type) {
			case "SigFieldLock":
				break;
			default:
				// A missing Type is accepted; only a present value other than SigFieldLock is reported.
				if (type != null) validation.ReportIncorrectEntryValue(type);
				break;
			}
			validation.Start(FromGlyphs("A"));
			string action = EntryAction;
			// A missing A is reported once as missing; the switch below skips the null case, so it
			// is not also reported as incorrect.
			if (action == null) {
				validation.ReportMissingRequiredEntry();
			}
			switch (action) {
			case "All":
			case "Include":
			case "Exclude":
				break;
			default:
				if (action != null) validation.ReportIncorrectEntryValue(action);
				break;
			}
			validation.Start(FromGlyphs("F"));
			IList<string> fields = EntryFields;
			if (fields != null) {
				int count = fields.Count;
				try {
					// The context is attached only while items are read and is always cleared in
					// the finally block, even when reading throws.
					mEntryFields.ValidationContext = ValidationContext;
					for (int i = 0; i < count; i++) {
						string item = fields[i];
					}
				}
				finally {
					mEntryFields.ValidationContext = null;
				}
			}
			validation.Start(FromGlyphs("P"));
			int? p = EntryP;
			// A lifted comparison with a null P is false, so an absent P is never reported; only
			// values outside 1 to 3 are.
			if (p < 1) validation.ReportIncorrectEntryValue(p.ToString());
			if (p > 3) validation.ReportIncorrectEntryValue(p.ToString());
		}
		catch(Exception e) {
			validation.ReportException(this, e);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	/// <summary>
	/// Gets or sets this element's <c>Type</c> entry.
	/// </summary>
	public string EntryType {
		get { return GetName(FromGlyphs("Type")); }
		set { SetName(FromGlyphs("Type"), value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>A</c> entry.
	/// </summary>
	public string EntryAction {
		get { return GetName(FromGlyphs("A")); }
		set { SetName(FromGlyphs("A"), value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>F</c> entry.
	/// </summary>
	public IList<string> EntryFields {
		// The array wrapper is created on first access and cached until ClearCache.
		get { if (mEntryFields == null) mEntryFields = GetAtomicArrayElement<string>(FromGlyphs("F"), false, AtomicTypes.Strings); return mEntryFields; }
		set { mEntryFields = SetAtomicArrayElement<string>(FromGlyphs("F"), AtomicTypes.Strings, mEntryFields, value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>P</c> entry.
	/// </summary>
	public int? EntryP {
		get { return GetNum(FromGlyphs("P")); }
		set { SetNum(FromGlyphs("P"), value); }
	}

	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:ClearCache"]/*'/>
	public override void ClearCache() {
		base.ClearCache();
		// Cached wrappers must be dropped so the next access rereads the dictionary.
		mEntryFields = null;
	}
}
}
