/*
 * Wraps a dictionary element that holds one real-valued entry, one integer array and six integer
 * entries, gives each entry the PDF version it needs, and checks them. Assign accepts only
 * DictAtom data, so the constructors that bind existing data throw on anything else. Validate
 * reports each of the seven required entries when missing and reads the optional EntryP without a
 * check. The integer array is the only cached wrapper, so ClearCache resets just mEntryH.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

#region Public Element
	public class LinearizationParameterElement: Element {

		#region Construction
		/// <summary>
		/// No indirect flag is set here, so CreationOptions.Default keeps whatever the base
		/// constructor chose.
		/// </summary>
		public LinearizationParameterElement() : base() { }
		public LinearizationParameterElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
			}
		public LinearizationParameterElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
			}
		public LinearizationParameterElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
			}
		public override bool Assign(Atom atom, IndirectObject host) {
			// Both conditions must hold: the base assignment succeeds and the resulting atom is a
			// DictAtom; otherwise false is returned, which the binding constructors turn into
			// ArgumentException.
			return base.Assign(atom, host) && Atom as DictAtom != null;
			}
		public override object Clone() {
			return Element.Clone(this, Indirect);
			}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Seven keys follow the base list, matching the entries Validate reports as missing;
			// the EntryP key is not listed, so that entry stays optional.
			entries.AddRange(new string[]{am.bkh(-420792919), am.bkh(-420805267), am.bkh(-420745424), am.bkh(-420747089), am.bkh(-420743893), am.bkh(-420743424), am.bkh(-420746848)});
			}
		#endregion Construction

		#region Support
		public override PDFVersion GetEntryVersion(string entry) {
			var result = base.GetEntryVersion(entry);
			if (result != PDFVersion.NotSupported) return result;

			// After the base class returns NotSupported, the EntryLinearized key and the seven
			// single-letter names compared as literals all map to PDF12; anything else keeps
			// NotSupported.
			if (entry == am.bkh(-420792919)) return PDFVersion.PDF12;
			switch (entry) {
				case "L": return PDFVersion.PDF12;
				case "H": return PDFVersion.PDF12;
				case "O": return PDFVersion.PDF12;
				case "E": return PDFVersion.PDF12;
				case "N": return PDFVersion.PDF12;
				case "T": return PDFVersion.PDF12;
				case "P": return PDFVersion.PDF12;
				}
			return result;
			}
		public override void ClearCache() {
			base.ClearCache();
			mEntryH = null;
			}
		#endregion Support

		#region Validation
		public override void Validate(Validation validation) {
			try {
				// The early return still runs the finally, so Finish is called and the context is
				// cleared.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				// double? EntryLinearized
				validation.Start(am.bkh(-420792919));
				// Only presence is checked for this and the following scalar entries; their values
				// are not range-tested.
				if (EntryLinearized == null) validation.ReportMissingRequiredEntry();

				// int? EntryL
				validation.Start(am.bkh(-420805267));
				if (EntryL == null) validation.ReportMissingRequiredEntry();

				// IList<int> EntryH
				validation.Start(am.bkh(-420745424));
				var qry1 = EntryH;
				if (qry1 == null) validation.ReportMissingRequiredEntry();
				if (qry1 != null) {
					int num1 = qry1.Count;
					try {
						// The EntryH getter has just cached this same object in mEntryH, so it is
						// non-null here. Items are read with the context attached, which the
						// finally detaches. Neither the count nor the values are checked.
						mEntryH.ValidationContext = ValidationContext;
						for (int num2 = 0; num2 < num1; ++num2) _ = qry1[num2];
						}
					finally { mEntryH.ValidationContext = null; }
					}

				// int? EntryO
				validation.Start(am.bkh(-420747089));
				if (EntryO == null) validation.ReportMissingRequiredEntry();

				// int? EntryE
				validation.Start(am.bkh(-420743893));
				if (EntryE == null) validation.ReportMissingRequiredEntry();

				// int? EntryN
				validation.Start(am.bkh(-420743424));
				if (EntryN == null) validation.ReportMissingRequiredEntry();

				// int? EntryT
				validation.Start(am.bkh(-420746848));
				if (EntryT == null) validation.ReportMissingRequiredEntry();

				// int? EntryP
				validation.Start(am.bkh(-420773322));
				// Read only: an absent entry or any integer value passes.
				var qry2 = EntryP;
				}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally {
				// Runs on every path, including the early return and caught exceptions.
				ValidationContext = null;
				validation.Finish(this);
				}
			}
		#endregion Validation

		#region Properties
		public double? EntryLinearized {
			get { return GetReal(am.bkh(-420792919)); }
			set { SetReal(am.bkh(-420792919), value); }
			}
		public int? EntryL {
			get { return GetNum(am.bkh(-420805267)); }
			set { SetNum(am.bkh(-420805267), value); }
			}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryH = null;
		public IList<int> EntryH {
			get {
				if (mEntryH == null) mEntryH = GetAtomicArrayElement<int>(am.bkh(-420745424), false, AtomicTypes.Numbers);
				return mEntryH;
				}
			set { mEntryH = SetAtomicArrayElement<int>(am.bkh(-420745424), AtomicTypes.Numbers, mEntryH, value); }
			}
		public int? EntryO {
			get { return GetNum(am.bkh(-420747089)); }
			set { SetNum(am.bkh(-420747089), value); }
			}
		public int? EntryE {
			get { return GetNum(am.bkh(-420743893)); }
			set { SetNum(am.bkh(-420743893), value); }
			}
		public int? EntryN {
			get { return GetNum(am.bkh(-420743424)); }
			set { SetNum(am.bkh(-420743424), value); }
			}
		public int? EntryT {
			get { return GetNum(am.bkh(-420746848)); }
			set { SetNum(am.bkh(-420746848), value); }
			}
		public int? EntryP {
			get { return GetNum(am.bkh(-420773322)); }
			set { SetNum(am.bkh(-420773322), value); }
			}
		#endregion Properties
		}
#endregion Public Element
	}
