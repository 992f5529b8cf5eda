/*
 * Wraps a dictionary with a single string entry, BU, and gives typed access, a version answer and
 * a validation pass for it. Assign accepts only dictionary atoms, so the atom-based constructors
 * throw ArgumentException for anything else.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements {
    public class MediaClipDataMhBeElement : Element {

        public MediaClipDataMhBeElement()
            : base() {
        }
        public MediaClipDataMhBeElement(Atom atom, Objects.IndirectObject host)
            : this() {
            if (!Assign(atom, host)) {
                throw new ArgumentException(Localize.Get("Unknown"));
            }
        }
        public MediaClipDataMhBeElement(Objects.IndirectObject obj)
            : this() {
            if (!Assign(obj)) {
                throw new ArgumentException(Localize.Get("Unknown"));
            }
        }
        public MediaClipDataMhBeElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create(relation.Host);
        }
        /// <summary>
        /// Base assignment must succeed and the resulting Atom must be a dictionary; otherwise this
        /// returns false and the constructors throw.
        /// </summary>
        public override bool Assign(Atom atom, Objects.IndirectObject host) {
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        public override object Clone() {
            return Element.Clone(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.LATEST) {
                return version;
            }
            if (EntryNames.BU == entry) {
                version = PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// BU is read under its own Start so that a failure while reading it is reported through
        /// ReportException; no value rule is applied to it. The finally block runs Finish(this)
        /// even when Start(this) returns false.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) {
                    return;
                }
                base.Validate(validation);
                ValidationContext = validation;


                validation.Start(EntryNames.BU);
                String entryBU = EntryBU;
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public String EntryBU {
            get {
                return GetString(EntryNames.BU);
            }
            set {
                SetString(EntryNames.BU, value);
            }
        }


        /// <summary>
        /// Nothing is cached at this level, so only the base cache is cleared; BU is read from the
        /// dictionary on every access.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
