/*
 * Models a markup annotation whose subtype must be one of four fixed names and which carries a
 * required numeric array, EntryQuadPoints. The array wrapper is cached in mEntryQuadPoints on
 * first read or set and dropped by ClearCache, so a later read fetches it again from the
 * dictionary. Validate checks the inherited entries, then the subtype, then reads each number of
 * the array while the array's own ValidationContext is set, and finally reads EntryIT.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Editing;
using WebAlvetor.ABCpdf12.Matrices;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class TextMarkupAnnotationElement : MarkupAnnotationElement {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryQuadPoints;
		public TextMarkupAnnotationElement(): base() { Indirect = true; }
		public TextMarkupAnnotationElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host): this() { if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); } }
		public TextMarkupAnnotationElement(IndirectObject obj): this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
		public TextMarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone() { return Clone<TextMarkupAnnotationElement>(this, Indirect); }

		/// <summary>
		/// Adds the subtype key and the quad-point key to the base list of required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkh(-420772616), am.bkh(-420798427) });
		}

		/// <summary>
		/// The base answer wins unless it is None. Then the subtype and quad-point keys map to
		/// PDF10 and the EntryIT key to PDF16.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion result = base.GetEntryVersion(entry);
			if (result != PDFVersion.None) return result;
			if (entry == am.bkh(-420772616)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420798427)) result = PDFVersion.PDF10;
			else if (entry == am.bkh(-420746532)) result = PDFVersion.PDF16;
			return result;
		}

		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkh(-420772616));
				string tempSubtype = EntrySubtype;
				if (tempSubtype == null) validation.ReportMissingRequiredEntry();
				// A present subtype other than the four accepted names is reported once. Null is
				// left to the missing-entry report above.
				if (tempSubtype != am.bkh(-420793756) && tempSubtype != am.bkh(-420793772) && tempSubtype != am.bkh(-420793851) && tempSubtype != am.bkh(-420793788) && tempSubtype != null) validation.ReportIncorrectEntryValue(tempSubtype);
				validation.Start(am.bkh(-420798427));
				IList<double> tempQuadPoints = EntryQuadPoints;
				if (tempQuadPoints == null) validation.ReportMissingRequiredEntry();
				if (tempQuadPoints != null) {
					int n = tempQuadPoints.Count;
					try {
						// tempQuadPoints came from the EntryQuadPoints getter, so when it is
						// non-null it is the same object as mEntryQuadPoints. Giving it this
						// context lets each element read report against the current validation.
						mEntryQuadPoints.ValidationContext = ValidationContext;
						// Each indexer read is the check for that element. An exception from a
						// read is caught by the outer handler, after the inner finally has cleared
						// the array's context.
						for (int i = 0; i < n; ++i) { double tempQuadPoint = tempQuadPoints[i]; }
					} finally { mEntryQuadPoints.ValidationContext = null; }
				}
				validation.Start(am.bkh(-420746532));
				string tempIT = EntryIT;
			}
			catch (Exception x) { validation.ReportException(this, x); } 
			finally { ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// The getter fetches and caches the wrapper once. The setter passes the old wrapper and
		/// the new list to SetAtomicArrayElement and keeps whatever wrapper it returns.
		/// </summary>
		public IList<double> EntryQuadPoints { get { if (mEntryQuadPoints == null) mEntryQuadPoints = GetAtomicArrayElement<double>(am.bkh(-420798427), false, AtomicTypes.Numbers); return mEntryQuadPoints; } set { mEntryQuadPoints = SetAtomicArrayElement(am.bkh(-420798427), AtomicTypes.Numbers, mEntryQuadPoints, value); } }
		public override string EntryIT { get { return GetName(am.bkh(-420746532)); } set { SetName(am.bkh(-420746532), value); } }
		/// <summary>
		/// Dropping the cached array makes the next EntryQuadPoints read rebuild it from the
		/// dictionary.
		/// </summary>
		public override void ClearCache() { base.ClearCache(); mEntryQuadPoints = null; }
	}
}
