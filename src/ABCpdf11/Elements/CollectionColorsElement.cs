using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using System;
namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Typed view of a collection colour dictionary: five optional RGB arrays plus a type name,
	/// each read lazily from the underlying dictionary atom.
	/// </summary>
	public class CollectionColorsElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBackground;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCardBackground;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCardBorder;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPrimaryText;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntrySecondaryText;
		public CollectionColorsElement() : base() { }
		public CollectionColorsElement(Atom atom, IndirectObject host) : this() {
			// Assign fails when the atom is not a dictionary, so a wrapper is never built over an
			// array, name or number.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
		}
		public CollectionColorsElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
		}
		public CollectionColorsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect as the base class set it; only the explicit Indirect and
			// Direct options override it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Both the base assignment and the dictionary check must succeed; a non-dictionary atom
		/// yields false rather than an exception here.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone(this, Indirect);
		}
		#region Entries

		/// <summary>
		/// Required. The value of the T entry in the associated CI dictionary (see Table 18). The only defined value is ColorSchema.
		/// </summary>
		public string EntryType { 
			get { return GetName(am.bkh(-420760090)); } 
			set { SetName(am.bkh(-420760090), value); } 
		}
		/// <summary>
		/// An array of three numbers in the range 0.0 to 1.0 representing the RGB components of the background color.*added; not to be confused with the overal background color of the collection.
		/// </summary>
		public IList<double> EntryBackground { 
			// The array wrapper is cached on first read, so later reads see the same list object
			// until ClearCache or the setter replaces it.
			get { if (mEntryBackground == null) mEntryBackground = GetAtomicArrayElement<double>(am.bkh(-420745722), false, AtomicTypes.Numbers); return mEntryBackground; } 
			// The setter stores whatever SetAtomicArrayElement returns, keeping the cache in step
			// with the dictionary entry just written.
			set { mEntryBackground = SetAtomicArrayElement<double>(am.bkh(-420745722), AtomicTypes.Numbers, mEntryBackground, value); } 
		}
		/// <summary>
		/// An array of three numbers in the range 0.0 to 1.0 representing the RGB components of the item card background color.
		/// </summary>
		public IList<double> EntryCardBackground { 
			get { if (mEntryCardBackground == null) mEntryCardBackground = GetAtomicArrayElement<double>(am.bkh(-420745609), false, AtomicTypes.Numbers); return mEntryCardBackground; } 
			set { mEntryCardBackground = SetAtomicArrayElement<double>(am.bkh(-420745609), AtomicTypes.Numbers, mEntryCardBackground, value); } 
		}
		/// <summary>
		/// An array of three numbers in the range 0.0 to 1.0 representing the RGB components of the item card border color. That color shall also be used for any element indicating a sort order.
		/// </summary>
		public IList<double> EntryCardBorder { 
			get { if (mEntryCardBorder == null) mEntryCardBorder = GetAtomicArrayElement<double>(am.bkh(-420745640), false, AtomicTypes.Numbers); return mEntryCardBorder; } 
			set { mEntryCardBorder = SetAtomicArrayElement<double>(am.bkh(-420745640), AtomicTypes.Numbers, mEntryCardBorder, value); } 
		}
		/// <summary>
		/// An array of three numbers in the range 0.0 to 1.0 representing the RGB components of the item card primary text color (such as the key in a key: value pair or the title of an item).
		/// </summary>
		public IList<double> EntryPrimaryText { 
			get { if (mEntryPrimaryText == null) mEntryPrimaryText = GetAtomicArrayElement<double>(am.bkh(-420745655), false, AtomicTypes.Numbers); return mEntryPrimaryText; } 
			set { mEntryPrimaryText = SetAtomicArrayElement<double>(am.bkh(-420745655), AtomicTypes.Numbers, mEntryPrimaryText, value); } 
		}
		/// <summary>
		/// An array of three numbers in the range 0.0 to 1.0 representing the RGB components of the item card secondary text color (such as value in a key: value pair).
		/// </summary>
		public IList<double> EntrySecondaryText { 
			get { if (mEntrySecondaryText == null) mEntrySecondaryText = GetAtomicArrayElement<double>(am.bkh(-420745281), false, AtomicTypes.Numbers); return mEntrySecondaryText; } 
			set { mEntrySecondaryText = SetAtomicArrayElement<double>(am.bkh(-420745281), AtomicTypes.Numbers, mEntrySecondaryText, value); } 
		}
		#endregion
		#region Validation
		/// <summary>
		/// Each entry is checked in turn, and validation.Start before it names the entry so reports
		/// are attributed to that key.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				// Start returning false stops this dictionary from being validated again, which
				// guards against revisiting shared or cyclic objects.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext stays set only for this call; the finally block clears it even
				// if a check throws.
				ValidationContext = validation;
				// Required. The value of the T entry in the associated CI dictionary (see Table 18). The only defined value is ColorSchema.
				validation.Start(am.bkh(-420760090));
				string entryType = EntryType;
				// A missing type is accepted; only a present value other than the defined one is
				// reported.
				if (entryType != am.bkh(-420745309) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				// An array of three numbers in the range 0.0 to 1.0 representing the RGB components of the background color.*added; not to be confused with the overal background color of the collection.
				validation.Start(am.bkh(-420745722));
				var entryBackground = EntryBackground;
				if (entryBackground != null) {
					int entryBackgroundCount = entryBackground.Count;
					// A wrong count is reported but the loop still checks every element present,
					// so a four-element array gets both a count report and any range reports.
					if (entryBackgroundCount != 3) validation.ReportIncorrectNumberOfEntries(3, entryBackgroundCount);
					try {
						// The array wrapper borrows the element's context while its items are read
						// and always gives it back in the finally block.
						mEntryBackground.ValidationContext = ValidationContext;
						for (int i = 0; i < entryBackgroundCount; i++) {
							var x5 = entryBackground[i];
							// Each component must lie in 0 to 1 inclusive; 1.2 is reported, while
							// 0 and 1 pass.
							if (x5 < 0) validation.ReportIncorrectEntryValue(x5.ToString());
							if (x5 > 1) validation.ReportIncorrectEntryValue(x5.ToString());
						}
					} finally {
						mEntryBackground.ValidationContext = null;
					}
				}
				// An array of three numbers in the range 0.0 to 1.0 representing the RGB components of the item card background color.
				validation.Start(am.bkh(-420745609));
				var entryCardBackground = EntryCardBackground;
				if (entryCardBackground != null) {
					int entryCardBackgroundCount = entryCardBackground.Count;
					if (entryCardBackgroundCount != 3) validation.ReportIncorrectNumberOfEntries(3, entryCardBackgroundCount);
					try {
						mEntryCardBackground.ValidationContext = ValidationContext;
						for (int i = 0; i < entryCardBackgroundCount; i++) {
							var x6 = entryCardBackground[i];
							if (x6 < 0) validation.ReportIncorrectEntryValue(x6.ToString());
							if (x6 > 1) validation.ReportIncorrectEntryValue(x6.ToString());
						}
					} finally {
						mEntryCardBackground.ValidationContext = null;
					}
				}
				// An array of three numbers in the range 0.0 to 1.0 representing the RGB components of the item card border color. That color shall also be used for any element indicating a sort order.
				validation.Start(am.bkh(-420745640));
				var entryCardBorder = EntryCardBorder;
				if (entryCardBorder != null) {
					int entryCardBorderCount = entryCardBorder.Count;
					if (entryCardBorderCount != 3) validation.ReportIncorrectNumberOfEntries(3, entryCardBorderCount);
					try {
						mEntryCardBorder.ValidationContext = ValidationContext;
						for (int i = 0; i < entryCardBorderCount; i++) {
							var x7 = entryCardBorder[i];
							if (x7 < 0) validation.ReportIncorrectEntryValue(x7.ToString());
							if (x7 > 1) validation.ReportIncorrectEntryValue(x7.ToString());
						}
					} finally {
						mEntryCardBorder.ValidationContext = null;
					}
				}
				// An array of three numbers in the range 0.0 to 1.0 representing the RGB components of the item card primary text color (such as the key in a key: value pair or the title of an item).
				validation.Start(am.bkh(-420745655));
				var entryPrimaryText = EntryPrimaryText;
				if (entryPrimaryText != null) {
					int entryPrimaryTextCount = entryPrimaryText.Count;
					if (entryPrimaryTextCount != 3) validation.ReportIncorrectNumberOfEntries(3, entryPrimaryTextCount);
					try {
						mEntryPrimaryText.ValidationContext = ValidationContext;
						for (int i = 0; i < entryPrimaryTextCount; i++) {
							var x8 = entryPrimaryText[i];
							if (x8 < 0) validation.ReportIncorrectEntryValue(x8.ToString());
							if (x8 > 1) validation.ReportIncorrectEntryValue(x8.ToString());
						}
					} finally {
						mEntryPrimaryText.ValidationContext = null;
					}
				}
				// An array of three numbers in the range 0.0 to 1.0 representing the RGB components of the item card secondary text color (such as value in a key: value pair).
				validation.Start(am.bkh(-420745281));
				var entrySecondaryText = EntrySecondaryText;
				if (entrySecondaryText != null) {
					int entrySecondaryTextCount = entrySecondaryText.Count;
					if (entrySecondaryTextCount != 3) validation.ReportIncorrectNumberOfEntries(3, entrySecondaryTextCount);
					try {
						mEntrySecondaryText.ValidationContext = ValidationContext;
						for (int i = 0; i < entrySecondaryTextCount; i++) {
							var x9 = entrySecondaryText[i];
							if (x9 < 0) validation.ReportIncorrectEntryValue(x9.ToString());
							if (x9 > 1) validation.ReportIncorrectEntryValue(x9.ToString());
						}
					} finally {
						mEntrySecondaryText.ValidationContext = null;
					}
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion
		/// <summary>
		/// The base class answers first; a nonzero result from it wins over anything defined here.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;
			// The type entry is listed as needing PDF 2.0 while the colour arrays need the 1.7
			// extension level 3.
			if (entry == am.bkh(-420760090)) return PDFVersion.PDF20;
			if (entry == am.bkh(-420745722)
				|| entry == am.bkh(-420745609)
				|| entry == am.bkh(-420745640)
				|| entry == am.bkh(-420745655)
				|| entry == am.bkh(-420745281)) return PDFVersion.PDF17Extension3;
			// Unknown keys fall through with the base result, which is zero.
			return v;
		}
		/// <summary>
		/// Drops every cached wrapper so the next read goes back to the dictionary, needed after
		/// the underlying atom changes.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryBackground = default;
			mEntryCardBackground = default;
			mEntryCardBorder = default;
			mEntryPrimaryText = default;
			mEntrySecondaryText = default;
		}
	}
}
