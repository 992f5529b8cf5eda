/*
 * Defines PermissionsElement and PointDataElement, two dictionary-backed element types built on
 * one pattern. Constructors either bind to an atom or indirect object or create a new element in a
 * relation's host, and Assign accepts only dictionary atoms. Properties lazily cache wrappers for
 * entries, and GetEntryVersion adds this type's keys after the base class. Validate checks entries
 * in a fixed order between validation.Start and Finish. PermissionsElement holds three signature
 * entries and requires DocMDP to be indirect; PointDataElement requires Type, Subtype, Names and
 * XPTS and restricts Type, Subtype and each Names item to fixed names.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	// ------------------------------------------------------------------------------
	// PermissionsElement ---	
	// ------------------------------------------------------------------------------

	public class PermissionsElement : Element {
		/// <summary>
		/// Cached signature wrappers, filled on first read by the matching property and reset by
		/// ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryDocMDP;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryUR;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryUR3;

		// --	

		public PermissionsElement() : base() {
		}

		public PermissionsElement(Atom atom, IndirectObject host) : this() {
			// Fails with ArgumentException when Assign rejects the pair, including any atom that
			// is not a dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		public PermissionsElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public PermissionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Unlike the annotation type, the parameterless constructor sets no Indirect value, so
			// Default leaves the base-class default in place.
			if ((options == CreationOptions.Indirect)) Indirect = true;
			if ((options == CreationOptions.Direct)) Indirect = false;
			Create(relation.Host);
		}

		// --

		public override bool Assign(Atom atom, IndirectObject host) {
			// The base Assign runs first; even when it succeeds, a non-dictionary atom makes the
			// result false.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		// --

		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		// -- version

		public override PDFVersion GetEntryVersion(string entry) {
			// Flags combine with |: for example the EntryUR key returns PDF15 together with
			// PDF20Deprecated, and the EntryUR3 key returns PDF16 with PDF20Deprecated.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None) return ret;
			else if (entry == am.bkh(-420783153)) ret = PDFVersion.PDF10;
			else if (entry == am.bkh(-420785472)) ret = (PDFVersion.PDF15 | PDFVersion.PDF20Deprecated);
			else if (entry == am.bkh(-420783304)) ret = (PDFVersion.PDF16 | PDFVersion.PDF20Deprecated);
			return ret;
		}

		// ---------------------------------------------------------------------------
		// Validation
		// ---------------------------------------------------------------------------

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;

				// Entry DocMDP (SD)
				// If present, must be indirect
				validation.Start(am.bkh(-420783153));
				// DocMDP is optional, so its absence produces no report.
				SignatureElement entryDocMDP = EntryDocMDP; // no required check, 
				if (entryDocMDP != null) {
					// A null Ref is reported as a not-indirect object, and the signature is still
					// validated afterwards.
					if (entryDocMDP.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryDocMDP.Validate(validation);
				}

				// Entry UR3 (SD)
				// If present, must be a PDF 1.6 signature dictionary reference
				validation.Start(am.bkh(-420783304));
				// Optional as well; when present it is only validated recursively, with no
				// indirect check.
				SignatureElement entryUR3 = EntryUR3; // no required check, 
				if (entryUR3 != null) entryUR3.Validate(validation);
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entry- Entry-DocMDP (SD)
		public SignatureElement EntryDocMDP {
			// Of the three signature getters, only this one passes true as the second helper
			// argument.
			get { if (mEntryDocMDP == null) mEntryDocMDP = GetElement<SignatureElement>(am.bkh(-420783153), true, null); return mEntryDocMDP; }
			set { mEntryDocMDP = SetElement<SignatureElement>(am.bkh(-420783153), true, null, value); }
		}
		// Entry- Entry-UR (SD)
		public SignatureElement EntryUR {
			get { if (mEntryUR == null) mEntryUR = GetElement<SignatureElement>(am.bkh(-420785472), false, null); return mEntryUR; }
			set { mEntryUR = SetElement<SignatureElement>(am.bkh(-420785472), false, null, value); }
		}
		// Entry- Entry-UR3 (SD)
		public SignatureElement EntryUR3 {
			get { if (mEntryUR3 == null) mEntryUR3 = GetElement<SignatureElement>(am.bkh(-420783304), false, null); return mEntryUR3; }
			set { mEntryUR3 = SetElement<SignatureElement>(am.bkh(-420783304), false, null, value); }
		}

		// --

		public override void ClearCache() {
			base.ClearCache();
			mEntryDocMDP = null;
			mEntryUR3 = null;
		}
	}

	// ------------------------------------------------------------------------------
	// PointDataElement ---	
	// ------------------------------------------------------------------------------

	public class PointDataElement : Element {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryNames;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryXPTS;

		// --	

		public PointDataElement() : base() {
		}

		public PointDataElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		public PointDataElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public PointDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if ((options == CreationOptions.Indirect)) Indirect = true;
			if ((options == CreationOptions.Direct)) Indirect = false;
			Create(relation.Host);
		}

		// --

		public override bool Assign(Atom atom, IndirectObject host) {
			// A non-dictionary atom makes Assign false even when the base class accepts it.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		// --

		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// These four keys match the four entries Validate reports as missing when absent.
			entries.AddRange(new string[] {
				am.bkh(-420760090),
				am.bkh(-420772616),
				am.bkh(-420772438),
				am.bkh(-420783306),
			});
		}

		// -- version

		public override PDFVersion GetEntryVersion(string entry) {
			// Each of this type's four keys maps to PDF17Extension3; any other key keeps the base
			// result.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None) return ret;
			else if (entry == am.bkh(-420760090)) ret = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420772616)) ret = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420772438)) ret = PDFVersion.PDF17Extension3;
			else if (entry == am.bkh(-420783306)) ret = PDFVersion.PDF17Extension3;
			return ret;
		}

		// ---------------------------------------------------------------------------
		// Validation
		// ---------------------------------------------------------------------------

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;

				// Entry Type (R) (Name)
				validation.Start(am.bkh(-420760090));
				// Type must equal one fixed name; a null value is reported as missing rather than
				// as incorrect.
				string entryType = EntryType;

				// Required Check
				if (entryType == null) validation.ReportMissingRequiredEntry();

				// Value Check
				if (entryType != am.bkh(-420790374) && entryType != null) validation.ReportIncorrectEntryValue(entryType);

				// Entry Subtype (R) (Name)
				validation.Start(am.bkh(-420772616));
				// Subtype follows the same rule, with a different fixed name.
				string entrySubtype = EntrySubtype;

				// Required Check
				if (entrySubtype == null) validation.ReportMissingRequiredEntry();

				// Value Check
				if (entrySubtype != am.bkh(-420793808) && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);

				// Entry Names (R) (String[])
				validation.Start(am.bkh(-420772438));
				IList<string> entryNames = EntryNames;

				// Required Check
				if (entryNames == null) validation.ReportMissingRequiredEntry();

				// Value List Check
				if (entryNames != null) {
					int entryNames_count = entryNames.Count;
					try {
						// mEntryNames is non-null because the getter just cached the list it
						// returned.
						mEntryNames.ValidationContext = ValidationContext;
						for (int x = 0; x < entryNames_count; x++) {
							string entryNames_element = entryNames[x];
							// Each Names item must be one of three fixed names; null items are not
							// reported, and a bad item is reported by its own value.
							if (!(entryNames_element == am.bkh(-420783315) || entryNames_element == am.bkh(-420783333) || entryNames_element == am.bkh(-420783343)) && entryNames_element != null) validation.ReportIncorrectEntryValue(entryNames_element);
						}
					} finally {
						mEntryNames.ValidationContext = null;
					}
				}

				// Entry XPTS (R) (Element[])
				validation.Start(am.bkh(-420783306));
				// XPTS is required, and each non-null child element is then validated recursively.
				ArrayElement<Element> entryXPTS = EntryXPTS;

				// Required Check
				if (entryXPTS == null) validation.ReportMissingRequiredEntry();

				// Validate child elements Independent
				if (entryXPTS != null) {
					int entryXPTS_count = entryXPTS.Count;
					try {
						mEntryXPTS.ValidationContext = ValidationContext;
						for (int x = 0; x < entryXPTS_count; x++) {
							Element entryXPTS_element = entryXPTS[x];
							if (entryXPTS_element != null) entryXPTS_element.Validate(validation);
						}
					} finally {
						// Reset in finally so the context does not outlive this loop if a child
						// throws.
						mEntryXPTS.ValidationContext = null;
					}
				}
			} catch (Exception ex) {
				// Exceptions from any check are recorded against this element rather than thrown
				// to the caller.
				validation.ReportException(this, ex);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entry- Entry-Type (R)
		public string EntryType {
			// Type and Subtype are read fresh on every access and are not cached.
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}
		// Entry- Entry-Subtype (R)
		public string EntrySubtype {
			get { return GetName(am.bkh(-420772616)); }
			set { SetName(am.bkh(-420772616), value); }
		}
		// Entry- Entry-Names (R)
		public IList<string> EntryNames {
			// Names is read as a list of name atoms and cached until ClearCache or the setter
			// replaces it.
			get { if (mEntryNames == null) mEntryNames = GetAtomicArrayElement<string>(am.bkh(-420772438), false, AtomicTypes.Names); return mEntryNames; }
			set { mEntryNames = SetAtomicArrayElement<string>(am.bkh(-420772438), AtomicTypes.Names, mEntryNames, value); }
		}
		// Entry- Entry-XPTS (R)
		public ArrayElement<Element> EntryXPTS {
			get { if (mEntryXPTS == null) mEntryXPTS = GetArrayElement<Element>(am.bkh(-420783306), false, false, false, ElementFactories.AutodetectFactory); return mEntryXPTS; }
			set { mEntryXPTS = SetArrayElement<Element>(am.bkh(-420783306), false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		// --

		public override void ClearCache() {
			base.ClearCache();
			// Both cached lists are reset, so the next getter call rebuilds them from the
			// dictionary.
			mEntryNames = null;
			mEntryXPTS = null;
		}
	}
}
