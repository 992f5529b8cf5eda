/*
 * Wraps a media clip dictionary whose S entry is the section form, exposing D, Alt, MH and BE on
 * top of the Type, S and N entries of MediaClipElement. D is typed as another section and, like
 * the other element entries, is cached until ClearCache or a setter replaces it. Validate runs the
 * base checks, narrows S to the section value and requires D. It then validates D and each other
 * present child through the same Validation, so a chain of sections is validated by recursion
 * until a D that is not a section is validated as a data clip.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
    public class MediaClipSectionElement : MediaClipElement {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaClipSectionElement mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryAlt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryMH;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryBE;
        public MediaClipSectionElement()
            : base() {
        }
        /// <summary>
        /// Assign comes from MediaClipElement, so a non-dictionary atom makes this constructor
        /// throw ArgumentException.
        /// </summary>
        public MediaClipSectionElement(Atom atom, Objects.IndirectObject host)
            : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(Localize.Get("Unknown"));
            }
        }
        public MediaClipSectionElement(Objects.IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(Localize.Get("Unknown"));
            }
        }
        /// <summary>
        /// Only relation.Host is used. The Indirect and Direct options force Indirect, and any
        /// other option leaves it unchanged before Create.
        /// </summary>
        public MediaClipSectionElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }
        public override object Clone() {
            return Element.Clone(this, Indirect);
        }
        /// <summary>
        /// Adds D as required on top of the entries the base lists.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { EntryNames.S, EntryNames.D });
        }
        /// <summary>
        /// The base answer is kept unless it is LATEST; then each listed name maps to PDF10 and any
        /// other name stays LATEST.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.LATEST) {
                return version;
            }
            if (EntryNames.Type == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.S == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.D == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.Alt == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.MH == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.BE == entry) {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                // Set after base.Validate, whose finally block clears ValidationContext.
                ValidationContext = validation;


                validation.Start(EntryNames.Type);
                if (EntryMediaClip != EntryType && null != EntryType) {
                    validation.ReportIncorrectEntryValue(EntryType);
                }


                validation.Start(EntryNames.S);
                String entryS = EntryS;
                if (entryS == null) {
                    validation.ReportMissingRequiredEntry();
                }
                // The base accepted either form, but only the section value passes here, so a
                // data-valued S is reported as incorrect.
                if (EntryS_Section != entryS && null != entryS) {
                    validation.ReportIncorrectEntryValue(entryS);
                }
                validation.Start(EntryNames.D);


                // Unlike the data form, a missing D is reported. A present D is validated
                // recursively through the same Validation, as a section when it is one and as a
                // data clip otherwise. Validation.Start returning false is the only guard against a
                // cycle of sections.
                MediaClipSectionElement elemD = EntryD;
                if (elemD == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (elemD != null && elemD.EntryS == EntryS_Section) {
                    elemD.Validate(validation);
                } else if (elemD != null) {
                    // The D atom is wrapped afresh as MediaClipDataElement so that the data-form
                    // checks apply. The null-conditional call skips validation if FromAtom returns
                    // null.
                    Element.FromAtom<MediaClipDataElement>(null, DictAtom[EntryNames.D], Host, null)?.Validate(validation);
                }


                validation.Start(EntryNames.Alt);
                // EntryAlt fills mEntryAlt, so its ValidationContext can be set directly. The
                // finally block clears it even if reading an item throws.
                IList<String> arrayEntryAlt = EntryAlt;
                if (arrayEntryAlt != null) {
                    int itemCount = arrayEntryAlt.Count;
                    try {
                        mEntryAlt.ValidationContext = ValidationContext;
                        for (int i = 0; i < itemCount; ++i) {
                            String val = arrayEntryAlt[i];
                        }
                    } finally {
                        mEntryAlt.ValidationContext = null;
                    }
                }


                validation.Start(EntryNames.MH);
                Element elemMH = EntryMH;
                if (elemMH != null) {
                    elemMH.Validate(validation);
                }


                validation.Start(EntryNames.BE);
                Element elemBE = EntryBE;
                if (elemBE != null) {
                    elemBE.Validate(validation);
                }
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public MediaClipSectionElement EntryD {
            get {
                if (mEntryD == null) {
                    // The wrapper is typed as a section whatever D's S value is; Validate checks
                    // EntryD.EntryS before treating the result as a section.
                    mEntryD = GetElement<MediaClipSectionElement>(EntryNames.D, false, null);
                }
                return mEntryD;
            }
            set {
                mEntryD = SetElement<MediaClipSectionElement>(EntryNames.D, false, null, value);
            }
        }

        public IList<String> EntryAlt {
            get {
                if (mEntryAlt == null) {
                    mEntryAlt = GetAtomicArrayElement<String>(EntryNames.Alt, false, AtomicTypes.Strings);
                }
                return mEntryAlt;
            }
            set {
                mEntryAlt = SetAtomicArrayElement(EntryNames.Alt, AtomicTypes.Strings, mEntryAlt, value);
            }
        }

        public Element EntryMH {
            get {
                if (mEntryMH == null) {
                    mEntryMH = GetElement<Element>(EntryNames.MH, false, null);
                }
                return mEntryMH;
            }
            set {
                mEntryMH = SetElement(EntryNames.MH, false, null, value);
            }
        }

        public Element EntryBE {
            get {
                if (mEntryBE == null) {
                    mEntryBE = GetElement<Element>(EntryNames.BE, false, null);
                }
                return mEntryBE;
            }
            set {
                mEntryBE = SetElement(EntryNames.BE, false, null, value);
            }
        }


        /// <summary>
        /// Clears all four cached wrappers so that later reads rebuild them from the dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryD = null;
            mEntryAlt = null;
            mEntryMH = null;
            mEntryBE = null;
        }
    }
}
