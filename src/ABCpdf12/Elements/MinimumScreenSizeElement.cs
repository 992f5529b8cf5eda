/*
 * Wraps a dictionary whose required V entry is an integer array, alongside an optional name and an
 * optional integer. The V array wrapper is cached in mEntryV on first read and dropped by
 * ClearCache, while the other entries go straight to the dictionary. Validate requires V to be
 * present with exactly two non-negative entries. While checking the array it briefly hands the
 * validation context to the cached wrapper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	public class MinimumScreenSizeElement : Element {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryV;

		#region Public constructors

		public MinimumScreenSizeElement(	) {
		}

		public MinimumScreenSizeElement(Atom atom, IndirectObject host) : this()	{
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		public MinimumScreenSizeElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public MinimumScreenSizeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Public interface

		public override bool Assign(Atom atom, IndirectObject host)	{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone() {
			return Clone<MinimumScreenSizeElement>(this, Indirect);
		}

		#endregion

		#region Fixups

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420746856),
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDF10) return version;
			if (entry == am.bkh(-420760090)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420746856)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420743540)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}

		public override void Validate(Validation validation) {
			try	{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420760090));
				string type = EntryType;
				// A null Type passes because the entry is optional; any name other than the single
				// accepted one is reported.
				if (type != am.bkh(-420793706) && type != null) validation.ReportIncorrectEntryValue(type);
				validation.Start(am.bkh(-420746856));
				IList<int> v = EntryV;
				int i;
				// A missing V is reported once and the following block is skipped, so no count
				// report follows.
				if (v == null) validation.ReportMissingRequiredEntry();
				if (v != null) {
					int vc = v.Count;
					// Example: [800, -1, 600] reports 3 entries where 2 are expected, then -1 as
					// an incorrect value. Every element is still checked despite the wrong count.
					if (vc != 2) validation.ReportIncorrectNumberOfEntries(2, vc);
					try	{
						// v is non-null here only because the getter assigned mEntryV, so this
						// dereference depends on EntryV having been read first.
						mEntryV.ValidationContext = ValidationContext;
						for (i = 0; i < vc; i++) {
							int v0 = v[i];
							if (v0 < 0) validation.ReportIncorrectEntryValue(v0.ToString());
						}
					} finally {
						// Reset in finally so an exception from an element read does not leave the
						// context on the cached array.
						mEntryV.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420743540));
				int? m = EntryM;
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Safe attribute accessors

		//this method will clear any cached containers so they can be lazily reloaded if required
		public override void ClearCache(	) {
			base.ClearCache();
			// The next EntryV read rebuilds the array wrapper from the dictionary.
			mEntryV = null;
		}

		// Type(optional) Type
		public string EntryType {
			get { return GetName(am.bkh(-420760090)); }
			set { SetName(am.bkh(-420760090), value); }
		}

		// V(required) Value
		public IList<int> EntryV {
			get {
				if (mEntryV == null) mEntryV = GetAtomicArrayElement<int>(am.bkh(-420746856), false, AtomicTypes.Numbers);
				return mEntryV;
			}
			// The returned wrapper replaces the cache, so later reads see the value just written.
			set { mEntryV = SetAtomicArrayElement<int>(am.bkh(-420746856), AtomicTypes.Numbers, mEntryV, value); }
		}

		// M(optional) Media Type
		public int? EntryM {
			get { return GetNum(am.bkh(-420743540)); }
			set { SetNum(am.bkh(-420743540), value); }
		}

		#endregion
	}
}
