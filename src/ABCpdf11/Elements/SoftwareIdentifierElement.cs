/*
 * Presents a dictionary as typed properties: a required text string, two integer arrays each
 * paired with a nullable boolean, and an array of strings. The three arrays are cached in fields
 * after the first lookup and dropped by ClearCache, while the string and the booleans are read
 * from the dictionary on every access. Validate checks each key in order, requires the string, and
 * reports every negative number in either integer array. GetEntryVersion maps all seven keys read
 * here to PDF10.
 */
namespace WebAlvetor.ABCpdf11.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;
    public class SoftwareIdentifierElement : Element {
        /// <summary>
        /// Cached integer array for EntryL; ClearCache resets it.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryL;
        /// <summary>
        /// Cached integer array for EntryH.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryH;
        /// <summary>
        /// Cached string array for EntryOS.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryOS;
        public SoftwareIdentifierElement() { // creation ctor
            return;
        }
        /// <summary>
        /// Throws ArgumentException unless Assign accepts the atom as a dictionary in host.
        /// </summary>
        public SoftwareIdentifierElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }
        public SoftwareIdentifierElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }
        /// <summary>
        /// Sets Indirect from options, leaving it unchanged for Default, then creates a new
        /// dictionary in relation's host.
        /// </summary>
        public SoftwareIdentifierElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) {
            // The base assignment must succeed, and the resulting Atom must be a DictAtom.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Clone<SoftwareIdentifierElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // Only the key read by EntryU is required, and Validate reports it when it is missing.
            entries.AddRange(new string[] { am.bkh(-420743917) });
        }
        public override PDFVersion GetEntryVersion(string entry) {
            // The base class's version for a key takes priority over the mapping below.
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            if (pDFVersion != PDFVersion.None) {
                return pDFVersion;
            }
            // Every key tested maps to PDF10, so the chain only separates known keys, which give
            // PDF10, from unknown ones, which give None.
            if (entry == am.bkh(-420760090)) {
                pDFVersion = PDFVersion.PDF10;
            } else {
                if (entry == am.bkh(-420743917)) {
                    pDFVersion = PDFVersion.PDF10;
                } else {
                    if (entry == am.bkh(-420805267)) {
                        pDFVersion = PDFVersion.PDF10;
                    } else {
                        if (entry == am.bkh(-420785539)) {
                            pDFVersion = PDFVersion.PDF10;
                        } else {
                            if (entry == am.bkh(-420745424)) {
                                pDFVersion = PDFVersion.PDF10;
                            } else {
                                if (entry == am.bkh(-420785558)) {
                                    pDFVersion = PDFVersion.PDF10;
                                } else {
                                    if (entry == am.bkh(-420782948)) {
                                        pDFVersion = PDFVersion.PDF10;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return pDFVersion;
        }
        public override void Validate(Validation validation) {
            try {
                if (validation.Start(this) == false) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                string text = EntryType;
                // The type may be absent; a present name other than the single expected value is
                // reported.
                if (text != am.bkh(-420794031) && text != null) {
                    validation.ReportIncorrectEntryValue(text);
                }
                validation.Start(am.bkh(-420743917));
                string text2 = EntryU;
                // Only the presence of the text string is checked, not its content.
                if (text2 == null) {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkh(-420805267));
                IList<int> iList = EntryL;
                if (iList != null) {
                    int count = iList.Count;
                    try {
                        // The context is attached only for the loop and removed in the finally,
                        // even if an item throws.
                        mEntryL.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++) {
                            int num = iList[i];
                            // Each negative entry is reported separately as its decimal text, and
                            // zero is accepted. For example, [3, -1, -7] reports -1 and then -7.
                            if (num < 0) {
                                validation.ReportIncorrectEntryValue(num.ToString());
                            }
                        }
                    } finally {
                        mEntryL.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420785539));
                bool? flag = EntryLI;
                validation.Start(am.bkh(-420745424));
                IList<int> iList2 = EntryH;
                if (iList2 != null) {
                    int count2 = iList2.Count;
                    try {
                        // Same rule as for EntryL: every negative value is reported, and zero
                        // passes.
                        mEntryH.ValidationContext = ValidationContext;
                        for (int j = 0; j < count2; j++) {
                            int num2 = iList2[j];
                            if (num2 < 0) {
                                validation.ReportIncorrectEntryValue(num2.ToString());
                            }
                        }
                    } finally {
                        mEntryH.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420785558));
                bool? flag2 = EntryHI;
                validation.Start(am.bkh(-420782948));
                IList<string> iList3 = EntryOS;
                if (iList3 != null) {
                    int count3 = iList3.Count;
                    try {
                        mEntryOS.ValidationContext = ValidationContext;
                        for (int k = 0; k < count3; k++) {
                            string text3 = iList3[k];
                        }
                    } finally {
                        mEntryOS.ValidationContext = null;
                    }
                }
            } catch (Exception ex) {
                // Exceptions are reported against this element and are not rethrown.
                validation.ReportException(this, ex);
            } finally {
                // Runs after the early return as well, clearing the context and closing validation
                // for this element.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }
        public string EntryU {
            // Read through GetString on each access and never cached.
            get { return GetString(am.bkh(-420743917)); }
            set { SetString(am.bkh(-420743917), value); }
        }
        public IList<int> EntryL {
            get {
                if (mEntryL == null) {
                    // The second argument is false for all three arrays here. A null result leaves
                    // the field null, so the lookup repeats on the next access.
                    mEntryL = GetAtomicArrayElement<int>(am.bkh(-420805267), false, AtomicTypes.Numbers);
                }
                return mEntryL;
            }
            // Passes the currently cached wrapper to SetAtomicArrayElement and caches whatever it
            // returns.
            set { mEntryL = SetAtomicArrayElement<int>(am.bkh(-420805267), AtomicTypes.Numbers, mEntryL, value); }
        }
        public bool? EntryLI {
            get { return GetBool(am.bkh(-420785539)); }
            set { SetBool(am.bkh(-420785539), value); }
        }
        public IList<int> EntryH {
            get {
                if (mEntryH == null) {
                    mEntryH = GetAtomicArrayElement<int>(am.bkh(-420745424), false, AtomicTypes.Numbers);
                }
                return mEntryH;
            }
            set { mEntryH = SetAtomicArrayElement<int>(am.bkh(-420745424), AtomicTypes.Numbers, mEntryH, value); }
        }
        public bool? EntryHI {
            get { return GetBool(am.bkh(-420785558)); }
            set { SetBool(am.bkh(-420785558), value); }
        }
        public IList<string> EntryOS {
            get {
                if (mEntryOS == null) {
                    mEntryOS = GetAtomicArrayElement<string>(am.bkh(-420782948), false, AtomicTypes.Strings);
                }
                return mEntryOS;
            }
            set { mEntryOS = SetAtomicArrayElement<string>(am.bkh(-420782948), AtomicTypes.Strings, mEntryOS, value); }
        }
        public override void ClearCache() {
            // Drops the three cached arrays; the string and boolean properties read the dictionary
            // directly and need no reset.
            base.ClearCache();
            mEntryL = null;
            mEntryH = null;
            mEntryOS = null;
        }
    }
}
