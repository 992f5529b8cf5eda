/*
 * Represents an annotation dictionary that holds a cached link to another annotation (EntryParent)
 * and a boolean entry read straight from the dictionary. Validate runs the base class's checks
 * first, then checks the subtype. When EntryParent is present, it must be an indirect reference
 * and is validated recursively. GetEntryVersion dates the class's three keys.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements {
    public class PopUpAnnotationElement : AnnotationElement {

        /// <summary>
        /// Every other constructor chains here, so instances start indirect unless
        /// CreationOptions.Direct is passed.
        /// </summary>
        public PopUpAnnotationElement ()
            : base () {
            Indirect = true;
        }

        public PopUpAnnotationElement (WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this () {
            if (!Assign (atom, host)) {
                throw new ArgumentException (am.bkh(-420744256));
            }
        }

        public PopUpAnnotationElement (WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this () {
            if (!Assign (obj)) {
                throw new ArgumentException (am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Default leaves Indirect true. The element is created in relation.Host, so a null
        /// relation throws NullReferenceException.
        /// </summary>
        public PopUpAnnotationElement (Element relation, CreationOptions options = CreationOptions.Default)
            : this () {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create (relation.Host);
        }

        public override Object Clone () {
            return Element.Clone<PopUpAnnotationElement> (this, Indirect);
        }

        /// <summary>
        /// Cache for EntryParent; null means it has not been read yet, and ClearCache resets it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AnnotationElement mEntryParent = null;

        internal override void GetRequiredEntries (List<string> entries) {
            base.GetRequiredEntries (entries);
            entries.AddRange (new string[] {
                am.bkh(-420772616),
            });
        }

        /// <summary>
        /// A non-default base answer wins; otherwise each of the three keys dates to PDF10 and any
        /// other key gets default(PDFVersion).
        /// </summary>
        public override PDFVersion GetEntryVersion (string entry) {
            PDFVersion val = base.GetEntryVersion (entry);
            if (val != default(PDFVersion)) {
                return val;
            }
            else if (entry == am.bkh(-420772616)) {
                val = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420760770)) {
                val = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420797895)) {
                val = PDFVersion.PDF10;
            }
            return val;
        }

        public override void Validate (Validation validation) {
            try {
                // An early return still runs the finally block, so Finish is called and
                // ValidationContext is cleared.
                if (!validation.Start (this)) {
                    return;
                }
                // The base checks run before this class's, so the base's reports come first.
                base.Validate (validation);
                this.ValidationContext = validation;

                validation.Start (am.bkh(-420772616));
                String entrySubtype = this.EntrySubtype;
                if (entrySubtype == null) {
                    validation.ReportMissingRequiredEntry ();
                }
                if (entrySubtype != am.bkh(-420743175) && entrySubtype != null) {
                    validation.ReportIncorrectEntryValue (entrySubtype);
                }

                validation.Start (am.bkh(-420760770));
                AnnotationElement entryParent = this.EntryParent;
                if (entryParent != null) {
                    // The parent must be an indirect reference: a null Ref is reported as not
                    // indirect, but validation of the parent still goes ahead. The check relies on
                    // ValidationContext, which is set just after base.Validate.
                    if (entryParent.Ref == null && this.ValidationContext != null) {
                        this.ValidationContext.ReportNotIndirectObject ();
                    }
                    entryParent.Validate (validation);
                }

                validation.Start (am.bkh(-420797895));
                Boolean? entryOpen = this.EntryOpen;
            } catch (Exception ex) {
                validation.ReportException (this, ex);
            } finally {
                this.ValidationContext = null;
                validation.Finish (this);
            }
        }

        public AnnotationElement EntryParent {
            get {
                if (mEntryParent == null) {
                    mEntryParent = this.GetElement<AnnotationElement> (am.bkh(-420760770), true);
                }
                return mEntryParent;
            }
            set {
                mEntryParent = this.SetElement<AnnotationElement> (am.bkh(-420760770), true, null, value);
            }
        }

        /// <summary>
        /// Read and written directly each time, so ClearCache has nothing to reset for it.
        /// </summary>
        public Boolean? EntryOpen {
            get {
                return this.GetBool (am.bkh(-420797895));
            }
            set {
                this.SetBool (am.bkh(-420797895), value);
            }
        }

        public override void ClearCache () {
            base.ClearCache ();
            mEntryParent = null;
        }
    }
}
