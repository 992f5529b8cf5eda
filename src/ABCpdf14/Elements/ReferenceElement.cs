/*
 * Represents a reference dictionary that holds a file specification F, a Page given as a number or
 * string, and an optional two-string ID. Binding succeeds only for dictionary atoms, so the atom
 * and indirect-object constructors throw for anything else. F and ID are wrapped on first read and
 * cached. Page is wrapped in a plain Element only when its resolved value is a number or a string.
 * Validate requires F and Page, validates F itself, and checks that ID has two items.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
    public class ReferenceElement : Element {
        public ReferenceElement() {
        }

        public ReferenceElement(Atom atom, IndirectObject host) : this() {
            // Throws ArgumentException when Assign fails, which includes any atom that is not a
            // dictionary.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public ReferenceElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public ReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host) {
            // Needs both a successful base Assign and a dictionary atom; a number or array atom
            // makes this false.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        public override object Clone() {
            return Element.Clone<ReferenceElement>(this, Indirect);
        }

        /// <summary>
        /// Adds the keys EntryF and EntryPage read, which match the two missing-entry reports in
        /// Validate.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);

            entries.AddRange(new string[] {
                am.bkh(-420757864),
                am.bkh(-420743838)
            });
        }

        /// <summary>
        /// Uses the base answer first; F, Page and ID otherwise map to PDF10, and any other key
        /// stays Unknown.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;

            if (entry == am.bkh(-420757864))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420743838))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420805436))
                version = PDFVersion.PDF10;

            return version;
        }

        /// <summary>
        /// Follows the same reporting pattern as the other elements: problems go to validation,
        /// exceptions are caught and reported, and the finally block always calls Finish.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(am.bkh(-420757864));
                FileSpecificationElement entryF = EntryF;
                if (entryF == null) validation.ReportMissingRequiredEntry();
                // A present F is validated as a file specification against the same validation
                // object.
                if (entryF != null) entryF.Validate(validation);

                validation.Start(am.bkh(-420743838));
                Element entryPage = EntryPage;
                // Page is only read here, as a number or a string; a missing or other-typed Page
                // is reported as a missing required entry.
                if (entryPage == null) validation.ReportMissingRequiredEntry();
                if (entryPage?.Atom is NumAtom) { int entryPage1As_NumAtom = ((NumAtom)entryPage.Atom).Num; }
                if (entryPage?.Atom is StringAtom) { string entryPage1As_StringAtom = ((StringAtom)entryPage.Atom).Text; }

                validation.Start(am.bkh(-420805436));
                IList<string> entryID = EntryID;
                if (entryID != null) {
                    int count = entryID.Count;
                    // ID must hold exactly two strings; a single-string ID is reported as expected
                    // 2, found 1.
                    if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);

                    try {
                        mEntryID.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++) {
                            string item = entryID[index];
                        }
                    } finally {
                        mEntryID.ValidationContext = null;
                    }
                }
            } catch (Exception exception) {
                validation.ReportException(this, exception);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Entry F from PDF specification.
        /// Required. This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        public FileSpecificationElement EntryF {
            get {
                // Built through the file-specification factory, so the cached wrapper's concrete
                // type is whatever that factory returns.
                if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory);
                return mEntryF;
            }
            set {
                mEntryF = SetElement<FileSpecificationElement>(am.bkh(-420757864), false, ElementFactories.FileSpecificationFactory, value);
            }
        }

        /// <summary>
        /// Entry Page from PDF specification.
        /// Required.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryPage;
        public Element EntryPage {
            get {
                // Resolves the stored atom through Host, so a Page kept as a reference is judged
                // by the type of its target, while the wrapper keeps the source atom. Any other
                // type leaves the field null, so the lookup repeats on every read.
                if (mEntryPage == null) {
                    Atom sourceAtom = DictAtom[am.bkh(-420743838)];
                    Atom valueAtom = Host.Resolve(sourceAtom);
                    if (valueAtom != null) {
                        if (valueAtom is NumAtom) mEntryPage = new Element(sourceAtom, Host);
                        else if (valueAtom is StringAtom) mEntryPage = new Element(sourceAtom, Host);
                    }
                }
                return mEntryPage;
            }
            // Any non-null value is stored through the autodetect factory whatever its atom type.
            // Null is passed on with no factory and no value.
            set {
                if (value?.Atom is NumAtom) {
                    mEntryPage = SetElement<Element>(am.bkh(-420743838), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value?.Atom is StringAtom) {
                    mEntryPage = SetElement<Element>(am.bkh(-420743838), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value != null) {
                    mEntryPage = SetElement<Element>(am.bkh(-420743838), false, ElementFactories.AutodetectFactory, value);
                }
                else {
                    mEntryPage = SetElement<Element>(am.bkh(-420743838), false, null, null);
                }
            }
        }

        /// <summary>
        /// Entry ID from PDF specification.
        /// This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryID;
        public IList<string> EntryID {
            get {
                if (mEntryID == null) mEntryID = GetAtomicArrayElement<string>(am.bkh(-420805436), false, AtomicTypes.Strings);
                return mEntryID;
            }
            set {
                mEntryID = SetAtomicArrayElement<string>(am.bkh(-420805436), AtomicTypes.Strings, mEntryID, value);
            }
        }

        /// <summary>
        /// Runs the base reset, then clears the three cached entries so the next reads rebuild them
        /// from the dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryF = null;
            mEntryPage = null;
            mEntryID = null;
        }

        private static class CachedFactories {

            public static Element.Factory Primary;
            public static Element.Factory Secondary;
        }
    }
}
