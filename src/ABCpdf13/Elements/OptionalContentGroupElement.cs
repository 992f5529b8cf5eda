/*
 * Wraps a dictionary atom as a group element that starts indirect. Two required entries are plain
 * get/set properties, and two optional ones are wrappers that are built on first read and then
 * cached. Constructors either adopt an existing atom or object, throwing ArgumentException when
 * assignment fails, or create a new dictionary on a related element's host. Validate checks the
 * entries in a fixed order and hands a present usage dictionary to that dictionary's own Validate.
 * ClearCache drops the cached wrappers so the next property read rebuilds them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class OptionalContentGroupElement : Element {

		// //////////////////////////////////////////////////////////
		// Attribute interface
		// //////////////////////////////////////////////////////////

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryIntent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageElement mEntryUsage;

		// //////////////////////////////////////////////////////////
		// Constructors
		// //////////////////////////////////////////////////////////

		public OptionalContentGroupElement() {
			// Group elements start indirect, and the relation constructor keeps this unless
			// CreationOptions.Direct is passed.
			Indirect = true;
		}
		public OptionalContentGroupElement(Atom atom, IndirectObject host): this() {
			// Chaining through this() sets Indirect before Assign runs, and any Assign failure,
			// including a non-dictionary atom, becomes an ArgumentException.
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkh(-420744256));
		}
		public OptionalContentGroupElement(IndirectObject obj): this() {
			if (!Assign(obj)) throw new System.ArgumentException(am.bkh(-420744436));
		}
		public OptionalContentGroupElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			// With Default neither branch runs, so the element stays indirect; relation must be
			// non-null because its Host is read.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		// //////////////////////////////////////////////////////////
		// Assignment and cloning
		// //////////////////////////////////////////////////////////			

		public override bool Assign(Atom atom, IndirectObject host) {
			// The && short-circuits, so the atom type is checked only after the base assignment
			// succeeds, and a non-dictionary atom makes Assign return false.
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
			// Keeps the base list and appends the keys behind EntryType and EntryName, the same
			// two that Validate reports when missing.
			entries.AddRange(new string[]{
				am.bkh(-420760090)
				,am.bkh(-420805212)
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			// A version the base already knows wins; only on Unknown are this dictionary's four
			// keys mapped, each to PDF10, and any other key falls through as Unknown.
			if (ret != PDFVersion.Unknown) return ret;
			if (entry == am.bkh(-420760090)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420805212)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420795116)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420796461)) return PDFVersion.PDF10;
			return ret;
		}

		// //////////////////////////////////////////////////////////
		// Validation
		// //////////////////////////////////////////////////////////

		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext is reset even when Start declines the element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				{  // Name "Type".
					validation.Start(am.bkh(-420760090));
					string entName = this.EntryType;
					// A missing value and a wrong value are reported separately, and the value
					// must equal one fixed name exactly.
					if (entName == null) validation.ReportMissingRequiredEntry();
					else if (entName != am.bkh(-420743206)) validation.ReportIncorrectEntryValue(entName);
				}
				{  // String "Name".
					validation.Start(am.bkh(-420805212));
					if (this.EntryName == null) validation.ReportMissingRequiredEntry();
				}
				{  // Dictionary "Usage".
					validation.Start(am.bkh(-420796461));
					OptionalContentUsageElement entElement = this.EntryUsage;
					if (entElement != null) entElement.Validate(validation);
				}
			} catch (System.Exception exc) {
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
		public string EntryName { // Required String
			get { return GetString(am.bkh(-420805212)); }
			set { SetString(am.bkh(-420805212), value); }
		}
		public IList<string> EntryIntent { // Optional Array of Name
			get {
				// Built once and cached in mEntryIntent; later reads return the same wrapper until
				// ClearCache or the setter replaces it.
				if (mEntryIntent == null) mEntryIntent = GetAtomicArrayElement<string>(am.bkh(-420795116), true, AtomicTypes.Names);
				return mEntryIntent;
			}
			set {
				mEntryIntent = SetAtomicArrayElement<string>(am.bkh(-420795116), AtomicTypes.Names, mEntryIntent, value);
			}
		}
		public OptionalContentUsageElement EntryUsage { // Optional optional content usage dictionary
			get {
				if (mEntryUsage == null) mEntryUsage = GetElement<OptionalContentUsageElement>(am.bkh(-420796461), false, null);
				return mEntryUsage;
			}
			set {
				mEntryUsage = SetElement<OptionalContentUsageElement>(am.bkh(-420796461), false, null, value);
			}
		}

		// //////////////////////////////////////////////////////////

		public override void ClearCache() {
			base.ClearCache();
			// Resetting both wrappers makes the next EntryIntent or EntryUsage read rebuild from
			// the dictionary; EntryType and EntryName are read directly and need no reset.
			mEntryIntent = null;
			mEntryUsage = null;
		}
	}
}
