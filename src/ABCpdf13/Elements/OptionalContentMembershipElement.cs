/*
 * Wraps a dictionary with a required type name, an optional array of groups, an optional name
 * restricted to four values and an optional array of elements. The two arrays are read through
 * wrappers that are built on first read and then cached, while the two names are read straight
 * from the dictionary on each access. During validation each array wrapper shares this element's
 * ValidationContext while its members are validated one by one. Finally blocks reset each context
 * even if a member throws.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class OptionalContentMembershipElement : Element {

		// //////////////////////////////////////////////////////////
		// Attribute interface
		// //////////////////////////////////////////////////////////

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<OptionalContentGroupElement> mEntryOCGs;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryVE;

		// //////////////////////////////////////////////////////////
		// Constructors
		// //////////////////////////////////////////////////////////

		public OptionalContentMembershipElement() {
		}
		public OptionalContentMembershipElement(Atom atom, IndirectObject host): this() {
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}
		public OptionalContentMembershipElement(IndirectObject obj): this() {
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
		public OptionalContentMembershipElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			// Unlike the group element, the parameterless constructor leaves Indirect alone, so
			// Default keeps whatever the base sets.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		// //////////////////////////////////////////////////////////
		// Assignment and cloning
		// //////////////////////////////////////////////////////////			

		public override bool Assign(Atom atom, IndirectObject host) {
			return (base.Assign(atom, host) && this.Atom is DictAtom);
		}

		public override object Clone() {
			return Clone(this, Indirect);
		}

		// //////////////////////////////////////////////////////////
		// Content
		// //////////////////////////////////////////////////////////

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only the key behind EntryType is added as required here; the other three entries are
			// optional.
			entries.AddRange(new string[]{
				am.bkh(-420760090)
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			// When the base answers Unknown, three keys map to PDF10 and the key behind EntryVE
			// maps to PDF16; any other key stays Unknown.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.Unknown) return ret;
			if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420796465)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420773322)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420796614)) return PDFVersion.PDF16;
			return ret;
		}

		// //////////////////////////////////////////////////////////
		// Validation
		// //////////////////////////////////////////////////////////

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				{  // Name "Type".
					validation.Start(am.bkh(-420760090));
					string entName = this.EntryType;
					if (entName == null) validation.ReportMissingRequiredEntry();
					else if (entName != am.bkh(-420790377)) validation.ReportIncorrectEntryValue(entName);
				}
				{  // Array of OCGs "OCGs".
					validation.Start(am.bkh(-420796465));
					// Reading EntryOCGs fills mEntryOCGs, so the field used below is the same
					// object as entElements and is non-null inside this branch.
					ArrayElement<OptionalContentGroupElement> entElements = this.EntryOCGs;
					if (entElements != null) {
						int nLength = entElements.Count;
						try {
							// The array wrapper shares this element's context only while its
							// members are validated, and the finally block clears it even if a
							// member's Validate throws.
							this.mEntryOCGs.ValidationContext = this.ValidationContext;
							for (int n = 0; n < nLength; ++n) {
								OptionalContentGroupElement entElement = entElements[n];
								// Null slots are skipped rather than reported.
								if (entElement != null) {
									if (entElement != null) entElement.Validate(validation);
								}
							}
						} finally {
							this.mEntryOCGs.ValidationContext = null;
						}
					}
				}
				{  // Name "P".
					validation.Start(am.bkh(-420773322));
					string entName = this.EntryP;
					// Four fixed names pass, and so does null, since an absent optional entry is
					// not an error. Example: an unlisted name fails all four comparisons and is
					// non-null, so it is reported.
					if (entName != am.bkh(-420796621) && entName != am.bkh(-420796625) && entName != am.bkh(-420796645) && entName != am.bkh(-420796652) && entName != null) validation.ReportIncorrectEntryValue(entName);
				}
				{  // Array "VE".
					validation.Start(am.bkh(-420796614));
					ArrayElement<Element> entElements = this.EntryVE;
					if (entElements != null) {
						int nLength = entElements.Count;
						try {
							this.mEntryVE.ValidationContext = this.ValidationContext;
							for (int n = 0; n < nLength; ++n) {
								// The wrapper is built with ElementFactories.AutodetectFactory, so
								// members arrive typed as Element and each runs its own Validate
								// override.
								Element entElement = entElements[n];
								if (entElement != null) {
									if (entElement != null) entElement.Validate(validation);
								}
							}
						} finally {
							this.mEntryVE.ValidationContext = null;
						}
					}
				}
			} catch (System.Exception exc) {
				// An exception from any check stops the remaining checks and is reported against
				// this element instead of leaving Validate.
				validation.ReportException(this, exc);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// //////////////////////////////////////////////////////////
		// Typed entries
		// //////////////////////////////////////////////////////////

		public string EntryType { // Required Name
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}
		public ArrayElement<OptionalContentGroupElement> EntryOCGs { // Optional Array of OptionalContentGroupElement
			get {
				// The getter and setter pass the same key, flags and null factory; keep them
				// matching when changing either one.
				if (mEntryOCGs == null) mEntryOCGs = GetArrayElement<OptionalContentGroupElement>(am.bkh(-420796465), false, true, true, null);
				return mEntryOCGs;
			}
			set {
				mEntryOCGs = SetArrayElement<OptionalContentGroupElement>(am.bkh(-420796465), false, true, true, null, value);
			}
		}
		public string EntryP { // Optional Name
			get { return GetName(am.bkh(-420773322)); }
			set { SetName(am.bkh(-420773322), value); }
		}
		public ArrayElement<Element> EntryVE { // Optional Array of Element
			get {
				if (mEntryVE == null) mEntryVE = GetArrayElement<Element>(am.bkh(-420796614), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryVE;
			}
			set {
				mEntryVE = SetArrayElement<Element>(am.bkh(-420796614), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		// //////////////////////////////////////////////////////////

		public override void ClearCache() {
			base.ClearCache();
			// Only the two array wrappers are cached; EntryType and EntryP are re-read on each
			// access.
			mEntryOCGs = null;
			mEntryVE = null;
		}
	}
}
