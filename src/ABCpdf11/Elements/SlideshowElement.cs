/*
 * Exposes a dictionary whose type name, subtype name, resource name tree and start-resource string
 * are all required, as typed properties over the underlying DictAtom. Only the name tree is cached
 * in a field; the names and the string are read from the dictionary on every access. Validate
 * checks each required entry in order, reports a missing value once and a wrong name value
 * separately, and hands the name tree to its own Validate. GetRequiredEntries and GetEntryVersion
 * cover exactly these four keys, each mapped to PDF14.
 */
namespace WebAlvetor.ABCpdf11.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;
    public class SlideshowElement : Element {
        /// <summary>
        /// Cached name tree for EntryResources; ClearCache resets it.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected NameTreeNodeElement<Element> mEntryResources;
        public SlideshowElement() { // creation ctor
            return;
        }
        /// <summary>
        /// Throws ArgumentException unless Assign accepts the atom as a dictionary in host.
        /// </summary>
        public SlideshowElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkh(-420744256));
            }
        }
        public SlideshowElement(IndirectObject obj) : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkh(-420744436));
            }
        }
        /// <summary>
        /// Indirect or Direct sets the flag first, while Default keeps the existing setting. The
        /// new dictionary is created in relation's host.
        /// </summary>
        public SlideshowElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
            return Clone<SlideshowElement>(this, Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            // These four keys match those read by EntryType, EntrySubtype, EntryResources and
            // EntryStartResource, and Validate reports each one as missing when it is absent.
            entries.AddRange(new string[] { am.bkh(-420760090), am.bkh(-420772616), am.bkh(-420760626), am.bkh(-420785635) });
        }
        public override PDFVersion GetEntryVersion(string entry) {
            // The base answer wins unless it is None.
            PDFVersion pDFVersion = base.GetEntryVersion(entry);
            if (pDFVersion != PDFVersion.None) {
                return pDFVersion;
            }
            // All four keys give PDF14; any other key returns None.
            if (entry == am.bkh(-420760090)) {
                pDFVersion = PDFVersion.PDF14;
            } else {
                if (entry == am.bkh(-420772616)) {
                    pDFVersion = PDFVersion.PDF14;
                } else {
                    if (entry == am.bkh(-420760626)) {
                        pDFVersion = PDFVersion.PDF14;
                    } else {
                        if (entry == am.bkh(-420785635)) {
                            pDFVersion = PDFVersion.PDF14;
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
                // A missing type is reported as a missing entry. The value test below skips null,
                // so the same problem is never reported twice.
                if (text == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (text != am.bkh(-420794269) && text != null) {
                    validation.ReportIncorrectEntryValue(text);
                }
                validation.Start(am.bkh(-420772616));
                string text2 = EntrySubtype;
                if (text2 == null) {
                    validation.ReportMissingRequiredEntry();
                }
                // The subtype must equal one fixed name; a present but different name is reported
                // with that name as the value.
                if (text2 != am.bkh(-420805294) && text2 != null) {
                    validation.ReportIncorrectEntryValue(text2);
                }
                validation.Start(am.bkh(-420760626));
                NameTreeNodeElement<Element> nameTreeNodeElement = EntryResources;
                // When the tree is absent it is reported missing and not validated; when present,
                // its own Validate walks it with the same Validation.
                if (nameTreeNodeElement == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (nameTreeNodeElement != null) {
                    nameTreeNodeElement.Validate(validation);
                }
                validation.Start(am.bkh(-420785635));
                // Only presence is checked for the start resource; its value is not compared with
                // anything.
                string text3 = EntryStartResource;
                if (text3 == null) {
                    validation.ReportMissingRequiredEntry();
                }
            } catch (Exception ex) {
                validation.ReportException(this, ex);
            } finally {
                // Clears the context and closes this element's validation on every exit path,
                // including the early return.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType {
            get { return GetName(am.bkh(-420760090)); }
            set { SetName(am.bkh(-420760090), value); }
        }
        public string EntrySubtype {
            get { return GetName(am.bkh(-420772616)); }
            set { SetName(am.bkh(-420772616), value); }
        }
        public NameTreeNodeElement<Element> EntryResources {
            get {
                if (mEntryResources == null) {
                    // Loaded without a factory argument. After loading, the tree's own
                    // ElementFactory is set to null, which happens only on this fetch path and not
                    // in the setter.
                    mEntryResources = GetElement<NameTreeNodeElement<Element>>(am.bkh(-420760626), false, null);
                    if (mEntryResources != null) {
                        mEntryResources.ElementFactory = null;
                    }
                }
                return mEntryResources;
            }
            // The cached field is replaced with SetElement's result; the getter's factory reset
            // runs only while the field is null.
            set { mEntryResources = SetElement<NameTreeNodeElement<Element>>(am.bkh(-420760626), false, null, value); }
        }
        public string EntryStartResource {
            get { return GetString(am.bkh(-420785635)); }
            set { SetString(am.bkh(-420785635), value); }
        }
        public override void ClearCache() {
            // Only EntryResources has a cache to drop; the other three properties read the
            // dictionary directly.
            base.ClearCache();
            mEntryResources = null;
        }
    }
}
