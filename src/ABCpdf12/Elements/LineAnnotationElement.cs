/*
 * Wraps an element derived from MarkupAnnotationElement, exposing its entries as typed properties,
 * giving the PDF version each entry needs, and checking them against fixed rules. Array and
 * sub-element properties fetch their entry once and cache the wrapper in a protected field.
 * ClearCache drops those caches so the next read rebuilds them, while scalar properties read and
 * write the stored value every time. Validate walks the entries in a fixed order and calls
 * validation.Start with each key before its checks. It then uses the cached array fields directly,
 * which relies on the getter having just filled them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

#region Public Element
	public class LineAnnotationElement: MarkupAnnotationElement {

		#region Construction
		/// <summary>
		/// Every instance starts indirect; only the relation constructor can switch it to direct,
		/// and only when given CreationOptions.Direct.
		/// </summary>
		public LineAnnotationElement(): base() {
			Indirect = true;
			}
		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom and host, so a constructed
		/// instance is always bound to its data.
		/// </summary>
		public LineAnnotationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
			}
		public LineAnnotationElement(IndirectObject obj): this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
			}
		/// <summary>
		/// CreationOptions.Default leaves the indirect flag set by the parameterless constructor;
		/// relation contributes only its Host, where the new element is created.
		/// </summary>
		public LineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
			}
		/// <summary>
		/// The copy keeps this instance's current indirect setting rather than resetting it.
		/// </summary>
		public override object Clone() {
			return Element.Clone(this, Indirect);
			}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// The base list comes first and these three keys are appended. Validate checks the
			// first two for presence and value and only reads the third.
			entries.AddRange(new string[]{am.bkh(-420772616), am.bkh(-420805267), am.bkh(-420798323)});
			}
		#endregion Construction

		#region Properties
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryL = null;
		/// <summary>
		/// The first get fetches the array entry and caches the wrapper in mEntryL; later gets
		/// return that cache until ClearCache or the setter replaces it.
		/// </summary>
		public IList<double> EntryL {
			get {
				if (mEntryL == null) mEntryL = GetAtomicArrayElement<double>(am.bkh(-420805267), false, AtomicTypes.Numbers);
				return mEntryL;
				}
			// The cache takes whatever SetAtomicArrayElement returns, so it follows the written
			// entry rather than the caller's list object.
			set { mEntryL = SetAtomicArrayElement<double>(am.bkh(-420805267), AtomicTypes.Numbers, mEntryL, value); }
			}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS = null;
		public BorderStyleElement EntryBS {
			get {
				if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(am.bkh(-420745682), false, null);
				return mEntryBS;
				}
			set { mEntryBS = SetElement<BorderStyleElement>(am.bkh(-420745682), false, null, value); }
			}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryLE = null;
		public IList<string> EntryLE {
			get {
				if (mEntryLE == null) mEntryLE = GetAtomicArrayElement<string>(am.bkh(-420795856), false, AtomicTypes.Names);
				return mEntryLE;
				}
			set { mEntryLE = SetAtomicArrayElement<string>(am.bkh(-420795856), AtomicTypes.Names, mEntryLE, value); }
			}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC = null;
		public IList<double> EntryIC {
			get {
				if (mEntryIC == null) mEntryIC = GetAtomicArrayElement<double>(am.bkh(-420745689), false, AtomicTypes.Numbers);
				return mEntryIC;
				}
			set { mEntryIC = SetAtomicArrayElement<double>(am.bkh(-420745689), AtomicTypes.Numbers, mEntryIC, value); }
			}
		/// <summary>
		/// Scalar entries like this one are not cached: each get and set goes straight to the
		/// stored value, so ClearCache has nothing to reset for them.
		/// </summary>
		public double? EntryLL {
			get { return GetReal(am.bkh(-420798323)); }
			set { SetReal(am.bkh(-420798323), value); }
			}
		public double? EntryLLE {
			get { return GetReal(am.bkh(-420798221)); }
			set { SetReal(am.bkh(-420798221), value); }
			}
		public bool? EntryCap {
			get { return GetBool(am.bkh(-420798231)); }
			set { SetBool(am.bkh(-420798231), value); }
			}
		public override string EntryIT {
			get { return GetName(am.bkh(-420746532)); }
			set { SetName(am.bkh(-420746532), value); }
			}
		public double? EntryLLO {
			get { return GetReal(am.bkh(-420798233)); }
			set { SetReal(am.bkh(-420798233), value); }
			}
		public string EntryCP {
			get { return GetName(am.bkh(-420798214)); }
			set { SetName(am.bkh(-420798214), value); }
			}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure = null;
		public MeasureElement EntryMeasure {
			get {
				if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory);
				return mEntryMeasure;
				}
			set { mEntryMeasure = SetElement<MeasureElement>(am.bkh(-420795654), false, ElementFactories.MeasureElementFactory, value); }
			}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCO = null;
		public IList<double> EntryCO {
			get {
				if (mEntryCO == null) mEntryCO = GetAtomicArrayElement<double>(am.bkh(-420791823), false, AtomicTypes.Numbers);
				return mEntryCO;
				}
			set { mEntryCO = SetAtomicArrayElement<double>(am.bkh(-420791823), AtomicTypes.Numbers, mEntryCO, value); }
			}
		#endregion Properties

		#region Support
		/// <summary>
		/// Keys the base class knows take its answer; only a NotSupported result falls through to
		/// this class's keys, and a key unknown here as well still returns NotSupported.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			var result = base.GetEntryVersion(entry);
			if (result != PDFVersion.NotSupported) return result;

			if (entry == am.bkh(-420772616)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420805267)) return PDFVersion.PDF10;
			if (entry == am.bkh(-420745682)) return PDFVersion.PDF10;
			// This version depends on the entry's current contents: the live EntryLE values are
			// passed along with PDF14, so asking for it may fill the mEntryLE cache.
			if (entry == am.bkh(-420795856)) return AnnotationElement.GetLineEndingVersion(EntryLE, PDFVersion.PDF14);
			if (entry == am.bkh(-420745689)) return PDFVersion.PDF14;
			if (entry == am.bkh(-420798323)) return PDFVersion.PDF16;
			if (entry == am.bkh(-420798221)) return PDFVersion.PDF16;
			if (entry == am.bkh(-420798231)) return PDFVersion.PDF16;
			if (entry == am.bkh(-420746532)) return PDFVersion.PDF16;
			if (entry == am.bkh(-420798233)) return PDFVersion.PDF17;
			if (entry == am.bkh(-420798214)) return PDFVersion.PDF17;
			if (entry == am.bkh(-420795654)) return PDFVersion.PDF17;
			if (entry == am.bkh(-420791823)) return PDFVersion.PDF17;
			return result;
			}
		/// <summary>
		/// Only the cached wrapper fields are reset; the next property read fetches them again from
		/// the stored entries.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryL = null;
			mEntryBS = null;
			mEntryLE = null;
			mEntryIC = null;
			mEntryMeasure = null;
			mEntryCO = null;
			}

		static class FactoryHolder {
			static public Element.Factory Factory;
			}
		
		#endregion Support

		#region Validation
		/// <summary>
		/// If validation.Start refuses this element, the early return still runs the finally, so
		/// ValidationContext is cleared and Finish is called. Any exception thrown by a check is
		/// reported against this element instead of escaping.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				// string EntrySubtype
				validation.Start(am.bkh(-420772616));
				var str0 = EntrySubtype;
				if (str0 == null) validation.ReportMissingRequiredEntry();
				// A missing value is reported once, as missing; only a present value other than
				// the single accepted name is reported as incorrect.
				if (str0 != am.bkh(-420793812) && str0 != null) validation.ReportIncorrectEntryValue(str0);

				// IList<double> EntryL
				validation.Start(am.bkh(-420805267));
				var qry1 = EntryL;
				if (qry1 == null) validation.ReportMissingRequiredEntry();
				if (qry1 != null) {
					int num1 = qry1.Count;
					// A wrong count is reported but the items are still read, e.g. a three-item
					// array gives one count report followed by three reads.
					if (num1 != 4) validation.ReportIncorrectNumberOfEntries(4, num1);
					try {
						// mEntryL is non-null here because the EntryL getter has just cached the
						// same object returned in qry1. Items are read only while the array
						// carries this validation context, and the finally detaches it even if a
						// read throws.
						mEntryL.ValidationContext = ValidationContext;
						for (int num2 = 0; num2 < num1; ++num2) _ = qry1[num2];
						}
					finally { mEntryL.ValidationContext = null; }
					}

				// BorderStyleElement EntryBS
				validation.Start(am.bkh(-420745682));
				var qry2 = EntryBS;
				if (qry2 != null) qry2.Validate(validation);

				// IList<string> EntryLE
				validation.Start(am.bkh(-420795856));
				var qry3 = EntryLE;
				if (qry3 != null) {
					int num1 = qry3.Count;
					// As with EntryL, a wrong count is reported and the loop still checks every
					// item that is present.
					if (num1 != 2) validation.ReportIncorrectNumberOfEntries(2, num1);
					try {
						mEntryLE.ValidationContext = ValidationContext;
						for (int num2 = 0; num2 < num1; ++num2) {
							var str1 = qry3[num2];
							// Each item must be one of ten accepted names; a null item is skipped
							// without a report, and each bad item is reported separately.
							if (str1 == am.bkh(-420793436)
								|| str1 == am.bkh(-420745707)
								|| str1 == am.bkh(-420746559)
								|| str1 == am.bkh(-420795832)
								|| str1 == am.bkh(-420795784)
								|| str1 == am.bkh(-420795798)
								|| str1 == am.bkh(-420795814)
								|| str1 == am.bkh(-420795833)
								|| str1 == am.bkh(-420795468)
								|| str1 == am.bkh(-420795493)) continue;
							if (str1 != null) validation.ReportIncorrectEntryValue(str1);
							}
						}
					finally { mEntryLE.ValidationContext = null; }
					}

				// IList<double> EntryIC
				validation.Start(am.bkh(-420745689));
				var qry4 = EntryIC;
				if (qry4 != null) {
					// No count is enforced here. Each component must lie in the range 0 to 1
					// inclusive, e.g. 1.5 fails the second test and -0.2 the first, each producing
					// one report.
					int num1 = qry4.Count;
					try {
						mEntryIC.ValidationContext = ValidationContext;
						for (int num2 = 0; num2 < num1; ++num2) {
							var dbl1 = qry4[num2];
							if (dbl1 < 0) validation.ReportIncorrectEntryValue(dbl1.ToString());
							if (dbl1 > 1) validation.ReportIncorrectEntryValue(dbl1.ToString());
							}
						}
					finally { mEntryIC.ValidationContext = null; }
					}

				// double? EntryLL
				validation.Start(am.bkh(-420798323));
				var qry5 = EntryLL;
				// An absent entry is not reported, and any value is accepted: a negative length
				// only turns the leader lines the other way.

				// double? EntryLLE
				validation.Start(am.bkh(-420798221));
				var qry6 = EntryLLE;
				// Comparing a null double? with 0 yields false, so an absent entry passes; only a
				// present negative value is reported.
				if (qry6 < 0) validation.ReportIncorrectEntryValue(qry6.ToString());

				// bool? EntryCap
				validation.Start(am.bkh(-420798231));
				// The value is read but not checked, so true, false or absence all pass.
				var qry7 = EntryCap;

				// string EntryIT
				validation.Start(am.bkh(-420746532));
				var str2 = EntryIT;
				// Two names are accepted and an absent entry passes; anything else is reported
				// with its value.
				if (str2 != am.bkh(-420798243) && str2 != am.bkh(-420798259) && str2 != null) validation.ReportIncorrectEntryValue(str2);

				// double? EntryLLO
				validation.Start(am.bkh(-420798233));
				var qry8 = EntryLLO;
				if (qry8 < 0) validation.ReportIncorrectEntryValue(qry8.ToString());

				// string EntryCP
				validation.Start(am.bkh(-420798214));
				var str3 = EntryCP;
				// Same pattern as EntryIT: two accepted names, and null passes.
				if (str3 != am.bkh(-420747046) && str3 != am.bkh(-420741820) && str3 != null) validation.ReportIncorrectEntryValue(str3);

				// MeasureElement EntryMeasure
				validation.Start(am.bkh(-420795654));
				// The sub-element validates itself against the same validation object; an absent
				// entry is not reported.
				var qry9 = EntryMeasure;
				if (qry9 != null) qry9.Validate(validation);

				// IList<double> EntryCO
				validation.Start(am.bkh(-420791823));
				// Items are read under the validation context, but no count or value is checked.
				var qry10 = EntryCO;
				if (qry10 != null) {
					int num1 = qry10.Count;
					try {
						mEntryCO.ValidationContext = ValidationContext;
						for (int num2 = 0; num2 < num1; ++num2) {
							var dbl2 = qry10[num2];
							}
						}
					finally { mEntryCO.ValidationContext = null; }
					}
				}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally {
				// Runs on every path, including the early return and caught exceptions, so the
				// context never outlives this call.
				ValidationContext = null;
				validation.Finish(this);
				}
			}
		#endregion Validation
		}
#endregion Public Element
	}
