/*
 * Wraps a PDF dictionary as an element whose only declared entry, Type, is read and written as a
 * name. Construction either assigns an existing atom or indirect object, throwing
 * ArgumentException when that fails, or creates a new dictionary in a related element's host.
 * Validate checks Type against one expected name, and GetEntryVersion maps Type to PDF 1.0 only
 * when the base class gives no version.
 */
using System;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
    public class CollectionItemElement: Element {
        #region Construction
        /// <summary>
        /// Every other constructor chains here, so these defaults are in place before Assign or
        /// Create runs.
        /// </summary>
        public CollectionItemElement(): base() { Indirect = true; AnyEntryOK = true; }
        public CollectionItemElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256)); }
        public CollectionItemElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436)); }
        /// <summary>
        /// Default keeps the indirect setting from this(); only Direct turns it off before Create.
        /// </summary>
        public CollectionItemElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        public override bool Assign(Atom atom, IndirectObject host) {
            // Fails unless the base accepts the atom and it is a dictionary; the constructors
            // above turn that false into an exception.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone() { return Element.Clone(this, Indirect); }
        #endregion

        public const string kEntryType = "Type";

        #region Entry access
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A nonzero base version wins; unrecognised entries fall through and return the base's
            // zero.
            if (ver != 0) return ver;

            if (entry == am.bkh(-420760090)) { //"Type"
                return PDFVersion.PDF10;
            }

            return ver;
        }

        #region Validation
        public override void Validate(Validation validation) {
            try {
                // Returning here still runs the finally block, so Finish is called in every case.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkh(-420760090)); //"Type"
                {
                    var EntryType = this.EntryType;
                    // A missing Type passes; any other value than the expected name is reported.
                    if (EntryType != am.bkh(-420745394) && EntryType != null) validation.ReportIncorrectEntryValue(EntryType); //"CollectionItem"
                }

            } catch (Exception exception) { // shouldn't throw (other than host null), but just in case
                validation.ReportException(this, exception); 
            } finally {
                // Cleared even after an exception so the context does not outlive this call.
                ValidationContext = null;
                validation.Finish(this); 
            }
        }
        #endregion

        #region Entry definitions

        /// <summary>
        /// (Optional in a collection item dictionary) For a collection item dictionary used either as a portfolio member
        /// field value or in a private navigator’s user interface, the dictionary must have Type with the value
        /// CollectionItem.
        /// </summary>
        public string EntryType {
            get {
                return GetName(am.bkh(-420760090)); //"Type"
            }
            set {
                SetName(am.bkh(-420760090), value);
            }
        }
        #endregion Entry definitions
        #endregion Entry access

        /// <summary>
        /// No cached entry fields exist here, so only the base cache needs clearing.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }
    }
}
