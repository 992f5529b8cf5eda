/*
 * Wraps a dictionary atom whose many entries are exposed as typed properties: names, strings,
 * numbers, a boolean, name or string arrays, and nested elements. Array and nested-element
 * properties are fetched lazily and cached in protected fields, and ClearCache drops those caches.
 * GetEntryVersion maps each key to a PDFVersion, and for the digest method key it inspects the
 * array's contents. Validate visits every key in turn, checking the allowed names for some of
 * them. It hands EntryCert, EntryMDP and EntryTimeStamp to their own Validate with the same
 * Validation.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	public class SignatureFieldSeedValueElement : Element {
		/// <summary>
		/// Defaults to an indirect object; the relation constructor may switch it to direct.
		/// </summary>
		public SignatureFieldSeedValueElement() {
			Indirect = true;
		}
		public SignatureFieldSeedValueElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		public SignatureFieldSeedValueElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Indirect keeps true under Default. The new element is created in relation's host.
		/// </summary>
		public SignatureFieldSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Only a DictAtom is accepted, and the atom and object constructors throw
		/// ArgumentException on a false result.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<SignatureFieldSeedValueElement>(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry) {
			// The base result wins unless it is PDF10, and unlisted keys stay at PDF10. For
			// example, the key used by EntryLockDocument returns PDF17Extension3.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.PDF10)
				return v;
			if (entry == am.bkh(-420760090))
				v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420792930))
				v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420792684))
				v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420785888)) {
				// Starts at PDF12 and gains PDF20Deprecated by bitwise OR if any array item equals
				// the first name that Validate accepts for this key. The loop stops at that first
				// match. Reading EntryDigestMethod here also fills its cache.
				v = PDFVersion.PDF12;
				if (EntryDigestMethod != null) {
					foreach (string name in EntryDigestMethod) {
						if (name == am.bkh(-420785491)) {
							v |= PDFVersion.PDF20Deprecated;
							break;
						}
					}
				}
			}
			else if (entry == am.bkh(-420792333))
				v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420785798))
				v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420785804))
				v = PDFVersion.PDF16;
			else if (entry == am.bkh(-420785872))
				v = PDFVersion.PDF16;
			else if (entry == am.bkh(-420785822))
				v = PDFVersion.PDF16;
			else if (entry == am.bkh(-420785476))
				v = PDFVersion.PDF17;
			else if (entry == am.bkh(-420785897))
				v = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420785835))
				v = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420745576))
				v = PDFVersion.PDF10;
			else if (entry == am.bkh(-420746856))
				v = PDFVersion.PDF10;
			return v;
		}

		public override void Validate(Validation validation) {
			try {
				// The finally still runs after this return, so Finish always pairs with
				// Start(this).
				if (!validation.Start(this))
					return;
				// test the base class
				base.Validate(validation);
				// Set only after base.Validate has run, and cleared again in the finally block.
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				// the type
				string type = EntryType;
				if (type == am.bkh(-420793618))
					; // ok
				else if (type == null)
					; // ignore
				else
					validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkh(-420792930));
				// ignore the filter
				string filter = EntryFilter;
				validation.Start(am.bkh(-420792684));
				// ignore the sub filter
				IList<string> subFilter = EntrySubFilter;
				if (subFilter != null) {
					int nsubFilter = subFilter.Count;
					// The wrapper carries the current validation while each item is read, and the
					// finally clears it even when a read throws.
					try {
						mEntrySubFilter.ValidationContext = ValidationContext;
						for (int f = 0; f < nsubFilter; ++f)
							_ = subFilter[f];
					}
					finally {
						mEntrySubFilter.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420785888));
				// the digest method
				IList<string> method = EntryDigestMethod;
				if (method != null) {
					int nmethod = method.Count;
					try {
						mEntryDigestMethod.ValidationContext = ValidationContext;
						// Five names are accepted. A null item is ignored, and any other name is
						// reported by its value.
						for (int f = 0; f < nmethod; ++f) {
							string name = method[f];
							if (name == am.bkh(-420785491))
								; // ok
							else if (name == am.bkh(-420785512))
								; // ok
							else if (name == am.bkh(-420785515))
								; // ok
							else if (name == am.bkh(-420785530))
								; // ok
							else if (name == am.bkh(-420785421))
								; // ok
							else if (name == null)
								; // ignore
							else
								validation.ReportIncorrectEntryValue(name);
						}
					}
					finally {
						mEntryDigestMethod.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420792333));
				// the Cert
				CertificateSeedValueElement cert = EntryCert;
				// Nested elements are validated recursively with the same Validation, so their
				// Start(this)/Finish pairs nest inside this element's pair.
				if (cert != null)
					cert.Validate(validation);
				validation.Start(am.bkh(-420785798));
				// ignore the Reasons
				IList<string> reasons = EntryReasons;
				if (reasons != null) {
					int nreasons = reasons.Count;
					try {
						mEntryReasons.ValidationContext = ValidationContext;
						for (int f = 0; f < nreasons; ++f)
							_ = reasons[f];
					}
					finally {
						mEntryReasons.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420785804));
				// the MDP
				Element mdp = EntryMDP;
				// Because EntryMDP is typed as a plain Element, whatever Validate its runtime type
				// has is the one that runs.
				if (mdp != null)
					mdp.Validate(validation);
				validation.Start(am.bkh(-420785872));
				// the time stamp
				SignatureFieldTimeStampElement timestamp = EntryTimeStamp;
				if (timestamp != null)
					timestamp.Validate(validation);
				validation.Start(am.bkh(-420785822));
				// ignore the legal attestation
				IList<string> legalAttestation = EntryLegalAttestation;
				if (legalAttestation != null) {
					int nlegalAttestation = legalAttestation.Count;
					try {
						mEntryLegalAttestation.ValidationContext = ValidationContext;
						for (int f = 0; f < nlegalAttestation; ++f)
							_ = legalAttestation[f];
					}
					finally {
						mEntryLegalAttestation.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420785476));
				// ignore AddRevInfo
				bool? addRevInfo = EntryAddRevInfo;
				validation.Start(am.bkh(-420785897));
				// the lock document
				string lockDocument = EntryLockDocument;
				// Three names are accepted, and an absent entry is not reported.
				if (lockDocument == am.bkh(-420760384))
					; // ok
				else if (lockDocument == am.bkh(-420760513))
					; // ok
				else if (lockDocument == am.bkh(-420785437))
					; // ok
				else if (lockDocument == null)
					; // ignore
				else
					validation.ReportIncorrectEntryValue(lockDocument);
				validation.Start(am.bkh(-420785835));
				// ignore the appearance filter
				string appearanceFilter = EntryAppearanceFilter;
				validation.Start(am.bkh(-420745576));
				// ignore the flags
				int? ff = EntryFf;
				validation.Start(am.bkh(-420746856));
				// ignore the value
				double? v = EntryV;
				// done
			}
			catch (Exception e) {
				// An exception from any step, including nested Validate calls that escape, ends
				// the remaining checks here.
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		// key accessors
		public string EntryType {
			get {
				return GetName(am.bkh(-420760090));
			}
			set {
				SetName(am.bkh(-420760090), value);
			}
		}
		public string EntryFilter {
			get {
				return GetName(am.bkh(-420792930));
			}
			set {
				SetName(am.bkh(-420792930), value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySubFilter;
		public IList<string> EntrySubFilter {
			// get the array
			get {
				if (mEntrySubFilter == null)
					mEntrySubFilter = GetAtomicArrayElement<string>(am.bkh(-420792684), false, AtomicTypes.Names);
				return mEntrySubFilter;
			}
			// set the array
			set {
				mEntrySubFilter = SetAtomicArrayElement(am.bkh(-420792684), AtomicTypes.Names, mEntrySubFilter, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryDigestMethod;
		public IList<string> EntryDigestMethod {
			// get the array
			get {
				if (mEntryDigestMethod == null)
					mEntryDigestMethod = GetAtomicArrayElement<string>(am.bkh(-420785888), false, AtomicTypes.Names);
				return mEntryDigestMethod;
			}
			// set the array
			set {
				mEntryDigestMethod = SetAtomicArrayElement(am.bkh(-420785888), AtomicTypes.Names, mEntryDigestMethod, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CertificateSeedValueElement mEntryCert;
		public CertificateSeedValueElement EntryCert {
			get {
				// Cached like the arrays, and GetElement is given no factory, so no subclass is
				// chosen by content.
				if (mEntryCert == null)
					mEntryCert = GetElement<CertificateSeedValueElement>(am.bkh(-420792333), false, null);
				return mEntryCert;
			}
			set {
				mEntryCert = SetElement(am.bkh(-420792333), false, null, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryReasons;
		public IList<string> EntryReasons {
			// get the array
			get {
				if (mEntryReasons == null)
					mEntryReasons = GetAtomicArrayElement<string>(am.bkh(-420785798), false, AtomicTypes.Strings);
				return mEntryReasons;
			}
			// set the array
			set {
				mEntryReasons = SetAtomicArrayElement(am.bkh(-420785798), AtomicTypes.Strings, mEntryReasons, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryMDP;
		public Element EntryMDP {
			get {
				// Typed as Element, so this entry gets no specific subclass.
				if (mEntryMDP == null)
					mEntryMDP = GetElement<Element>(am.bkh(-420785804), false, null);
				return mEntryMDP;
			}
			set {
				mEntryMDP = SetElement(am.bkh(-420785804), false, null, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SignatureFieldTimeStampElement mEntryTimeStamp;
		public SignatureFieldTimeStampElement EntryTimeStamp {
			get {
				if (mEntryTimeStamp == null)
					mEntryTimeStamp = GetElement<SignatureFieldTimeStampElement>(am.bkh(-420785872), false, null);
				return mEntryTimeStamp;
			}
			set {
				mEntryTimeStamp = SetElement(am.bkh(-420785872), false, null, value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryLegalAttestation;
		public IList<string> EntryLegalAttestation {
			// get the array
			get {
				if (mEntryLegalAttestation == null)
					mEntryLegalAttestation = GetAtomicArrayElement<string>(am.bkh(-420785822), false, AtomicTypes.Strings);
				return mEntryLegalAttestation;
			}
			// set the array
			set {
				mEntryLegalAttestation = SetAtomicArrayElement(am.bkh(-420785822), AtomicTypes.Strings, mEntryLegalAttestation, value);
			}
		}
		public bool? EntryAddRevInfo {
			get {
				return GetBool(am.bkh(-420785476));
			}
			set {
				SetBool(am.bkh(-420785476), value);
			}
		}
		public string EntryLockDocument {
			get {
				return GetName(am.bkh(-420785897));
			}
			set {
				SetName(am.bkh(-420785897), value);
			}
		}
		public string EntryAppearanceFilter {
			get {
				// Read as a string, unlike EntryFilter and EntryLockDocument, which are read as
				// names.
				return GetString(am.bkh(-420785835));
			}
			set {
				SetString(am.bkh(-420785835), value);
			}
		}
		public int? EntryFf {
			get {
				// Scalar accessors are not cached; each get reads the dictionary again.
				return GetNum(am.bkh(-420745576));
			}
			set {
				SetNum(am.bkh(-420745576), value);
			}
		}
		public double? EntryV {
			get {
				// Read as a real number, so the value comes back as a double rather than an int.
				return GetReal(am.bkh(-420746856));
			}
			set {
				SetReal(am.bkh(-420746856), value);
			}
		}
		// cache manager
		public override void ClearCache() {
			base.ClearCache();
			// Clears every cached wrapper so the next get re-reads the dictionary. The scalar
			// accessors keep no cache and need no reset.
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
