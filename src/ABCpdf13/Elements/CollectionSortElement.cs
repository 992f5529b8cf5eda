/*
 * Wraps a PDF dictionary with a Type name, a required S entry holding an array of names, and an
 * optional A entry holding an array of booleans. The two arrays are exposed as lists. Each list is
 * built on first read, kept in a protected field, replaced by its setter and dropped by
 * ClearCache. Validate reports a wrong Type and a missing S. It then reads every item of S and A
 * while the cached array element holds the current validation context, and clears that context
 * afterwards.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {

	// CollectionSortElement
	public class CollectionSortElement : Element {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<String> mEntryS;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<bool> mEntryA;
		public CollectionSortElement() : base() {
		}
		public CollectionSortElement(Atom atom, IndirectObject host) : this() {

			if (!Assign(atom, host))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public CollectionSortElement(IndirectObject obj) : this() {

			if (!Assign(obj))
				throw new ArgumentException("Parameter has wrong type.");
		}
		public CollectionSortElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host); 

		}
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override Object Clone() {
			return (CollectionSortElement) Element.Clone(this, Indirect);
		}
		
		/// <summary>
		/// The base class's required entries come first, and S is appended after them.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new[] {
				"S",
			});
		}
		public override PDFVersion GetEntryVersion(String entry) {
			var result = base.GetEntryVersion(entry);
			if (result != 0)
				return result;
			// Type, S and A all map to PDF10, and only when the base class returned 0.
			switch (entry) {
				case "Type":
				result = PDFVersion.PDF10;
				break;
				case "S":
				result = PDFVersion.PDF10;
				break;
				case "A":
				result = PDFVersion.PDF10;
				break;
				default: break;
			}
			return result;
		}

		// Validates element instance.
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				var v0 = EntryType;
				switch (v0) {
					case "CollectionSort":
					break;
					default:
					if (v0 != null)
						validation.ReportIncorrectEntryValue(v0);
					break;
				}

				validation.Start("S");
				var v1 = EntryS;
				// S is the one entry whose absence is reported. A missing A is not reported.
				if (v1 == null)
					validation.ReportMissingRequiredEntry();
				if (v1 != null) {
					var l = v1.Count;
					try {
						// mEntryS cannot be null here because reading EntryS just filled it. The
						// item values read in the loop are discarded.
						mEntryS.ValidationContext = ValidationContext;
						for (var i = 0; i < l; i++) {
							var t4 = v1[i];
						}
					} finally {
						mEntryS.ValidationContext = null;
					}
				}

				validation.Start("A");
				var v2 = EntryA;
				if (v2 != null) {
					var l = v2.Count;
					try {
						// The same pattern applies as for S. The context is set on mEntryA only
						// while its items are read, and the finally block removes it even if a
						// read throws.
						mEntryA.ValidationContext = ValidationContext;
						for (var i = 0; i < l; i++) {
							var t4 = v2[i];
						}
					} finally {
						mEntryA.ValidationContext = null;
					}
				}
			} catch (System.Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Type
		//
		// Entry type is name.
		public String EntryType {
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		// S
		//
		// Entry type is array of name.
		public IList<String> EntryS {
			get {
				if (mEntryS == null) {
					// The list is created on the first read and then reused until ClearCache or
					// the setter replaces it.
					mEntryS = GetAtomicArrayElement<String>("S", true, AtomicTypes.Names);
				}
				return mEntryS;
			}
			// The setter hands over the current cache and stores whatever SetAtomicArrayElement
			// returns, so the field tracks the newly written entry.
			set { mEntryS = SetAtomicArrayElement<String>("S", AtomicTypes.Names, mEntryS, value); }
		}

		// A
		//
		// Entry type is array of boolean.
		public IList<bool> EntryA {
			get {
				if (mEntryA == null) {
					mEntryA = GetAtomicArrayElement<bool>("A", true, AtomicTypes.Booleans);
				}
				return mEntryA;
			}
			set { mEntryA = SetAtomicArrayElement<bool>("A", AtomicTypes.Booleans, mEntryA, value); }
		}
		public override void ClearCache() {
			base.ClearCache();
			// Dropping both caches makes the next EntryS or EntryA read rebuild its list from the
			// dictionary.
			mEntryS = null;
			mEntryA = null;
		}

	}//CollectionSortElement

}
