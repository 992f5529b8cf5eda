using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
    /// <summary>
    /// Wraps a portfolio colour scheme dictionary; each entry is an optional DeviceRGB triple whose
    /// components are checked to lie between 0 and 1.
    /// </summary>
    public class CollectionColorsElement: Element {
        #region entries
        /// <summary>
        /// Each cached array wrapper is filled on first read of its property and dropped by
        /// ClearCache, so a stale wrapper never outlives a cache reset.
        /// </summary>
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
        #endregion

        #region Construction
        public CollectionColorsElement(): base() { }
        /// <summary>
        /// Throws when the atom is not a dictionary, because Assign below rejects anything other
        /// than a DictAtom.
        /// </summary>
        public CollectionColorsElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
        public CollectionColorsElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
        /// <summary>
        /// Default options leave Indirect as the base constructor set it; only explicit Indirect or
        /// Direct overrides it before the object is created in the relation's host.
        /// </summary>
        public CollectionColorsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Base assignment must succeed first; a non-dictionary atom then makes the whole
        /// assignment fail.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() { return Element.Clone(this, Indirect); }
        #endregion

        public const string kEntryType = "Type";
        public const string kEntryBackground = "Background";
        public const string kEntryCardBackground = "CardBackground";
        public const string kEntryCardBorder = "CardBorder";
        public const string kEntryPrimaryText = "PrimaryText";
        public const string kEntrySecondaryText = "SecondaryText";

        #region Entry access
        /// <summary>
        /// A non-zero version from the base class wins; only entries the base does not know fall
        /// through to the table below, and unknown names return that zero.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != 0) return ver;

            // Type is only recognised here from PDF 2.0, while the colour entries date from the
            // 1.7 extension level 3.
            if (entry == am.bkh(-420760090)) { //"Type"
                return PDFVersion.PDF20;
            } else if (entry == am.bkh(-420745722)) { //"Background"
                return PDFVersion.PDF17Extension3;
            } else if (entry == am.bkh(-420745609)) { //"CardBackground"
                return PDFVersion.PDF17Extension3;
            } else if (entry == am.bkh(-420745640)) { //"CardBorder"
                return PDFVersion.PDF17Extension3;
            } else if (entry == am.bkh(-420745655)) { //"PrimaryText"
                return PDFVersion.PDF17Extension3;
            } else if (entry == am.bkh(-420745281)) { //"SecondaryText"
                return PDFVersion.PDF17Extension3;
            }

            return ver;
        }

        #region Validation
        /// <summary>
        /// Validation starts each entry in turn so that any report is attributed to the entry most
        /// recently started.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                // A false Start means this element should not be checked now, so it returns at
                // once and the finally block still finishes it.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after the base validation so the context covers only this class's entry
                // checks; it is cleared in the finally block.
                ValidationContext = validation;

                validation.Start(am.bkh(-420760090)); //"Type"
                {
                    var EntryType = this.EntryType;
                    // An absent Type is allowed; only a present value other than the expected name
                    // is reported.
                    if (EntryType != am.bkh(-420745309) && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
                }

                validation.Start(am.bkh(-420745722)); //"Background"
                {
                    var arr = EntryBackground;
                    if (arr != null) {
                        var arrCount = arr.Count;
                        // A wrong count is reported but the components that are present are still
                        // range-checked, so a two-item array gets both reports.
                        if (arrCount != 3) validation.ReportIncorrectNumberOfEntries(3, arrCount);
                        try {
                            // The array wrapper borrows the context only for the loop and is
                            // always released, even if reading an item throws.
                            mEntryBackground.ValidationContext = ValidationContext;
                            for (var i = 0; i < arrCount; ++i) {
                                var arrEntry = arr[i];
                                // A value below 0 and one above 1 are separate checks, so each
                                // out-of-range component yields exactly one report.
                                if (arrEntry < 0) validation.ReportIncorrectEntryValue(arrEntry.ToString());
                                if (arrEntry > 1) validation.ReportIncorrectEntryValue(arrEntry.ToString());
                            }
                        } finally { mEntryBackground.ValidationContext = null; }
                    }
                }

                validation.Start(am.bkh(-420745609)); //"CardBackground"
                {
                    var arr = EntryCardBackground;
                    if (arr != null) {
                        var arrCount = arr.Count;
                        if (arrCount != 3) validation.ReportIncorrectNumberOfEntries(3, arrCount);
                        try {
                            mEntryCardBackground.ValidationContext = ValidationContext;
                            for (var i = 0; i < arrCount; ++i) {
                                var arrEntry = arr[i];
                                if (arrEntry < 0) validation.ReportIncorrectEntryValue(arrEntry.ToString());
                                if (arrEntry > 1) validation.ReportIncorrectEntryValue(arrEntry.ToString());
                            }
                        } finally { mEntryCardBackground.ValidationContext = null; }
                    }
                }

                validation.Start(am.bkh(-420745640)); //"CardBorder"
                {
                    var arr = EntryCardBorder;
                    if (arr != null) {
                        var arrCount = arr.Count;
                        if (arrCount != 3) validation.ReportIncorrectNumberOfEntries(3, arrCount);
                        try {
                            mEntryCardBorder.ValidationContext = ValidationContext;
                            for (var i = 0; i < arrCount; ++i) {
                                var arrEntry = arr[i];
                                if (arrEntry < 0) validation.ReportIncorrectEntryValue(arrEntry.ToString());
                                if (arrEntry > 1) validation.ReportIncorrectEntryValue(arrEntry.ToString());
                            }
                        } finally { mEntryCardBorder.ValidationContext = null; }
                    }
                }

                validation.Start(am.bkh(-420745655)); //"PrimaryText"
                {
                    var arr = EntryPrimaryText;
                    if (arr != null) {
                        var arrCount = arr.Count;
                        if (arrCount != 3) validation.ReportIncorrectNumberOfEntries(3, arrCount);
                        try {
                            mEntryPrimaryText.ValidationContext = ValidationContext;
                            for (var i = 0; i < arrCount; ++i) {
                                var arrEntry = arr[i];
                                if (arrEntry < 0) validation.ReportIncorrectEntryValue(arrEntry.ToString());
                                if (arrEntry > 1) validation.ReportIncorrectEntryValue(arrEntry.ToString());
                            }
                        } finally { mEntryPrimaryText.ValidationContext = null; }
                    }
                }

                validation.Start(am.bkh(-420745281)); //"SecondaryText"
                {
                    var arr = EntrySecondaryText;
                    if (arr != null) {
                        var arrCount = arr.Count;
                        if (arrCount != 3) validation.ReportIncorrectNumberOfEntries(3, arrCount);
                        try {
                            mEntrySecondaryText.ValidationContext = ValidationContext;
                            for (var i = 0; i < arrCount; ++i) {
                                var arrEntry = arr[i];
                                if (arrEntry < 0) validation.ReportIncorrectEntryValue(arrEntry.ToString());
                                if (arrEntry > 1) validation.ReportIncorrectEntryValue(arrEntry.ToString());
                            }
                        } finally { mEntrySecondaryText.ValidationContext = null; }
                    }
                }

            } catch (Exception exception) { // shouldn't throw (other than host null), but just in case
                validation.ReportException(this, exception); 
            } finally {
                // Context is cleared before Finish so a later access outside validation does not
                // report into a finished run.
                ValidationContext = null;
                validation.Finish(this); 
            }
        }
        #endregion

        #region Entry definitions

        /// <summary>
        /// (Optional) The type of PDF object that this dictionary describes; if present,
        /// must be Collection for a portfolio dictionary.
        /// </summary>
        public string EntryType {
            get {
                return GetName(am.bkh(-420760090)); //"Type"
            }
            set {
                SetName(am.bkh(-420760090), value);
            }
        }

        /// <summary>
        /// (Optional) An array of three numbers in the range 0.0 to 1.0 representing the components
        /// in the DeviceRGB color space of the color to be used for the background of the entire
        /// document area. If this entry is absent, the color used will be the default background setting
        /// of the viewer application.
        /// </summary>
        public IList<double> EntryBackground {
            get {
                // The false argument asks for the array without making it indirect; it is read
                // lazily and may stay null when the entry is absent.
                if (mEntryBackground == null) mEntryBackground = GetAtomicArrayElement<double>(am.bkh(-420745722), false, AtomicTypes.Numbers); //"Background"
                return mEntryBackground; }
            set {
                // The setter returns the wrapper that now matches the stored entry, so the cache
                // stays in step with the dictionary.
                mEntryBackground = SetAtomicArrayElement<double>(am.bkh(-420745722), AtomicTypes.Numbers, mEntryBackground, value);
            }
        }

        /// <summary>
        /// (Optional) An array of three numbers in the range 0.0 to 1.0 representing the components
        /// in the DeviceRGB color space of the color to be used for the background of collection
        /// items. If this entry is absent, the color used will be the default background setting of the
        /// viewer application.
        /// </summary>
        public IList<double> EntryCardBackground {
            get {
                if (mEntryCardBackground == null) mEntryCardBackground = GetAtomicArrayElement<double>(am.bkh(-420745609), false, AtomicTypes.Numbers); //"CardBackground"
                return mEntryCardBackground; }
            set {
                mEntryCardBackground = SetAtomicArrayElement<double>(am.bkh(-420745609), AtomicTypes.Numbers, mEntryCardBackground, value);
            }
        }

        /// <summary>
        /// (Optional) An array of three numbers in the range 0.0 to 1.0 representing the components
        /// in the DeviceRGB color space of the color to be used for item card borders. If this entry
        /// is absent, the color used will be the default card border setting of the viewer application.
        /// </summary>
        public IList<double> EntryCardBorder {
            get {
                if (mEntryCardBorder == null) mEntryCardBorder = GetAtomicArrayElement<double>(am.bkh(-420745640), false, AtomicTypes.Numbers); //"CardBorder"
                return mEntryCardBorder; }
            set {
                mEntryCardBorder = SetAtomicArrayElement<double>(am.bkh(-420745640), AtomicTypes.Numbers, mEntryCardBorder, value);
            }
        }

        /// <summary>
        /// (Optional) An array of three numbers in the range 0.0 to 1.0 representing the components in the
        /// DeviceRGB color space of the color to be used for the primary text of cards (the main displayed
        /// fields/filenames). If this entry is absent, the color used will be default text setting of the viewer
        /// application.
        /// </summary>
        public IList<double> EntryPrimaryText {
            get {
                if (mEntryPrimaryText == null) mEntryPrimaryText = GetAtomicArrayElement<double>(am.bkh(-420745655), false, AtomicTypes.Numbers); //"PrimaryText"
                return mEntryPrimaryText; }
            set {
                mEntryPrimaryText = SetAtomicArrayElement<double>(am.bkh(-420745655), AtomicTypes.Numbers, mEntryPrimaryText, value);
            }
        }

        /// <summary>
        ///  (Optional) An array of three numbers in the range 0.0 to 1.0 representing the components in the
        ///  DeviceRGB color space of the color to be used for the secondary text of cards (could be metadata
        ///  fields for instance, and might move to a drop down menu in future, so should be less easily visible).
        ///  If this entry is absent, the color used will be default text setting of the viewer application.
        /// </summary>
        public IList<double> EntrySecondaryText {
            get {
                if (mEntrySecondaryText == null) mEntrySecondaryText = GetAtomicArrayElement<double>(am.bkh(-420745281), false, AtomicTypes.Numbers); //"SecondaryText"
                return mEntrySecondaryText; }
            set {
                mEntrySecondaryText = SetAtomicArrayElement<double>(am.bkh(-420745281), AtomicTypes.Numbers, mEntrySecondaryText, value);
            }
        }
        #endregion Entry definitions
        #endregion Entry access

        /// <summary>
        /// Drops all cached array wrappers so the next access rereads them from the underlying
        /// dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryBackground = null;
            mEntryCardBackground = null;
            mEntryCardBorder = null;
            mEntryPrimaryText = null;
            mEntrySecondaryText = null;
        }

    }
}
