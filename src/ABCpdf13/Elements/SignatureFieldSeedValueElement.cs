using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
/// <summary>
/// Represents the signature field's seed value dictionary.
/// </summary>
public class SignatureFieldSeedValueElement : Element {
	/// <summary>
	/// Lazy loaded accessor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntrySubFilter;
	/// <summary>
	/// Lazy loaded accessor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryDigestMethod;
	/// <summary>
	/// Lazy loaded accessor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected CertificateSeedValueElement mEntryCert;
	/// <summary>
	/// Lazy loaded accessor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryReasons;
	/// <summary>
	/// Lazy loaded accessor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element mEntryMDP;
	/// <summary>
	/// Lazy loaded accessor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected SignatureFieldTimeStampElement mEntryTimeStamp;
	/// <summary>
	/// Lazy loaded accessor.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryLegalAttestation;

	/// <summary>
	/// Creates a new tag.
	/// </summary>
	public SignatureFieldSeedValueElement() : base() {
		// Seed value dictionaries default to indirect objects unless the relation constructor is
		// given Direct.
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
	public SignatureFieldSeedValueElement(Atom atom, IndirectObject host) : this() {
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
	public SignatureFieldSeedValueElement(IndirectObject obj) : this() {
		if (!Assign(obj))
			throw new ArgumentException(FromGlyphs("Bad typeArg"));
	}

	/// <summary>
	/// Creates a new element linked to the specified relation.
	/// </summary>
	/// <param name="relation">The object that will own this element.</param>
	/// <param name="options">Whether to make the element indirect.</param>
	public SignatureFieldSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect)
			Indirect = true;
		if (options == CreationOptions.Direct)
			Indirect = false;
		Create(relation.Host);
	}

	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:Assign(Atom,IndirectObject)"]/*'/>
	public override bool Assign(Atom atom, IndirectObject host) {
		return base.Assign(atom, host) && Atom is DictAtom;
	}
	
	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:Clone"]/*'/>
	public override object Clone() {
		return Clone<SignatureFieldSeedValueElement>(this, Indirect);
	}

