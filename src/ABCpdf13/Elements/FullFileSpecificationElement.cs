using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Graphing.Objects;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	///<summary>
	///FileSpecification as described in Parts 7.11.3 and 7.11.4 of the Adobe PDF Reference.
	///</summary>
	public class FullFileSpecificationElement : FileSpecificationElement {
		///<summary>Cached EntryID storage.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryID;
		///<summary>Cached EntryEF storage.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected EmbeddedFileSetElement mEntryEF;
		///<summary>Cached EntryRF storage.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected RelatedFileSetElement mEntryRF;
		///<summary>Cached CI storage.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected CollectionItemElement mEntryCI;
		///<summary>Cached EntryThumb storage.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ImageXObjectElement mEntryThumb;
		///<summary>Cached EntryEP storage.</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected EncryptedPayloadElement mEntryEP;
		#region Initialization
		///<summary>
		///Constructs an empty FullFileSpecificationElement.
		///</summary>
		public FullFileSpecificationElement() {
			// A full file specification starts out as an indirect object; the from-scratch
			// constructor may override this before the atom is created.
			Indirect = true;
		}
		///<summary>
		///Constructs a FullFileSpecificationElement from the given Atom.
		///</summary>
		///<param name="atom">The Atom to wrap.</param>
		///<param name="host">The host of the Atom.</param>
		///<exception cref="ArgumentException">Thrown if the Atom have cannot be interpreted as an Element of this type.</exception>
		public FullFileSpecificationElement(Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host): this() {
			if (!Assign(atom, host))
				throw new ArgumentException("atom");
		}
		///<summary>
		///Constructs a FullFileSpecificationElement from the given indirect object.
		///</summary>
		///<param name="obj">The indirect object to wrap.</param>
		///<exception cref="ArgumentException">Thrown if the object cannot be interpreted as an Element of this type.</exception>
		public FullFileSpecificationElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj): this() {
			if (!Assign(obj))
				throw new ArgumentException("obj");
		}
		///<summary>
		///Constructs a FullFileSpecificationElement from scratch.
		///</summary>
		///<param name="relation">The object to host the new element.</param>
		///<param name="options">Describes where the Atom will be created.</param>
		public FullFileSpecificationElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			// Default leaves the Indirect setting from the parameterless constructor untouched, so
			// only the two explicit options change it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Indirect must be settled before Create, because Create uses it to decide where the
			// new atom is placed.
			Create(relation.Host);
		}
		#endregion

		///<summary>
		///Creates a clone of this element.
		///</summary>
		///<returns>A copy of the Element.</returns>
		public override object Clone() {
			return Clone<FullFileSpecificationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// F, UF, EF and EP are listed together here, although the property docs describe F and
			// UF as each being required only when the other is absent.
			entries.AddRange(new string[] {Constants.F, Constants.UF, Constants.EF, Constants.EP});
		}

		///<summary>
		///Gets the minimum PDF version for entry.
		///</summary>
		///<param name="entry">The entry to check.</param>
		///<returns>The version for the entry, or zero if not recognised.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			// An entry the base class recognises keeps the base version, so this class only adds
			// entries the base does not know.
			if (ret != PDFVersion.None) return ret;
			if (entry == null || entry.Length == 0) return ret;
			// Switching on length and then on the first character narrows each lookup to one or
			// two string comparisons; an unknown entry falls through and returns None.
			switch (entry.Length) {
				case 4:
					switch (entry[0]) {
						case 'T': if (entry == Constants.Type) return PDFVersion.PDF10;
							break;
						// DOS, Mac and Unix combine a base version with obsolescence and
						// deprecation flags, so callers must test flags rather than compare for
						// equality.
						case 'U': if (entry == Constants.Unix) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
							break;
						case 'D': if (entry == Constants.Desc) return PDFVersion.PDF16;
							break;
					}
					break;
				case 2:
					switch (entry[0]) {
						case 'F': if (entry == Constants.FS) return PDFVersion.PDF10;
							break;
						case 'U': if (entry == Constants.UF) return PDFVersion.PDF17;
							break;
						case 'I': if (entry == Constants.ID) return PDFVersion.PDF10;
							break;
						// EF and EP share a length and a first letter, so both are tested within
						// the same case.
						case 'E': if (entry == Constants.EF) return PDFVersion.PDF13;
							if (entry == Constants.EP) return PDFVersion.PDF20;
							break;
						case 'R': if (entry == Constants.RF) return PDFVersion.PDF13;
							break;
						case 'C': if (entry == Constants.CI) return PDFVersion.PDF17;
							break;
					}
					break;
				case 1:
					switch (entry[0]) {
						case 'F': if (entry == Constants.F) return PDFVersion.PDF10;
							break;
						case 'V': if (entry == Constants.V) return PDFVersion.PDF12;
							break;
					}
					break;
				case 3:
					switch (entry[0]) {
						case 'D': if (entry == Constants.DOS) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
							break;
						case 'M': if (entry == Constants.Mac) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
							break;
					}
					break;
				case 5:
					if (entry == Constants.Thumb) return PDFVersion.PDF17Extension3;
					break;
				// AFRelationship is the only entry with fourteen characters, so it needs a case of
				// its own.
				case 14:
					if (entry == Constants.AFRelationship) return PDFVersion.PDF20;
					break;
			}
			return ret;
		}
	
		///<summary>
		///Validates this element and sub elements.
		///</summary>
		///<param name="validation">The validation in progress.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returning false ends validation here; the finally block still clears the
				// context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after base validation, so property reads below can
				// report problems against this element.
				ValidationContext = validation;
				validation.Start(Constants.Type);
				string tagged = EntryType;
				// A missing Type is allowed here; only a present value other than Filespec is
				// reported.
				if (!(tagged == Constants.Filespec || tagged == null)) validation.ReportIncorrectEntryValue(tagged);
				validation.Start(Constants.FS);
				// Values that are read but not otherwise checked are still fetched so that the
				// getters can report badly typed entries under the current Start key.
				var eFS = EntryFS;
				validation.Start(Constants.F);
				var eF = EntryF;
				validation.Start(Constants.UF);
				var eUF = EntryUF;
				validation.Start(Constants.DOS);
				var eDOS = EntryDOS;
				validation.Start(Constants.Mac);
				var eMac = EntryMac;
				validation.Start(Constants.Unix);
				var eUnix = EntryUnix;
				validation.Start(Constants.ID);
				var eID = EntryID;
				if (eID != null) {
					int eIDCount = eID.Count;
					// ID should hold exactly two strings; any other count is reported, but the
					// items are still read.
					if (eIDCount != 2) validation.ReportIncorrectNumberOfEntries(2, eIDCount);

					try {
						// The array's own context is set so that reading each item reports wrongly
						// typed members; it is cleared in finally even if a read throws.
						mEntryID.ValidationContext = ValidationContext;
						for (int i = 0; i < eIDCount; i++) { var t = eID[i]; }
					}
					finally { mEntryID.ValidationContext = null; }
				}
				validation.Start(Constants.V);
				var eV = EntryV;
				validation.Start(Constants.EF);
				var eEF = EntryEF;
				if (eEF != null) eEF.Validate(validation);
				validation.Start(Constants.RF);
				var eERF = EntryRF;
				if (eERF != null) eERF.Validate(validation);
				validation.Start(Constants.Desc);
				var eDesc = EntryDesc;
				validation.Start(Constants.CI);
				var eCI = EntryCI;
				// CI and Thumb are expected to be indirect; a direct object is reported, but it is
				// still validated.
				if (eCI != null) { if (eCI.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); eCI.Validate(validation); }
				validation.Start(Constants.Thumb);
				var eThumb = EntryThumb;
				if (eThumb != null) { if (eThumb.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); eThumb.Validate(validation); }
				validation.Start(Constants.EP);
				var eEP = EntryEP;
				if (eEP != null) eEP.Validate(validation);
				validation.Start(Constants.AFRelationship);
				var eAFRelationship = EntryAFRelationship;
				if (eAFRelationship != null) {
					bool valid;
					// Switching on length keeps the check to at most two comparisons; a length
					// with no listed name is always invalid.
					switch (eAFRelationship.Length) {
						case 4: valid = eAFRelationship == Constants.Data; break;
						case 6: valid = eAFRelationship == Constants.Source; break;
						case 8: valid = eAFRelationship == Constants.FormData; break;
						case 10: valid = eAFRelationship == Constants.Supplement; break;
						case 11: valid = eAFRelationship == Constants.Alternative || eAFRelationship == Constants.Unspecified; break;
						case 16: valid = eAFRelationship == Constants.EncryptedPayload; break;
						default: valid = false; break;
					}
					if (!valid) validation.ReportIncorrectEntryValue(eAFRelationship);
				}

			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Properties
		///<summary>
		///Gets or sets Type (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public string EntryType {
			get {
				return GetName(Constants.Type);
			}
			set {
				SetName(Constants.Type, value);
			}
		}
		///<summary>
		///Gets or sets FS (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public string EntryFS {
			get {
				return GetName(Constants.FS);
			}
			set {
				SetName(Constants.FS, value);
			}
		}
		///<summary>
		///Gets or sets F (optional, or required if UF is not present) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public string EntryF {
			get {
				return GetString(Constants.F);
			}
			set {
				SetString(Constants.F, value);
			}
		}
		///<summary>
		///Gets or sets UF (optional, or required if F is not present) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public string EntryUF {
			get {
				return GetString(Constants.UF);
			}
			set {
				SetString(Constants.UF, value);
			}
		}
		///<summary>
		///Gets or sets DOS (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public string EntryDOS {
			get {
				return GetString(Constants.DOS);
			}
			set {
				SetString(Constants.DOS, value);
			}
		}
		///<summary>
		///Gets or sets Mac (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public string EntryMac {
			get {
				return GetString(Constants.Mac);
			}
			set {
				SetString(Constants.Mac, value);
			}
		}
		///<summary>
		///Gets or sets Unix (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public string EntryUnix {
			get {
				return GetString(Constants.Unix);
			}
			set {
				SetString(Constants.Unix, value);
			}
		}
		///<summary>
		///Gets or sets ID (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public IList<string> EntryID {
			get {
				// The array wrapper is cached on first read, and a null result is not cached, so
				// later reads look up the entry again until it exists.
				if (mEntryID == null) mEntryID = GetAtomicArrayElement<string>(Constants.ID, false, AtomicTypes.Strings);
				return mEntryID;
			}
			set {
				// The setter returns the new wrapper, which replaces the cache so that later reads
				// see the value just set.
				mEntryID = SetAtomicArrayElement(Constants.ID, AtomicTypes.Strings, mEntryID, value);
			}
		}
		///<summary>
		///Gets or sets V (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		public bool? EntryV {
			get {
				return GetBool(Constants.V);
			}
			set {
				SetBool(Constants.V, value);
			}
		}
		///<summary>
		///Gets or sets EF (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		public EmbeddedFileSetElement EntryEF {
			get {
				if (mEntryEF == null) mEntryEF = GetElement<EmbeddedFileSetElement>(Constants.EF, false, null);
				return mEntryEF;
			}
			set {
				mEntryEF = SetElement(Constants.EF, false, null, value);
			}
		}
		///<summary>
		///Gets or sets RF (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		public RelatedFileSetElement EntryRF {
			get {
				if (mEntryRF == null) mEntryRF = GetElement<RelatedFileSetElement>(Constants.RF, false, null);
				return mEntryRF;
			}
			set {
				mEntryRF = SetElement(Constants.RF, false, null, value);
			}
		}
		///<summary>
		///Gets or sets Desc (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public string EntryDesc {
			get {
				return GetString(Constants.Desc);
			}
			set {
				SetString(Constants.Desc, value);
			}
		}
		///<summary>
		///Gets or sets CI (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		public CollectionItemElement EntryCI {
			get {
				// Unlike EF, RF and EP, CI and Thumb are read and written with the second flag set
				// to true.
				if (mEntryCI == null) mEntryCI = GetElement<CollectionItemElement>(Constants.CI, true, null);
				return mEntryCI;
			}
			set {
				mEntryCI = SetElement(Constants.CI, true, null, value);
			}
		}
		///<summary>
		///Gets or sets Thumb (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		public ImageXObjectElement EntryThumb {
			get {
				if (mEntryThumb == null) mEntryThumb = GetElement<ImageXObjectElement>(Constants.Thumb, true, null);
				return mEntryThumb;
			}
			set {
				mEntryThumb = SetElement(Constants.Thumb, true, null, value);
			}
		}
		///<summary>
		///Gets or sets EP (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		public EncryptedPayloadElement EntryEP {
			get {
				if (mEntryEP == null) mEntryEP = GetElement<EncryptedPayloadElement>(Constants.EP, false, null);
				return mEntryEP;
			}
			set {
				mEntryEP = SetElement(Constants.EP, false, null, value);
			}
		}
		///<summary>
		///Gets or sets AFRelationship (optional) as described in Adobe Reference, Part 7.11.3, Table 3.24.
		///</summary>
		///<remarks>
		///<para> An exception may be thrown if there is not enough memory to construct the string. </para>
		///</remarks>
		public string EntryAFRelationship {
			get {
				return GetName(Constants.AFRelationship);
			}
			set {
				SetName(Constants.AFRelationship, value);
			}
		}
		#endregion

		///<summary>
		///Clears cached Elements, which may have been invalidated by operations on the host Doc.
		///</summary>
		public override void ClearCache() {
			base.ClearCache();
			// Only wrapper objects are cached; the plain string, bool and number properties read
			// the dictionary each time, so they need no reset.
			mEntryID = null;
			mEntryEF = null;
			mEntryRF = null;
			mEntryCI = null;
			mEntryThumb = null;
			mEntryEP = null;
		}
	}
}
