/*
 * Presents a dictionary as typed properties: a required name limited to two allowed values, a
 * required XObject, an optional numeric array, and an entry that may hold either a name or a
 * function. Getters cache the XObject, the number array and the name-or-function wrapper, and
 * ClearCache drops all three. Validate checks entries in order, reports an XObject that is not an
 * indirect reference, and compares names against fixed values. GetEntryVersion maps every key read
 * here to PDF10.
 */
namespace WebAlvetor.ABCpdf11.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;
    public class SoftMaskElement : Element {
        /// <summary>
        /// Cached wrapper for EntryG, built by the autodetect factory; ClearCache resets it.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected XObjectElement mEntryG;
        /// <summary>
        /// Cached number array for EntryBC.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBC;
        /// <summary>
        /// Cached EntryTR value, held as a plain Element because the entry may be either a name or
        /// a FunctionElement.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected Element mEntryTR;
        public SoftMaskElement() { // creation ctor
            return;
        }
        /// <summary>
        /// Throws ArgumentException when Assign does not accept the atom as a dictionary.
        /// </summary>
        public SoftMaskElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }
        public SoftMaskElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }
        /// <summary>
        /// Sets Indirect only for the Indirect or Direct options, then creates the dictionary in
        /// relation's host.
        /// </summary>
        public SoftMaskElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Clone<SoftMaskElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // These are the keys read by EntryS and EntryG; Validate reports both as missing when
            // absent.
            entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420764192) });
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            if (pDFVersion != PDFVersion.None) {
                return pDFVersion;
            }
            // The five keys read by this class's properties all map to PDF10, and other keys
            // return None. A non-None base answer wins before any of these tests run.
            if (entry == am.bkh(-420760090)) {
                pDFVersion = PDFVersion.PDF10;
            } else {
                if (entry == am.bkh(-420750033)) {
                    pDFVersion = PDFVersion.PDF10;
                } else {
                    if (entry == am.bkh(-420764192)) {
                        pDFVersion = PDFVersion.PDF10;
                    } else {
                        if (entry == am.bkh(-420743216)) {
                            pDFVersion = PDFVersion.PDF10;
                        } else {
                            if (entry == am.bkh(-420795374)) {
                                pDFVersion = PDFVersion.PDF10;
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
                // A null type passes; only a different name is reported.
                if (text != am.bkh(-420762931) && text != null) {
                    validation.ReportIncorrectEntryValue(text);
                }
                validation.Start(am.bkh(-420750033));
                string text2 = EntryS;
                if (text2 == null) {
                    validation.ReportMissingRequiredEntry();
                }
                // EntryS may be either of two names, and a name equal to neither is reported. Null
                // was already reported as missing above and is skipped here.
                if (text2 != am.bkh(-420785663) && text2 != am.bkh(-420743669) && text2 != null) {
                    validation.ReportIncorrectEntryValue(text2);
                }
                validation.Start(am.bkh(-420764192));
                XObjectElement xObjectElement = EntryG;
                if (xObjectElement == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (xObjectElement != null) {
                    // An XObject written directly into the dictionary, without a Ref, is reported
                    // as not indirect and then still validated.
                    if (xObjectElement.Ref == null && ValidationContext != null) {
                        ValidationContext.ReportNotIndirectObject();
                    }
                    xObjectElement.Validate(validation);
                }
                validation.Start(am.bkh(-420743216));
                IList<double> iList = EntryBC;
                if (iList != null) {
                    int count = iList.Count;
                    try {
                        // The array carries the context only during the loop, and the finally
                        // resets it even if reading an item throws.
                        mEntryBC.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++) {
                            double num = iList[i];
                        }
                    } finally {
                        mEntryBC.ValidationContext = null;
                    }
                }
                validation.Start(am.bkh(-420795374));
                Element element = EntryTR;
                // Only a name value is compared with the single allowed name; a function value
                // goes straight to its own Validate below.
                if (element != null && element.Atom is NameAtom) {
                    string text3 = ((NameAtom)element.Atom).Text;
                    if (text3 != am.bkh(-420753574) && text3 != null) {
                        validation.ReportIncorrectEntryValue(text3);
                    }
                }
                if (element != null && element != null) {
                    element.Validate(validation);
                }
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }
        public string EntryS {
            get { return GetName(am.bkh(-420750033)); }
            set { SetName(am.bkh(-420750033), value); }
        }
        public XObjectElement EntryG {
            get {
                if (mEntryG == null) {
                    mEntryG = GetElement<XObjectElement>(am.bkh(-420764192), true, ElementFactories.AutodetectFactory);
                }
                return mEntryG;
            }
            set { mEntryG = SetElement<XObjectElement>(am.bkh(-420764192), true, ElementFactories.AutodetectFactory, value); }
        }
        public IList<double> EntryBC {
            get {
                if (mEntryBC == null) {
                    mEntryBC = GetAtomicArrayElement<double>(am.bkh(-420743216), false, AtomicTypes.Numbers);
                }
                return mEntryBC;
            }
            set { mEntryBC = SetAtomicArrayElement<double>(am.bkh(-420743216), AtomicTypes.Numbers, mEntryBC, value); }
        }
        public Element EntryTR {
            get {
                if (mEntryTR == null) {
                    // The raw entry atom is resolved through Host to learn its kind, but a name is
                    // wrapped using the unresolved atom.
                    Atom atom = DictAtom[am.bkh(-420795374)];
                    Atom ATOM = Host.Resolve(atom);
                    // When resolution gives null, the field stays null and the lookup repeats on
                    // the next access.
                    if (ATOM != null) {
                        if (ATOM is NameAtom) {
                            mEntryTR = new Element(atom, Host);
                        } else {
                            // Any non-name value is loaded as a FunctionElement through the
                            // autodetect factory.
                            mEntryTR = GetElement<FunctionElement>(am.bkh(-420795374), false, ElementFactories.AutodetectFactory);
                        }
                    }
                }
                return mEntryTR;
            }
            set {
                // The setter chooses the call by the kind of value. A name atom is stored as a
                // plain Element, a FunctionElement goes through the typed call, any other element
                // is stored as a plain Element, and null is passed with no factory.
                if (value != null && value.Atom is NameAtom) {
                    mEntryTR = SetElement<Element>(am.bkh(-420795374), false, ElementFactories.AutodetectFactory, value);
                } else if (value is FunctionElement) {
                    mEntryTR = SetElement<FunctionElement>(am.bkh(-420795374), false, ElementFactories.AutodetectFactory, value as FunctionElement);
                } else if (value != null) {
                    mEntryTR = SetElement<Element>(am.bkh(-420795374), false, ElementFactories.AutodetectFactory, value);
                } else {
                    mEntryTR = SetElement<Element>(am.bkh(-420795374), false, null, null);
                }
            }
        }
        public override void ClearCache() {
            // Drops all three cached wrappers so that each getter re-reads the dictionary on its
            // next access.
            base.ClearCache();
            mEntryG = null;
            mEntryBC = null;
            mEntryTR = null;
        }
    }
}
