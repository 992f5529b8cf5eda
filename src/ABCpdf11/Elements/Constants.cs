/*
 * Wraps a stream object whose dictionary holds cross-reference entries, and exposes those entries
 * as typed properties. Constructors build or adopt the underlying stream, and Assign accepts only
 * dictionary atoms. Array and element properties are read once and cached in protected fields
 * until ClearCache drops them, while the name and number properties read the dictionary each time.
 * GetEntryVersion and GetRequiredEntries report per-key metadata, and Validate walks each key in
 * turn, reporting problems into the Validation it is given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	public class CrossReferenceStreamElement : Element {

		/// <summary>
		/// Initializes an empty element. 
		/// </summary>
		public CrossReferenceStreamElement()
			: base() {
			// Every constructor chains here, so elements start indirect unless the CreationOptions
			// overload later turns this off.
			Indirect = true;
		}

		/// <summary>
		/// Initializes the element based on existing portion of the object model. 
		/// </summary>
		public CrossReferenceStreamElement(Atom atom, IndirectObject host)
			: this() {
			// Assign returning false means the atom is not a usable dictionary, so construction
			// fails instead of producing a half-bound element.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkh(-420744256));
			}
		}

		/// <summary>
		/// Initializes the element based on an existing indirect object. 
		/// </summary>
		public CrossReferenceStreamElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkh(-420744436));
			}
		}

		/// <summary>
		/// Initializes an empty element for the same file as relation. Element is indirect unless CreationOptions specify otherwise. 
		/// </summary>
		public CrossReferenceStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// CreationOptions.Default matches neither test and keeps the indirect default set by
			// this().
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// Only relation.Host is used, so the new stream joins the relation's file but is not
			// linked to the relation itself.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a new empty element and adds it to the host. 
		/// </summary>
		protected override void Create(IndirectObject host) {
			// A fresh StreamObject is created in the host's Soup, then bound through Assign.
			Assign(new StreamObject(host.Soup));
		}

		/// <summary>
		/// Associates the new atom with the host. Returns false if atom does not have the correct type, or can not otherwise be used. 
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The DictAtom check runs only after the base assignment succeeds, because && stops at
			// the first false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone() {
			// The current Indirect flag is passed through, so a clone stays direct or indirect
			// like its source.
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Seven keys are appended after the base entries; the keys read by EntryIndex and
			// EntryInfo are not among them.
			entries.AddRange(new string[]{am.bkh(-420760090), am.bkh(-420745463), am.bkh(-420805408), am.bkh(-420754843), am.bkh(-420805409), am.bkh(-420805430), am.bkh(-420805436)});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			// Version lookup falls back in order: base class, then the stream element, then the
			// key table below.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return version;
			}
			var streamElement = StreamElement;
			if (streamElement != null) {
				version = streamElement.GetEntryVersion(entry);
				if (version != PDFVersion.Unknown) {
					return version;
				}
			}
			// None of these tests has an else, so a key that matches nothing leaves version as
			// Unknown from the earlier lookups.
			if (entry == am.bkh(-420760090)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420745463)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420805592)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420805408)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420754843)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420805409)) {
				version = PDFVersion.PDF10;
			}
			// The keys behind EntryEncrypt and EntryID map to PDF11; the other listed keys map to
			// PDF10.
			if (entry == am.bkh(-420805430)) {
				version = PDFVersion.PDF11;
			}
			if (entry == am.bkh(-420805571)) {
				version = PDFVersion.PDF10;
			}
			if (entry == am.bkh(-420805436)) {
				version = PDFVersion.PDF11;
			}
			return version;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryIndex;
		public IList<int> EntryIndex {
			get {
				// The array wrapper is fetched only on first read and reused until ClearCache or
				// the setter replaces it.
				if (mEntryIndex == null) {
					mEntryIndex = (AtomicArrayElement<int>)GetAtomicArrayElement<int>(am.bkh(-420805592), false, AtomicTypes.Numbers);
				}
				return mEntryIndex;
			}
			set {
				// The current cached wrapper is handed to the setter, and whatever it returns
				// becomes the new cache.
				mEntryIndex = (AtomicArrayElement<int>)SetAtomicArrayElement<int>(am.bkh(-420805592), AtomicTypes.Numbers, mEntryIndex, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryW;
		public IList<int> EntryW {
			get {
				if (mEntryW == null) {
					mEntryW = (AtomicArrayElement<int>)GetAtomicArrayElement<int>(am.bkh(-420754843), false, AtomicTypes.Numbers);
				}
				return mEntryW;
			}
			set {
				mEntryW = (AtomicArrayElement<int>)SetAtomicArrayElement<int>(am.bkh(-420754843), AtomicTypes.Numbers, mEntryW, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CatalogElement mEntryRoot;
		public CatalogElement EntryRoot {
			get {
				if (mEntryRoot == null) {
					// Root and Info are fetched with true as the second argument, unlike Encrypt;
					// Validate also requires both of those to be indirect references.
					mEntryRoot = (CatalogElement)GetElement<CatalogElement>(am.bkh(-420805409), true, null);
				}
				return mEntryRoot;
			}
			set {
				mEntryRoot = (CatalogElement)SetElement<CatalogElement>(am.bkh(-420805409), true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncryptionElement mEntryEncrypt;
		public EncryptionElement EntryEncrypt {
			get {
				if (mEntryEncrypt == null) {
					// Encrypt goes through ElementFactories.EncryptionElementFromAtom to build its
					// element, where Root and Info pass null.
					mEntryEncrypt = (EncryptionElement)GetElement<EncryptionElement>(am.bkh(-420805430), false, ElementFactories.EncryptionElementFromAtom);
				}
				return mEntryEncrypt;
			}
			set {
				mEntryEncrypt = (EncryptionElement)SetElement<EncryptionElement>(am.bkh(-420805430), false, ElementFactories.EncryptionElementFromAtom, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryInfo;
		public DocumentInformationElement EntryInfo {
			get {
				if (mEntryInfo == null) {
					mEntryInfo = (DocumentInformationElement)GetElement<DocumentInformationElement>(am.bkh(-420805571), true, null);
				}
				return mEntryInfo;
			}
			set {
				mEntryInfo = (DocumentInformationElement)SetElement<DocumentInformationElement>(am.bkh(-420805571), true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		public IList<string> EntryID {
			get {
				if (mEntryID == null) {
					mEntryID = (AtomicArrayElement<string>)GetAtomicArrayElement<string>(am.bkh(-420805436), false, AtomicTypes.Strings);
				}
				return mEntryID;
			}
			set {
				mEntryID = (AtomicArrayElement<string>)SetAtomicArrayElement<string>(am.bkh(-420805436), AtomicTypes.Strings, mEntryID, value);
			}
		}
		public StreamElement StreamElement {
			get {
				// Not cached, so each read calls GetStreamElement again; Validate and
				// GetEntryVersion each read it once per call.
				return GetStreamElement();
			}
		}
		public string EntryType {
			get {
				// Type, Size and Prev have no cache field and always read or write the dictionary
				// directly.
				return GetName(am.bkh(-420760090));
			}
			set {
				SetName(am.bkh(-420760090), value);
			}
		}
		public int? EntrySize {
			get {
				return GetNum(am.bkh(-420745463));
			}
			set {
				SetNum(am.bkh(-420745463), value);
			}
		}
		public int? EntryPrev {
			get {
				return GetNum(am.bkh(-420805408));
			}
			set {
				SetNum(am.bkh(-420805408), value);
			}
		}
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext reset even when Start declines.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				// Set after base.Validate so the checks below, and the arrays they touch, report
				// into this validation.
				ValidationContext = validation;

				StreamElement streamElement = StreamElement;
				if (streamElement != null) {
					streamElement.Validate(validation);
				}
				else {
					// A missing stream element is reported as a missing required entry, but
					// validation still continues with the keys.
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkh(-420760090));
				var EntryType = this.EntryType;
				if (EntryType == null) {
					validation.ReportMissingRequiredEntry();
				}
				// A null Type was already reported as missing, so only a non-null value other than
				// the expected name counts as incorrect.
				if (EntryType != am.bkh(-420805596) && EntryType != null) {
					validation.ReportIncorrectEntryValue(EntryType);
				}

				validation.Start(am.bkh(-420745463));
				if (!EntrySize.HasValue) {
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkh(-420805592));
				var EntryIndex = this.EntryIndex;
				if (EntryIndex != null) {
					var indexCount = EntryIndex.Count;
					try {
						// Each element is read while the array carries this validation's context;
						// the finally block clears it even if a read throws.
						mEntryIndex.ValidationContext = ValidationContext;
						for (var i = 0; i < indexCount; i++) {
							var ea = EntryIndex[i];
						}
					}
					finally {
						mEntryIndex.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420805408));
				// Prev is read but has no check; a missing value is allowed.
				var EntryPrev = this.EntryPrev;

				validation.Start(am.bkh(-420754843));
				var EntryW = this.EntryW;
				if (EntryW == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (EntryW != null) {
					var wCount = EntryW.Count;
					try {
						mEntryW.ValidationContext = ValidationContext;
						for (var i = 0; i < wCount; i++) {
							var ea = EntryW[i];
						}
					}
					finally {
						mEntryW.ValidationContext = null;
					}
				}

				validation.Start(am.bkh(-420805409));
				var EntryRoot = this.EntryRoot;
				if (EntryRoot == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (EntryRoot != null) {
					// Root must be referenced indirectly; a direct dictionary here is reported,
					// and its contents are still validated.
					if (EntryRoot.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					EntryRoot.Validate(validation);
				}

				validation.Start(am.bkh(-420805430));
				var EntryEncrypt = this.EntryEncrypt;
				if (EntryEncrypt != null) {
					EntryEncrypt.Validate(validation);
				}

				validation.Start(am.bkh(-420805571));
				var EntryInfo = this.EntryInfo;
				if (EntryInfo != null) {
					if (EntryInfo.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}
					EntryInfo.Validate(validation);
				}

				validation.Start(am.bkh(-420805436));
				var EntryID = this.EntryID;
				if (EntryID != null) {
					var idCount = EntryID.Count;
					// ID needs exactly two entries; for example, three strings report expected 2,
					// found 3, and all three are still read.
					if (idCount != 2) {
						validation.ReportIncorrectNumberOfEntries(2, idCount);
					}
					try {
						mEntryID.ValidationContext = ValidationContext;
						for (var i = 0; i < idCount; i++) {
							var ea = EntryID[i];
						}
					}
					finally {
						mEntryID.ValidationContext = null;
					}
				}
			}
			catch (Exception e) {
				// Any exception is recorded against this element instead of propagating, so one
				// bad key does not abort the caller's validation.
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public override void ClearCache() {
			base.ClearCache();
			// Clearing these fields makes the next property read fetch fresh wrappers from the
			// dictionary.
			mEntryIndex = null;
			mEntryW = null;
			mEntryRoot = null;
			mEntryEncrypt = null;
			mEntryInfo = null;
			mEntryID = null;
		}

		/// <summary>
		/// Holds a single static Factory slot shared by every instance of this element type, not
		/// one per object.
		/// </summary>
		private static class FactoryCache {
			public static Factory CachedFactory;
		}
	}

}
