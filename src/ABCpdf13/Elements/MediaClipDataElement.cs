/*
 * Wraps a media clip dictionary whose S entry is the data form. It exposes the D, CT, P, Alt, PL,
 * MH and BE entries as typed properties, on top of the Type, S and N entries that MediaClipElement
 * handles. Element-valued entries are read lazily and cached in the protected fields until
 * ClearCache or a setter replaces them, while CT is read from the dictionary on every access.
 * Validate runs the base checks first, then narrows S to the data value and validates each present
 * child element through the same Validation. D is the one entry whose wrapper type is chosen by
 * inspecting the resolved atom.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
    public class MediaClipDataElement : MediaClipElement {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPermissionsElement mEntryP;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryAlt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaPlayersElement mEntryPL;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryMH;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryBE;
        public MediaClipDataElement()
            : base() {
        }
        /// <summary>
        /// Assign is inherited from MediaClipElement, so an atom that is not a dictionary makes
        /// this constructor throw ArgumentException.
        /// </summary>
        public MediaClipDataElement(Atom atom, Objects.IndirectObject host)
            : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(Localize.Get("Unknown"));
            }
        }
        public MediaClipDataElement(Objects.IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(Localize.Get("Unknown"));
            }
        }
        /// <summary>
        /// Only relation.Host is used. The Indirect and Direct options force Indirect, and any
        /// other option leaves it unchanged before Create builds the object in that host. A null
        /// relation throws NullReferenceException.
        /// </summary>
        public MediaClipDataElement(Element relation, CreationOptions options = CreationOptions.Default)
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
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { EntryNames.S, EntryNames.D });
        }
        /// <summary>
        /// The base answer wins whenever it is not LATEST; only a LATEST answer falls through to
        /// this list. For example, if the base gives LATEST for CT, this returns PDF10, while a
        /// name not listed here stays LATEST.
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
            } else if (EntryNames.CT == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.P == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.Alt == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.PL == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.MH == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.BE == entry) {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// The early return after a failed Start still runs the finally block, so Finish(this)
        /// pairs with every Start(this) made here. An exception from any getter or child validation
        /// is passed to ReportException instead of reaching the caller.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                // Set after base.Validate because the base's finally block clears
                // ValidationContext on its way out.
                ValidationContext = validation;


                validation.Start(EntryNames.Type);
                if (EntryMediaClip != EntryType && null != EntryType) {
                    validation.ReportIncorrectEntryValue(EntryType);
                }


                // MediaClipElement.Validate has already accepted either the data or the section
                // value; here only the data value passes. A missing S is reported as a missing
                // required entry and skips the incorrect-value test.
                validation.Start(EntryNames.S);
                String entryS = EntryS;
                if (entryS == null) {
                    validation.ReportMissingRequiredEntry();
                }
                if (EntryS_Data != entryS && null != entryS) {
                    validation.ReportIncorrectEntryValue(entryS);
                }
                validation.Start(EntryNames.D);


                // A present D is validated as whichever wrapper EntryD chose, a file specification
                // or a form XObject.
                Element elemD = EntryD;
                if (elemD != null) {
                    elemD.Validate(validation);
                }


                validation.Start(EntryNames.CT);
                String entryCT = EntryCT;


                validation.Start(EntryNames.P);
                MediaPermissionsElement elemP = EntryP;
                if (elemP != null) {
                    elemP.Validate(validation);
                }


                validation.Start(EntryNames.Alt);
                // The getter has filled mEntryAlt, so it is non-null inside this block. The
                // finally block clears its ValidationContext even if reading an item throws.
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


                validation.Start(EntryNames.PL);
                MediaPlayersElement elemPL = EntryPL;
                if (elemPL != null) {
                    elemPL.Validate(validation);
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

        public Element EntryD {
            get {
                // When the resolved target is null, mEntryD stays null, so the resolve and type
                // test run again on the next read.
                if (mEntryD == null) {
                    Atom linkAtom = DictAtom[EntryNames.D];
                    Atom targetAtom = Host.Resolve(linkAtom);
                    if (targetAtom != null) {
                        // A string, or a dictionary without a stream Length key (one with F
                        // too), is read as a file specification; a stream as a form XObject.
                        if (targetAtom is StringAtom || (targetAtom is DictAtom && ((DictAtom)targetAtom)["Length"] == null)) {
                            mEntryD = GetElement<FileSpecificationElement>(EntryNames.D, true, ElementFactories.FileSpecificationFactory);
                        } else {
                            mEntryD = GetElement<FormXObjectElement>(EntryNames.D, true, null);
                        }
                    }
                }
                return mEntryD;
            } set {
                // Branches on the runtime type so that each known wrapper is stored with its own
                // factory. Any other non-null Element goes through the autodetect factory, and
                // null takes the last branch with the flag false.
                if (value is FileSpecificationElement) {
                    mEntryD = SetElement<FileSpecificationElement>(EntryNames.D, true, ElementFactories.FileSpecificationFactory, value as FileSpecificationElement);
                } else if (value is FormXObjectElement) {
                    mEntryD = SetElement<FormXObjectElement>(EntryNames.D, true, null, value as FormXObjectElement);
                } else if (value != null) {
                    mEntryD = SetElement<Element>(EntryNames.D, true, ElementFactories.AutodetectFactory, value);
                } else {
                    mEntryD = SetElement<Element>(EntryNames.D, false, null, null);
                }
            }
        }

        public String EntryCT {
            get {
                return GetString(EntryNames.CT);
            }
            set {
                SetString(EntryNames.CT, value);
            }
        }

        public MediaPermissionsElement EntryP {
            get {
                // Filled on first read and reused until ClearCache or the setter replaces it;
                // EntryPL, EntryMH and EntryBE cache the same way.
                if (mEntryP == null) {
                    mEntryP = GetElement<MediaPermissionsElement>(EntryNames.P, false, null);
                }
                return mEntryP;
            }
            set {
                mEntryP = SetElement(EntryNames.P, false, null, value);
            }
        }

        public IList<String> EntryAlt {
            get {
                if (mEntryAlt == null) {
                    // The list returned is the cached AtomicArrayElement itself, read as strings
                    // through AtomicTypes.Strings.
                    mEntryAlt = GetAtomicArrayElement<String>(EntryNames.Alt, false, AtomicTypes.Strings);
                }
                return mEntryAlt;
            }
            set {
                // The current mEntryAlt is passed in along with the new list, and whatever
                // SetAtomicArrayElement returns becomes the new cache.
                mEntryAlt = SetAtomicArrayElement(EntryNames.Alt, AtomicTypes.Strings, mEntryAlt, value);
            }
        }

        public MediaPlayersElement EntryPL {
            get {
                if (mEntryPL == null) {
                    mEntryPL = GetElement<MediaPlayersElement>(EntryNames.PL, false, null);
                }
                return mEntryPL;
            }
            set {
                mEntryPL = SetElement(EntryNames.PL, false, null, value);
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
        /// Drops every cached wrapper so that the next read of each property rebuilds it from the
        /// dictionary. This is needed whenever the atoms change outside these setters, because
        /// otherwise the getters keep returning the old wrappers.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryD = null;
            mEntryP = null;
            mEntryAlt = null;
            mEntryPL = null;
            mEntryMH = null;
            mEntryBE = null;
        }
    }
}
