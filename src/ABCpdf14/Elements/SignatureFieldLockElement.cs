/*
 * Wraps a dictionary atom in an Element whose typed properties read and write its entries through
 * the base getters and setters. The constructors either bind an existing atom or object, or create
 * a new element in another element's host. GetRequiredEntries and GetEntryVersion give per-key
 * metadata to the base class. Validate walks the entries in a fixed order and reports wrong or
 * missing values to a Validation. The Fields array wrapper is cached in mEntryFields until
 * ClearCache drops it.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	public class SignatureFieldLockElement : Element {
		/// <summary>
		/// Elements of this type default to indirect objects, and only the relation constructor
		/// below can change that.
		/// </summary>
		public SignatureFieldLockElement() {
			Indirect = true;
		}
		public SignatureFieldLockElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkh(-420744256));
		}
		public SignatureFieldLockElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkh(-420744436));
		}

		/// <summary>
		/// Default keeps the Indirect value of true set by this(); only Indirect and Direct change
		/// it. relation supplies nothing but its Host, and a null relation throws
		/// NullReferenceException.
		/// </summary>
		public SignatureFieldLockElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Rejects any atom that is not a DictAtom, even if the base accepts it. The atom
		/// constructor turns a false result into ArgumentException.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Element.Clone<SignatureFieldLockElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Appends the keys used by EntryAction and EntryFields after whatever the base class
			// listed.
			entries.AddRange(new string[]{am.bkh(-420744002), am.bkh(-420792778)});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			// A base result other than PDF10 is returned unchanged, and only otherwise is the key
			// matched here. Unlisted keys keep PDF10, and the key used by EntryP gives
			// PDF17Extension3.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.PDF10)
				return v;
			if (entry == am.bkh(-420760090)) {
				v = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420744002)) {
				v = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420792778)) {
				v = PDFVersion.PDF10;
			}
			else if (entry == am.bkh(-420773322)) {
				v = PDFVersion.PDF17Extension3;
			}
			return v;
		}

		public override void Validate(Validation validation) {
			try {
				// The finally block still runs after this return, so Finish follows every
				// Start(this), including the false case.
				if (!validation.Start(this))
					return;
				// test the base class
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420760090));
				// the type
				string type = EntryType;
				if (type == am.bkh(-420790454))
					; // ok
				else if (type == null)
					; // ignore
				else
					validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkh(-420744002));
				// the action
				string action = EntryAction;
				// A missing action is reported once here; the null branch below then skips a
				// second report.
				if (action == null)
					validation.ReportMissingRequiredEntry();
				if (action == am.bkh(-420792471))
					; // ok
				else if (action == am.bkh(-420792473))
					; // ok
				else if (action == am.bkh(-420785725))
					; // ok
				else if (action == null)
					; // ignore
				else
					validation.ReportIncorrectEntryValue(action);
				validation.Start(am.bkh(-420792778));
				// the fields
				IList<string> fields = EntryFields;
				if (fields != null) {
					int nfields = fields.Count;
					try {
						// Points the array wrapper at this validation while every item is read.
						// The finally clears it even if a read throws.
						mEntryFields.ValidationContext = ValidationContext;
						for (int f = 0; f < nfields; ++f)
							_ = fields[f];
					}
					finally {
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420773322));
				// the P check
				int? p = EntryP;
				// Lifted comparisons are false for null, so an absent entry passes. A value of 0
				// or 4 is reported; 1, 2 and 3 pass.
				if (p < 1)
					validation.ReportIncorrectEntryValue(p.ToString());
				if (p > 3)
					validation.ReportIncorrectEntryValue(p.ToString());
				// done
			}
			catch (Exception e) {
				// Any exception ends the remaining entry checks and is reported against this
				// element.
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
		public string EntryAction {
			get {
				return GetName(am.bkh(-420744002));
			}
			set {
				SetName(am.bkh(-420744002), value);
			}
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFields;
		public IList<string> EntryFields {
			// get the array
			get {
				// The wrapper is fetched once and cached. The setter replaces the cache with
				// whatever SetAtomicArrayElement returns.
				if (mEntryFields == null)
					mEntryFields = GetAtomicArrayElement<string>(am.bkh(-420792778), false, AtomicTypes.Strings);
				return mEntryFields;
			}
			// set the array
			set {
				mEntryFields = SetAtomicArrayElement(am.bkh(-420792778), AtomicTypes.Strings, mEntryFields, value);
			}
		}
		public int? EntryP {
			get {
				// Not cached: each get reads the dictionary again, so ClearCache has nothing to
				// drop for it.
				return GetNum(am.bkh(-420773322));
			}
			set {
				SetNum(am.bkh(-420773322), value);
			}
		}
		// cache manager
		public override void ClearCache() {
			base.ClearCache();
			// Dropping the cached wrapper makes the next EntryFields get re-read the dictionary.
			mEntryFields = null;
		}
	}
}
