/*
 * Wraps a dictionary-backed PDF object with five entries, each read and written through a typed
 * property. The array entry and the nested floating-window element are cached after their first
 * read, and ClearCache drops them. The constructors either bind an existing atom or indirect
 * object, throwing ArgumentException when Assign rejects it, or create a fresh object in another
 * element's host. GetRequiredEntries and GetEntryVersion feed the shared fixup logic. Validate
 * walks the entries in turn, reports count and range problems, and recurses into the nested
 * element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	public class MediaScreenParametersMhBeElement : Element {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryB;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FloatingWindowParametersElement mEntryF;

		#region Public constructors

		public MediaScreenParametersMhBeElement(	) {
		}

		public MediaScreenParametersMhBeElement(Atom atom, IndirectObject host) : this()	{
			// Assign returns false for anything that is not a dictionary atom, and that surfaces
			// here as an ArgumentException.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}

		public MediaScreenParametersMhBeElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}

		public MediaScreenParametersMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// With CreationOptions.Default neither branch runs, so Indirect keeps the value the
			// parameterless constructor left.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Public interface

		public override bool Assign(Atom atom, IndirectObject host)	{
			// Both the base binding and the DictAtom check must succeed; a base success on a
			// non-dictionary atom still yields false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone() {
			return Clone<MediaScreenParametersMhBeElement>(this, Indirect);
		}

		#endregion

		#region Fixups

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkh(-420757864),
			});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// A version above PDF10 from the base is returned at once. Every key tested below is a
			// key of one of the five properties, and each leaves the result at PDF10.
			if (version != PDFVersion.PDF10) return version;
			if (entry == am.bkh(-420754843)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420754515)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420747089)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420743540)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkh(-420757864)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}

		public override void Validate(Validation validation) {
			try	{
				// Returning here still runs the finally block, so Finish(this) follows every
				// Start(this) and ValidationContext is reset.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkh(-420754843));
				// W and M are only read, so a failing read is caught below and passed to
				// ReportException instead of escaping.
				int? w = EntryW;
				validation.Start(am.bkh(-420754515));
				int i;
				IList<double> b = EntryB;
				// A non-null result means the EntryB getter has filled mEntryB, so the
				// ValidationContext assignments on it have a target. Example: [0.2, 1.5] reports a
				// count of 2 where 3 is expected, then reports 1.5 for being above 1.
				if (b != null) {
					int bc = b.Count;
					if (bc != 3) validation.ReportIncorrectNumberOfEntries(3, bc);
					try	{
						mEntryB.ValidationContext = ValidationContext;
						for (i = 0; i < bc; i++) {
							double c = b[i];
							if (c < 0) validation.ReportIncorrectEntryValue(c.ToString());
							if (c > 1) validation.ReportIncorrectEntryValue(c.ToString());
						}
					} finally {
						// Cleared in finally so the cached array does not keep the validation
						// context after an exception in the loop.
						mEntryB.ValidationContext = null;
					}
				}
				validation.Start(am.bkh(-420747089));
				double? o = EntryO;
				// When O is absent, o is null and both lifted comparisons are false, so nothing is
				// reported. A value of 1.2 is caught by the second check.
				if (o < 0) validation.ReportIncorrectEntryValue(o.ToString());
				if (o > 1) validation.ReportIncorrectEntryValue(o.ToString());
				validation.Start(am.bkh(-420743540));
				int? m = EntryM;
				validation.Start(am.bkh(-420757864));
				FloatingWindowParametersElement f = EntryF;
				if (f != null) {
					// The nested element runs its own Start and Finish against the same validation
					// object.
					f.Validate(validation);
				}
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
			// Dropping the cached wrappers makes the next EntryB or EntryF read build them again
			// from the current dictionary.
			base.ClearCache();
			mEntryB = null;
			mEntryF = null;
		}

		// W(optional) Window Type
		public int? EntryW {
			get { return GetNum(am.bkh(-420754843)); }
			set { SetNum(am.bkh(-420754843), value); }
		}

		// B(optional) Background Color
		public IList<double> EntryB {
			get {
				// A wrapper is built once and reused until ClearCache or the setter replaces it. A
				// null result is not cached, so an absent entry is looked up again on each read.
				if (mEntryB == null) mEntryB = GetAtomicArrayElement<double>(am.bkh(-420754515), false, AtomicTypes.Numbers);
				return mEntryB;
			}
			// The setter stores whatever SetAtomicArrayElement returns, so the cache matches the
			// value just written.
			set { mEntryB = SetAtomicArrayElement<double>(am.bkh(-420754515), AtomicTypes.Numbers, mEntryB, value); }
		}

		// O(optional) Opacity
		public double? EntryO {
			get { return GetReal(am.bkh(-420747089)); }
			set { SetReal(am.bkh(-420747089), value); }
		}

		// M(optional) Monitor Type
		public int? EntryM {
			get { return GetNum(am.bkh(-420743540)); }
			set { SetNum(am.bkh(-420743540), value); }
		}

		// F(required) Floating Window Parameters
		public FloatingWindowParametersElement EntryF {
			get {
				if (mEntryF == null) mEntryF = GetElement<FloatingWindowParametersElement>(am.bkh(-420757864), false, null);
				return mEntryF;
			}
			set { mEntryF = SetElement<FloatingWindowParametersElement>(am.bkh(-420757864), false, null, value); }
		}

		#endregion
	}
}