	/// <summary>
	/// Determines which version of PDF is required to support an entry.
	/// </summary>
	/// <param name="entry">The entry.</param>
	/// <returns>The PDF version.</returns>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion res = base.GetEntryVersion(entry);
		if (res != 0) return res;
		switch (entry) {
		case "Type":
			res = PDFVersion.PDF10;
			break;
		case "Filter":
			res = PDFVersion.PDF10;
			break;
		case "SubFilter":
			res = PDFVersion.PDF10;
			break;
		case "DigestMethod":
			res = PDFVersion.PDF12;
			// The base version is PDF 1.2; if any listed method is MD5, the deprecated-in-2.0 flag
			// is added once and the search stops.
			if (EntryDigestMethod != null) {
				foreach (string k in EntryDigestMethod) {
					if (k != "MD5") continue;
					res |= PDFVersion.PDF20Deprecated;
					break;
				}
			}
			break;
		case "Cert":
			res = PDFVersion.PDF10;
			break;
		case "Reasons":
			res = PDFVersion.PDF10;
			break;
		case "LegalAttestation":
			res = PDFVersion.PDF16;
			break;
		case "AddRevInfo":
			res = PDFVersion.PDF17;
			break;
		case "MDP":
			res = PDFVersion.PDF16;
			break;
		case "TimeStamp":
			res = PDFVersion.PDF16;
			break;
		case "LockDocument":
			res = PDFVersion.PDF17Extension3;
			break;
		case "AppearanceFilter":
			res = PDFVersion.PDF17Extension3;
			break;
		case "Ff":
			res = PDFVersion.PDF10;
			break;
		case "V":
			res = PDFVersion.PDF10;
			break;
		}
		// Keys not in the switch return zero.
		return res;
	}
	
	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:Validate(Validation)"]/*'/>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// Nested elements validated below receive the same Validation object, while the array
			// accessors use this context.
			ValidationContext = validation;
			validation.Start(FromGlyphs("Type"));
			string type = EntryType;
			switch (type) {
			case "SV":
				break;
			default:
				// Only a present Type other than SV is reported.
				if (type != null) validation.ReportIncorrectEntryValue(type);
				break;
			}
			validation.Start(FromGlyphs("Filter"));
			// Filter and SubFilter are read so that read errors are caught, but their values are
			// not checked.
			string filter = EntryFilter;
			validation.Start(FromGlyphs("SubFilter"));
			IList<string> a = EntrySubFilter;
			if (a != null) {
				int count = a.Count;
				try {
					mEntrySubFilter.ValidationContext = ValidationContext;
					for (int i = 0; i < count; i++) {
						string item = a[i];
					}
				}
				finally {
					mEntrySubFilter.ValidationContext = null;
				}
			}
			validation.Start(FromGlyphs("DigestMethod"));
			IList<string> digestMethod = EntryDigestMethod;
			if (digestMethod != null) {
				int count = digestMethod.Count;
				try {
					// The context is set on the cached wrapper, which exists because
					// EntryDigestMethod was just read.
					mEntryDigestMethod.ValidationContext = ValidationContext;
					for (int i = 0; i < count; i++) {
						string item = digestMethod[i];
						// MD5 is not in this list, so it is reported as incorrect here, unlike in
						// the signature reference dictionary.
						switch (item) {
						case "SHA1":
						case "SHA256":
						case "SHA384":
						case "SHA512":
						case "RIPEMD160":
							break;
						default:
							if (item != null) validation.ReportIncorrectEntryValue(item);
							break;
						}
					}
				}
				finally {
					mEntryDigestMethod.ValidationContext = null;
				}
			}
			validation.Start(FromGlyphs("Cert"));
			CertificateSeedValueElement cert = EntryCert;
			if (cert != null) {
				// Sub-dictionaries validate themselves and report under the same Validation
				// object.
				cert.Validate(validation);
			}
			validation.Start(FromGlyphs("Reasons"));
			IList<string> reasons = EntryReasons;
			if (reasons != null) {
				int count = reasons.Count;
				try {
					mEntryReasons.ValidationContext = ValidationContext;
					for (int i = 0; i < count; i++) {
						string item = reasons[i];
					}
				}
				finally {
					mEntryReasons.ValidationContext = null;
				}
			}
			validation.Start(FromGlyphs("MDP"));
			Element mdp = EntryMDP;
			if (mdp != null) {
				mdp.Validate(validation);
			}
			validation.Start(FromGlyphs("TimeStamp"));
			SignatureFieldTimeStampElement timeStamp = EntryTimeStamp;
			if (timeStamp != null) {
				timeStamp.Validate(validation);
			}
			validation.Start(FromGlyphs("LegalAttestation"));
			IList<string> legalAttestation = EntryLegalAttestation;
			if (legalAttestation != null) {
				int count = legalAttestation.Count;
				try {
					mEntryLegalAttestation.ValidationContext = ValidationContext;
					for (int i = 0; i < count; i++) {
						string item = legalAttestation[i];
					}
				}
				finally {
					mEntryLegalAttestation.ValidationContext = null;
				}
			}
			validation.Start(FromGlyphs("AddRevInfo"));
			bool? addRevInfo = EntryAddRevInfo;
			validation.Start(FromGlyphs("LockDocument"));
			string lockDocument = EntryLockDocument;
			// LockDocument is read as a name, so true, false and auto are compared as strings, not
			// booleans.
			switch (lockDocument) {
			case "true":
			case "false":
			case "auto":
				break;
			default:
				if (lockDocument != null) validation.ReportIncorrectEntryValue(lockDocument);
				break;
			}
			validation.Start(FromGlyphs("AppearanceFilter"));
			string appearanceFilter = EntryAppearanceFilter;
			validation.Start(FromGlyphs("Ff"));
			// A missing Ff is treated as zero.
			int ff = EntryFf ?? 0;
			validation.Start(FromGlyphs("V"));
			double? v = EntryV;
		}
		catch(Exception e) {
			validation.ReportException(this, e);
		}
		finally {
			// Cleared on every path so later array reads outside validation carry no context.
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
	/// Gets or sets this element's <c>Filter</c> entry.
	/// </summary>
	public string EntryFilter {
		get { return GetName(FromGlyphs("Filter")); }
		set { SetName(FromGlyphs("Filter"), value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>SubFilter</c> entry.
	/// </summary>
	public IList<string> EntrySubFilter {
		// SubFilter and DigestMethod hold names, while Reasons and LegalAttestation hold strings.
		get { if (mEntrySubFilter == null) mEntrySubFilter = GetAtomicArrayElement<string>(FromGlyphs("SubFilter"), false, AtomicTypes.Names); return mEntrySubFilter; }
		set { mEntrySubFilter = SetAtomicArrayElement<string>(FromGlyphs("SubFilter"), AtomicTypes.Names, mEntrySubFilter, value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>DigestMethod</c> entry.
	/// </summary>
	public IList<string> EntryDigestMethod {
		get { if (mEntryDigestMethod == null) mEntryDigestMethod = GetAtomicArrayElement<string>(FromGlyphs("DigestMethod"), false, AtomicTypes.Names); return mEntryDigestMethod; }
		set { mEntryDigestMethod = SetAtomicArrayElement<string>(FromGlyphs("DigestMethod"), AtomicTypes.Names, mEntryDigestMethod, value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>Cert</c> entry.
	/// </summary>
	public CertificateSeedValueElement EntryCert {
		get { if (mEntryCert == null) mEntryCert = GetElement<CertificateSeedValueElement>(FromGlyphs("Cert"), false, null); return mEntryCert; }
		set { mEntryCert = SetElement<CertificateSeedValueElement>(FromGlyphs("Cert"), false, null, value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>Reasons</c> entry.
	/// </summary>
	public IList<string> EntryReasons {
		get { if (mEntryReasons == null) mEntryReasons = GetAtomicArrayElement<string>(FromGlyphs("Reasons"), false, AtomicTypes.Strings); return mEntryReasons; }
		set { mEntryReasons = SetAtomicArrayElement<string>(FromGlyphs("Reasons"), AtomicTypes.Strings, mEntryReasons, value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>MDP</c> entry.
	/// </summary>
	public Element EntryMDP {
		get { if (mEntryMDP == null) mEntryMDP = GetElement<Element>(FromGlyphs("MDP"), false, null); return mEntryMDP; }
		set { mEntryMDP = SetElement<Element>(FromGlyphs("MDP"), false, null, value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>TimeStamp</c> entry.
	/// </summary>
	public SignatureFieldTimeStampElement EntryTimeStamp {
		get { if (mEntryTimeStamp == null) mEntryTimeStamp = GetElement<SignatureFieldTimeStampElement>(FromGlyphs("TimeStamp"), false, null); return mEntryTimeStamp; }
		set { mEntryTimeStamp = SetElement<SignatureFieldTimeStampElement>(FromGlyphs("TimeStamp"), false, null, value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>LegalAttestation</c> entry.
	/// </summary>
	public IList<string> EntryLegalAttestation {
		get { if (mEntryLegalAttestation == null) mEntryLegalAttestation = GetAtomicArrayElement<string>(FromGlyphs("LegalAttestation"), false, AtomicTypes.Strings); return mEntryLegalAttestation; }
		set { mEntryLegalAttestation = SetAtomicArrayElement<string>(FromGlyphs("LegalAttestation"), AtomicTypes.Strings, mEntryLegalAttestation, value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>AddRevInfo</c> entry.
	/// </summary>
	public bool? EntryAddRevInfo {
		get { return GetBool(FromGlyphs("AddRevInfo")); }
		set { SetBool(FromGlyphs("AddRevInfo"), value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>LockDocument</c> entry.
	/// </summary>
	public string EntryLockDocument {
		get { return GetName(FromGlyphs("LockDocument")); }
		set { SetName(FromGlyphs("LockDocument"), value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>AppearanceFilter</c> entry.
	/// </summary>
	public string EntryAppearanceFilter {
		// AppearanceFilter is a string, not a name, unlike Filter.
		get { return GetString(FromGlyphs("AppearanceFilter")); }
		set { SetString(FromGlyphs("AppearanceFilter"), value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>Ff</c> entry.
	/// </summary>
	public int? EntryFf {
		get { return GetNum(FromGlyphs("Ff")); }
		set { SetNum(FromGlyphs("Ff"), value); }
	}
	
	/// <summary>
	/// Gets or sets this element's <c>V</c> entry.
	/// </summary>
	public double? EntryV {
		get { return GetReal(FromGlyphs("V")); }
		set { SetReal(FromGlyphs("V"), value); }
	}

	/// <include file='CommonDoc.xml' path='//CommonDoc/*[@name="M:ClearCache"]/*'/>
	public override void ClearCache() {
		base.ClearCache();
		// Every lazily cached child is reset so that edits to the underlying dictionary become
		// visible.
		mEntrySubFilter = null;
		mEntryDigestMethod = null;
		mEntryCert = null;
		mEntryReasons = null;
		mEntryMDP = null;
		mEntryTimeStamp = null;
		mEntryLegalAttestation = null;
	}
}
}
