/*
 * Wraps a dictionary holding two optional offsets, B and E, each exposed as a MediaOffsetElement
 * built through the autodetect factory. Both wrappers are read lazily and cached in the protected
 * fields until ClearCache or a setter replaces them. Each present offset is validated as a child
 * through the same Validation. Assign accepts only dictionary atoms.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
    public class MediaClipSectionMhBeElement : Element {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaOffsetElement mEntryB;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MediaOffsetElement mEntryE;

        public MediaClipSectionMhBeElement()
            : base() {
        }
        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom, which includes any atom that is
        /// not a dictionary.
        /// </summary>
        public MediaClipSectionMhBeElement(Atom atom, Objects.IndirectObject host)
            : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(Localize.Get("Unknown"));
            }
        }
        public MediaClipSectionMhBeElement(Objects.IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(Localize.Get("Unknown"));
            }
        }
        /// <summary>
        /// Only relation.Host is used. The Indirect and Direct options force Indirect, and any
        /// other option leaves it unchanged before Create.
        /// </summary>
        public MediaClipSectionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, Objects.IndirectObject host) {
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        public override object Clone() {
            return Element.Clone(this, Indirect);
        }
        /// <summary>
        /// B and E map to PDF10 only when the base reports LATEST; other names keep the base's
        /// answer.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.LATEST) {
                return version;
            }
            if (EntryNames.B == entry) {
                version = PDFVersion.PDF10;
            } else if (EntryNames.E == entry) {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// Neither offset is required, so an absent one is skipped without a report, and a present
        /// one runs its own validation. Exceptions from either are reported through
        /// ReportException. Finish(this) runs from the finally block even when Start(this) returns
        /// false.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;


                validation.Start(EntryNames.B);
                MediaOffsetElement elemB = EntryB;
                if (elemB != null) {
                    elemB.Validate(validation);
                }


                validation.Start(EntryNames.E);
                MediaOffsetElement elemE = EntryE;
                if (elemE != null) {
                    elemE.Validate(validation);
                }
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public MediaOffsetElement EntryB {
            get {
                if (mEntryB == null) {
                    // The getter and setter of B, and those of E, all pass the same autodetect
                    // factory.
                    mEntryB = GetElement<MediaOffsetElement>(EntryNames.B, false, ElementFactories.AutodetectFactory);
                }
                return mEntryB;
            }
            set {
                mEntryB = SetElement<MediaOffsetElement>(EntryNames.B, false, ElementFactories.AutodetectFactory, value);
            }
        }

        public MediaOffsetElement EntryE {
            get {
                if (mEntryE == null) {
                    mEntryE = GetElement<MediaOffsetElement>(EntryNames.E, false, ElementFactories.AutodetectFactory);
                }
                return mEntryE;
            }
            set {
                mEntryE = SetElement<MediaOffsetElement>(EntryNames.E, false, ElementFactories.AutodetectFactory, value);
            }
        }


        /// <summary>
        /// Drops both cached offsets so that the next reads rebuild them from the dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryB = null;
            mEntryE = null;
        }
    }
}
