/*
 * Wraps a PDF CIDFont dictionary and exposes its entries as typed properties, along with the list
 * of required keys, the PDF version of each key and a validation pass. Properties that return
 * sub-dictionaries, arrays or streams build a wrapper on first read and keep it in a protected
 * field. Later reads return that same object until a setter replaces it or ClearCache drops it.
 * Validate walks the entries in a fixed order, opening each one with validation.Start. It hands
 * nested objects (CIDSystemInfo, FontDescriptor, the W and W2 items, CIDToGIDMap) to their own
 * Validate methods.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
    public class CIDFontElement : FontElement {

        #region Members

        /// <summary>
        /// Each cached wrapper below is filled on the first read of its Entry property and replaced
        /// by whatever its setter's SetElement or SetArrayElement call returns. ClearCache sets it
        /// back to null, so the next read wraps the dictionary entry again.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected CIDSystemInfoElement mEntryCIDSystemInfo;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FontDescriptorElement mEntryFontDescriptor;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryW;
        /// <summary>
        /// DW2 is held as an atomic array of doubles rather than an array of elements, and its
        /// setter passes the current wrapper back to SetAtomicArrayElement.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDW2;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryW2;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryCIDToGIDMap;

        #endregion

        #region Constructors

        /// <summary>
        /// A new CID font element starts out indirect; only the Element-based constructor with
        /// CreationOptions.Direct turns this off.
        /// </summary>
        public CIDFontElement() {
            Indirect = true;
        }

        /// <summary>
        /// Throws an ArgumentException without a message when Assign rejects the atom, so a
        /// constructed instance is always bound to data that Assign accepted.
        /// </summary>
        public CIDFontElement(Atom atom, IndirectObject host)
            : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException();
            }
        }

        public CIDFontElement(IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Creates fresh data in the same host as relation. With CreationOptions.Default, the
        /// Indirect = true from the default constructor stands.
        /// </summary>
        public CIDFontElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }

        #endregion

        public override object Clone() {
            return Element.Clone(this, Indirect);
        }

        /// <summary>
        /// Appends to the keys the base class added; these five are the entries Validate reports as
        /// missing when absent.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Type", "Subtype", "BaseFont", "CIDSystemInfo", "FontDescriptor" });
        }

        /// <summary>
        /// The base class answers first, and any result other than None wins. Only otherwise does
        /// the switch map this dictionary's keys to PDF10. An unknown key such as "Foo" falls
        /// through and returns the base's None.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            var result = base.GetEntryVersion(entry);
            if (result != PDFVersion.None)
                return result;

            switch (entry) {
                case "Type":
                case "Subtype":
                case "BaseFont":
                case "CIDSystemInfo":
                case "FontDescriptor":
                case "DW":
                case "W":
                case "DW2":
                case "W2":
                case "CIDToGIDMap":
                    result = PDFVersion.PDF10;
                    break;
            }

            return result;
        }

        #region Validation

        /// <summary>
        /// When validation.Start(this) returns false, the early return still runs the finally
        /// block. That block clears ValidationContext and calls validation.Finish(this), so each
        /// Start(this) is paired with a Finish.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }

                base.Validate(validation);

                // Set after base.Validate so that the W, DW2 and W2 array wrappers below can
                // borrow this context; the finally block resets it to null.
                ValidationContext = validation;

                validation.Start("Type");
                {
                    var val = EntryType;
                    if (val == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                    // A missing Type is reported only as missing, not also as an incorrect value;
                    // any present value other than Font is reported as incorrect.
                    if (val != null && val != "Font") {
                        validation.ReportIncorrectEntryValue(val);
                    }
                }

                validation.Start("Subtype");
                {
                    var val = EntrySubtype;
                    if (val == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                    // Only the two CIDFont subtypes are accepted; for example, a Subtype of Type1
                    // is reported as an incorrect value.
                    if (val != null && val != "CIDFontType0" && val != "CIDFontType2") {
                        validation.ReportIncorrectEntryValue(val);
                    }
                }

                validation.Start("BaseFont");
                {
                    var val = EntryBaseFont;
                    if (val == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                }

                validation.Start("CIDSystemInfo");
                {
                    var val = EntryCIDSystemInfo;
                    if (val == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                    if (val != null) {
                        val.Validate(validation);
                    }
                }

                validation.Start("FontDescriptor");
                {
                    var val = EntryFontDescriptor;
                    if (val == null) {
                        validation.ReportMissingRequiredEntry();
                    }
                    if (val != null) {
                        // FontDescriptor has to be held by reference. A descriptor with no Ref is
                        // reported as not an indirect object but is still validated.
                        if (val.Ref == null && ValidationContext != null) {
                            ValidationContext.ReportNotIndirectObject();
                        }
                        val.Validate(validation);
                    }
                }

                validation.Start("DW");
                {
                    var val = EntryDW;
                }

                validation.Start("W");
                {
                    var val = EntryW;
                    if (val != null) {
                        int l = val.Count;
                        try {
                            // val is the same object as mEntryW, because the EntryW getter just
                            // cached it. The array borrows this element's context only while its
                            // items are validated, and the finally block clears it even if an item
                            // throws.
                            mEntryW.ValidationContext = ValidationContext;
                            for (int i = 0; i < l; i++) {
                                var item = val[i];
                                if (item != null) {
                                    item.Validate(validation);
                                }
                            }
                        }
                        finally {
                            mEntryW.ValidationContext = null;
                        }
                    }
                }

                validation.Start("DW2");
                {
                    var val = EntryDW2;
                    if (val != null) {
                        int l = val.Count;
                        // DW2 must hold exactly two numbers. A three-element array, for example,
                        // reports ReportIncorrectNumberOfEntries(2, 3), and the loop still visits
                        // all three items.
                        if (l != 2) {
                            validation.ReportIncorrectNumberOfEntries(2, l);
                        }
                        try {
                            mEntryDW2.ValidationContext = ValidationContext;
                            for (int i = 0; i < l; i++) {
                                var item = val[i];
                            }
                        }
                        finally {
                            mEntryDW2.ValidationContext = null;
                        }
                    }
                }

                validation.Start("W2");
                {
                    var val = EntryW2;
                    if (val != null) {
                        int l = val.Count;
                        try {
                            // W2 borrows the context the same way W does, and its null items are
                            // skipped.
                            mEntryW2.ValidationContext = ValidationContext;
                            for (int i = 0; i < l; i++) {
                                var item = val[i];
                                if (item != null) {
                                    item.Validate(validation);
                                }
                            }
                        }
                        finally {
                            mEntryW2.ValidationContext = null;
                        }
                    }
                }

                validation.Start("CIDToGIDMap");
                {
                    var val = EntryCIDToGIDMap;
                    if (val != null) {
                        // A name-valued CIDToGIDMap may only be Identity, while a stream value
                        // skips this check; either form is then validated on its own.
                        var nameAtom = val.Atom as NameAtom;
                        if (nameAtom != null) {
                            string strVal = nameAtom.Text;
                            if (strVal != null && strVal != "Identity") {
                                validation.ReportIncorrectEntryValue(strVal);
                            }
                        }
                    }
                    if (val != null) {
                        val.Validate(validation);
                    }
                }
            }
            catch (Exception ex) {
                // Any exception stops the remaining entry checks for this font. It is recorded
                // through ReportException and does not propagate to the caller.
                validation.ReportException(this, ex);
            }
            finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries

        /// <summary>
        /// Subtype and BaseFont are read and written as PDF names through GetName and SetName.
        /// </summary>
        public string EntrySubtype {
            get {
                return GetName("Subtype");
            }
            set {
                SetName("Subtype", value);
            }
        }

        public string EntryBaseFont {
            get {
                return GetName("BaseFont");
            }
            set {
                SetName("BaseFont", value);
            }
        }

        /// <summary>
        /// A missing entry leaves the field null, so GetElement is called again on each read until
        /// the entry exists.
        /// </summary>
        public CIDSystemInfoElement EntryCIDSystemInfo {
            get {
                if (mEntryCIDSystemInfo == null) {
                    mEntryCIDSystemInfo = GetElement<CIDSystemInfoElement>("CIDSystemInfo");
                }
                return mEntryCIDSystemInfo;
            }
            set {
                mEntryCIDSystemInfo = SetElement<CIDSystemInfoElement>("CIDSystemInfo", false, null, value);
            }
        }

        public FontDescriptorElement EntryFontDescriptor {
            get {
                if (mEntryFontDescriptor == null) {
                    mEntryFontDescriptor = GetElement<FontDescriptorElement>("FontDescriptor", true);
                }
                return mEntryFontDescriptor;
            }
            set {
                mEntryFontDescriptor = SetElement<FontDescriptorElement>("FontDescriptor", true, null, value);
            }
        }

        public int? EntryDW {
            get {
                return GetNum("DW");
            }
            set {
                SetNum("DW", value);
            }
        }

        /// <summary>
        /// Items are typed as plain Element, and the setter uses AutodetectFactory, so each item's
        /// wrapper type follows its own value.
        /// </summary>
        public ArrayElement<Element> EntryW {
            get {
                if (mEntryW == null) {
                    mEntryW = GetArrayElement<Element>("W");
                }
                return mEntryW;
            }
            set {
                mEntryW = SetArrayElement<Element>("W", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Exposed as IList&lt;double&gt;; the setter hands the current wrapper to
        /// SetAtomicArrayElement together with the new values.
        /// </summary>
        public IList<double> EntryDW2 {
            get {
                if (mEntryDW2 == null) {
                    mEntryDW2 = GetAtomicArrayElement<double>("DW2", false, AtomicTypes.Numbers);
                }
                return mEntryDW2;
            }
            set {
                mEntryDW2 = SetAtomicArrayElement<double>("DW2", AtomicTypes.Numbers, mEntryDW2, value);
            }
        }

        public ArrayElement<Element> EntryW2 {
            get {
                if (mEntryW2 == null) {
                    mEntryW2 = GetArrayElement<Element>("W2");
                }
                return mEntryW2;
            }
            set {
                mEntryW2 = SetArrayElement<Element>("W2", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        public Element EntryCIDToGIDMap {
            get {
                if (mEntryCIDToGIDMap == null) {
                    // The raw entry is resolved through Host so that a reference to a name is
                    // still treated as a name. The name case wraps the unresolved atom at, and any
                    // other value is read as a stream. An absent entry leaves resolved null and
                    // the field null.
                    var at = DictAtom["CIDToGIDMap"];
                    var resolved = Host.Resolve(at);
                    if (resolved != null) {
                        if (resolved is NameAtom) {
                            mEntryCIDToGIDMap = new Element(at, Host);
                        }
                        else {
                            mEntryCIDToGIDMap = GetElement<StreamElement>("CIDToGIDMap", true);
                        }
                    }
                }
                return mEntryCIDToGIDMap;
            }
            set {
                // The storage form follows the value. A name goes through AutodetectFactory with
                // false as the second argument, and a StreamElement or any other non-null element
                // is passed with true. Null is passed on with no factory.
                if (value != null && value.Atom is NameAtom) {
                    mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is StreamElement) {
                    mEntryCIDToGIDMap = SetElement<StreamElement>("CIDToGIDMap", true, null, value as StreamElement);
                }
                else if (value != null) {
                    mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", true, ElementFactories.AutodetectFactory, value);
                }
                else {
                    mEntryCIDToGIDMap = SetElement<Element>("CIDToGIDMap", false, null, null);
                }
            }
        }

        #endregion

        /// <summary>
        /// Calls the base first, then drops every cached wrapper so the next property read rebuilds
        /// it from the dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryCIDSystemInfo = null;
            mEntryFontDescriptor = null;
            mEntryW = null;
            mEntryDW2 = null;
            mEntryW2 = null;
            mEntryCIDToGIDMap = null;
        }
    }
}
