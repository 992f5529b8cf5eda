/*
 * Models a dictionary-only element of 22 keyed entries: 20 integer counts, one boolean and one
 * string. Each entry is read and written straight through typed getters and setters, with no
 * cached fields. Binding succeeds only when the underlying atom is a DictAtom. GetEntryVersion
 * maps every one of these keys to PDF 1.0 and marks three of them as deprecated in PDF 2.0.
 * Validate starts each key and reads its property, so a failed read is reported rather than
 * thrown.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	public class LegalAttestationElement : Element {
		public LegalAttestationElement() { }
		/// <summary>
		/// Throws ArgumentException when Assign refuses, which the override below does for any atom
		/// that is not a DictAtom.
		/// </summary>
		public LegalAttestationElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(EncodedStrings.Get(-420744256));
			}
		}
		public LegalAttestationElement(Objects.IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(EncodedStrings.Get(-420744436));
			}
		}
		/// <summary>
		/// Default leaves Indirect unchanged, and the object is created in the relation's host.
		/// </summary>
		public LegalAttestationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			bool eNB_;
			// Base assignment runs first and must succeed. Only then is the atom's type checked,
			// so a false from the base is returned without the DictAtom test.
			if ((eNB_ = base.Assign(atom, host))) {
				// Example: an atom that base.Assign accepts but that is not a DictAtom makes this
				// method return false, even though the base returned true.
				eNB_ = (this.Atom is DictAtom);
			}
			return eNB_;
		}
		public override object Clone() {
			// Passes this element's own Indirect flag, so the clone is requested in the same
			// direct or indirect form.
			return Element.Clone(this, Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion eNVer_ = base.GetEntryVersion(entry);
			// A non-zero answer from the base wins over the tables below.
			if (eNVer_ != 0) {
				return eNVer_;
			}
			// A null key cannot match any entry, so the zero from the base is returned at once.
			if (entry == null) {
				return eNVer_;
			}
			if (entry == EncodedStrings.Get(-420794784)
				|| entry == EncodedStrings.Get(-420794793)
				|| entry == EncodedStrings.Get(-420794575)) {
				// These three keys are the ones behind EntryMovieActions, EntrySoundActions and
				// EntryExternalOPIdicts. With a base result of 0, they yield PDF10 plus the
				// PDF20Deprecated flag.
				return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			}
			else if (entry == EncodedStrings.Get(-420794677)
				|| entry == EncodedStrings.Get(-420794853)
				|| entry == EncodedStrings.Get(-420794765)
				|| entry == EncodedStrings.Get(-420794455)
				|| entry == EncodedStrings.Get(-420794829)
				|| entry == EncodedStrings.Get(-420794475)
				|| entry == EncodedStrings.Get(-420794369)
				|| entry == EncodedStrings.Get(-420794865)
				|| entry == EncodedStrings.Get(-420794421)
				|| entry == EncodedStrings.Get(-420794600)
				|| entry == EncodedStrings.Get(-420794621)
				|| entry == EncodedStrings.Get(-420794511)
				|| entry == EncodedStrings.Get(-420794521)
				|| entry == EncodedStrings.Get(-420794438)
				|| entry == EncodedStrings.Get(-420794539)
				|| entry == EncodedStrings.Get(-420798277)
				|| entry == EncodedStrings.Get(-420798295)
				|| entry == EncodedStrings.Get(-420794399)
				|| entry == EncodedStrings.Get(-420798305)) {
				// The other 19 keys, one for each remaining property, are plain PDF 1.0.
				return PDFVersion.PDF10;
			}
			// Any other key falls through with 0.
			return eNVer_;
		}
		public override void Validate(Validation validation) {
			try {
				// A declined Start returns early, yet finally still resets ValidationContext and
				// calls Finish.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				// Entries are started in property order, not in the grouping GetEntryVersion uses.
				// No entry is required, so none is reported missing. Each value is only read, so
				// an exception from any read reaches ReportException.
				validation.Start(EncodedStrings.Get(-420794677));
				int? eNA_ = EntryJavaScriptActions;
				validation.Start(EncodedStrings.Get(-420794853));
				int? eNA_2 = EntryLaunchActions;
				validation.Start(EncodedStrings.Get(-420794765));
				int? eNA_3 = EntryURIActions;
				validation.Start(EncodedStrings.Get(-420794784));
				int? eNA_4 = EntryMovieActions;
				validation.Start(EncodedStrings.Get(-420794793));
				int? eNA_5 = EntrySoundActions;
				validation.Start(EncodedStrings.Get(-420794455));
				int? eNA_6 = EntryHideAnnotationActions;
				validation.Start(EncodedStrings.Get(-420794829));
				int? eNA_7 = EntryGoToRemoteActions;
				validation.Start(EncodedStrings.Get(-420794475));
				int? eNA_8 = EntryAlternateImages;
				validation.Start(EncodedStrings.Get(-420794369));
				int? eNA_9 = EntryExternalStreams;
				validation.Start(EncodedStrings.Get(-420794865));
				int? eNA_10 = EntryTrueTypeFonts;
				validation.Start(EncodedStrings.Get(-420794421));
				int? eNA_11 = EntryExternalRefXobjects;
				validation.Start(EncodedStrings.Get(-420794575));
				int? eNA_12 = EntryExternalOPIdicts;
				validation.Start(EncodedStrings.Get(-420794600));
				int? eNA_13 = EntryNonEmbeddedFonts;
				validation.Start(EncodedStrings.Get(-420794621));
				int? eNA_14 = EntryDevDepGS_OP;
				validation.Start(EncodedStrings.Get(-420794511));
				int? eNA_15 = EntryDevDepGS_HT;
				validation.Start(EncodedStrings.Get(-420794521));
				int? eNA_16 = EntryDevDepGS_TR;
				validation.Start(EncodedStrings.Get(-420794438));
				int? eNA_17 = EntryDevDepGS_UCR;
				validation.Start(EncodedStrings.Get(-420794539));
				int? eNA_18 = EntryDevDepGS_BG;
				validation.Start(EncodedStrings.Get(-420798277));
				int? eNA_19 = EntryDevDepGS_FL;
				validation.Start(EncodedStrings.Get(-420798295));
				int? eNA_20 = EntryAnnotations;
				validation.Start(EncodedStrings.Get(-420794399));
				bool? eNA_21 = EntryOptionalContent;
				validation.Start(EncodedStrings.Get(-420798305));
				// The last entry and the only string; after it the try ends and finally clears the
				// context.
				string eNS_ = EntryAttestation;
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Each count property passes its key straight to GetNum and SetNum, so nothing is cached
		/// here.
		/// </summary>
		public int? EntryJavaScriptActions {
			get {
				return GetNum(EncodedStrings.Get(-420794677));
			}
			set {
				SetNum(EncodedStrings.Get(-420794677), value);
			}
		}

		public int? EntryLaunchActions {
			get {
				return GetNum(EncodedStrings.Get(-420794853));
			}
			set {
				SetNum(EncodedStrings.Get(-420794853), value);
			}
		}

		public int? EntryURIActions {
			get {
				return GetNum(EncodedStrings.Get(-420794765));
			}
			set {
				SetNum(EncodedStrings.Get(-420794765), value);
			}
		}

		/// <summary>
		/// Its key is one of the three that GetEntryVersion marks as deprecated in PDF 2.0, along
		/// with EntrySoundActions and EntryExternalOPIdicts.
		/// </summary>
		public int? EntryMovieActions {
			get {
				return GetNum(EncodedStrings.Get(-420794784));
			}
			set {
				SetNum(EncodedStrings.Get(-420794784), value);
			}
		}

		public int? EntrySoundActions {
			get {
				return GetNum(EncodedStrings.Get(-420794793));
			}
			set {
				SetNum(EncodedStrings.Get(-420794793), value);
			}
		}

		public int? EntryHideAnnotationActions {
			get {
				return GetNum(EncodedStrings.Get(-420794455));
			}
			set {
				SetNum(EncodedStrings.Get(-420794455), value);
			}
		}

		public int? EntryGoToRemoteActions {
			get {
				return GetNum(EncodedStrings.Get(-420794829));
			}
			set {
				SetNum(EncodedStrings.Get(-420794829), value);
			}
		}

		public int? EntryAlternateImages {
			get {
				return GetNum(EncodedStrings.Get(-420794475));
			}
			set {
				SetNum(EncodedStrings.Get(-420794475), value);
			}
		}

		public int? EntryExternalStreams {
			get {
				return GetNum(EncodedStrings.Get(-420794369));
			}
			set {
				SetNum(EncodedStrings.Get(-420794369), value);
			}
		}

		public int? EntryTrueTypeFonts {
			get {
				return GetNum(EncodedStrings.Get(-420794865));
			}
			set {
				SetNum(EncodedStrings.Get(-420794865), value);
			}
		}

		public int? EntryExternalRefXobjects {
			get {
				return GetNum(EncodedStrings.Get(-420794421));
			}
			set {
				SetNum(EncodedStrings.Get(-420794421), value);
			}
		}

		/// <summary>
		/// The third deprecated key; its setter writes through SetNum just like the non-deprecated
		/// counts.
		/// </summary>
		public int? EntryExternalOPIdicts {
			get {
				return GetNum(EncodedStrings.Get(-420794575));
			}
			set {
				SetNum(EncodedStrings.Get(-420794575), value);
			}
		}

		public int? EntryNonEmbeddedFonts {
			get {
				return GetNum(EncodedStrings.Get(-420794600));
			}
			set {
				SetNum(EncodedStrings.Get(-420794600), value);
			}
		}

		public int? EntryDevDepGS_OP {
			get {
				return GetNum(EncodedStrings.Get(-420794621));
			}
			set {
				SetNum(EncodedStrings.Get(-420794621), value);
			}
		}

		public int? EntryDevDepGS_HT {
			get {
				return GetNum(EncodedStrings.Get(-420794511));
			}
			set {
				SetNum(EncodedStrings.Get(-420794511), value);
			}
		}

		public int? EntryDevDepGS_TR {
			get {
				return GetNum(EncodedStrings.Get(-420794521));
			}
			set {
				SetNum(EncodedStrings.Get(-420794521), value);
			}
		}

		public int? EntryDevDepGS_UCR {
			get {
				return GetNum(EncodedStrings.Get(-420794438));
			}
			set {
				SetNum(EncodedStrings.Get(-420794438), value);
			}
		}

		public int? EntryDevDepGS_BG {
			get {
				return GetNum(EncodedStrings.Get(-420794539));
			}
			set {
				SetNum(EncodedStrings.Get(-420794539), value);
			}
		}

		public int? EntryDevDepGS_FL {
			get {
				return GetNum(EncodedStrings.Get(-420798277));
			}
			set {
				SetNum(EncodedStrings.Get(-420798277), value);
			}
		}

		public int? EntryAnnotations {
			get {
				return GetNum(EncodedStrings.Get(-420798295));
			}
			set {
				SetNum(EncodedStrings.Get(-420798295), value);
			}
		}

		/// <summary>
		/// The only boolean entry, accessed through GetBool and SetBool with its own key.
		/// </summary>
		public bool? EntryOptionalContent {
			get {
				return GetBool(EncodedStrings.Get(-420794399));
			}
			set {
				SetBool(EncodedStrings.Get(-420794399), value);
			}
		}

		/// <summary>
		/// The only string entry, accessed through GetString and SetString.
		/// </summary>
		public string EntryAttestation {
			get {
				return GetString(EncodedStrings.Get(-420798305));
			}
			set {
				SetString(EncodedStrings.Get(-420798305), value);
			}
		}
		/// <summary>
		/// Only defers to the base, since this class keeps no per-entry fields to reset.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
