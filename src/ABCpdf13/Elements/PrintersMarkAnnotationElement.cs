/*
 * Represents an annotation dictionary of one specific subtype with a single extra name entry,
 * EntryMN, which is read and written directly without caching. Validate checks only the subtype,
 * after the base class's checks. GetRequiredEntries adds the subtype key, and GetEntryVersion
 * dates the subtype and EntryMN keys to PDF10.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements {
    public class PrintersMarkAnnotationElement : AnnotationElement {

        /// <summary>
        /// Instances start indirect; every other constructor chains here.
        /// </summary>
        public PrintersMarkAnnotationElement ()
            : base () {
            Indirect = true;
        }

        public PrintersMarkAnnotationElement (WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this () {
            if (!Assign (atom, host)) {
                throw new ArgumentException (am.bkh(-420744256));
            }
        }

        /// <summary>
        /// Throws ArgumentException if Assign rejects the indirect object.
        /// </summary>
        public PrintersMarkAnnotationElement (WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this () {
            if (!Assign (obj)) {
                throw new ArgumentException (am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Default keeps the indirect default; a null relation throws NullReferenceException at
        /// relation.Host.
        /// </summary>
        public PrintersMarkAnnotationElement (Element relation, CreationOptions options = CreationOptions.Default)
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
            return Element.Clone<PrintersMarkAnnotationElement> (this, Indirect);
        }

        internal override void GetRequiredEntries (List<string> entries) {
            base.GetRequiredEntries (entries);
            entries.AddRange (new string[] {
                am.bkh(-420772616),
            });
        }

        /// <summary>
        /// A non-default base answer wins; unmatched keys return default(PDFVersion).
        /// </summary>
        public override PDFVersion GetEntryVersion (string entry) {
            PDFVersion val = base.GetEntryVersion (entry);
            if (val != default(PDFVersion)) {
                return val;
            }
            else if (entry == am.bkh(-420772616)) {
                val = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420782935)) {
                val = PDFVersion.PDF10;
            }
            return val;
        }

        public override void Validate (Validation validation) {
            try {
                // Returning early still clears ValidationContext and calls Finish in the finally
                // block.
                if (!validation.Start (this)) {
                    return;
                }
                // Runs before this class's checks and before ValidationContext is set here.
                base.Validate (validation);
                this.ValidationContext = validation;

                validation.Start (am.bkh(-420772616));
                String entrySubtype = this.EntrySubtype;
                // Null is reported only as missing; a non-null value other than the one accepted
                // name is reported as incorrect.
                if (entrySubtype == null) {
                    validation.ReportMissingRequiredEntry ();
                }
                if (entrySubtype != am.bkh(-420793401) && entrySubtype != null) {
                    validation.ReportIncorrectEntryValue (entrySubtype);
                }

                validation.Start (am.bkh(-420782935));
                String entryMN = this.EntryMN;
            } catch (Exception ex) {
                validation.ReportException (this, ex);
            } finally {
                this.ValidationContext = null;
                validation.Finish (this);
            }
        }

        public String EntryMN {
            get {
                return this.GetName (am.bkh(-420782935));
            }
            set {
                this.SetName (am.bkh(-420782935), value);
            }
        }

        /// <summary>
        /// Has no cache of its own to clear, so it only forwards to the base class.
        /// </summary>
        public override void ClearCache () {
            base.ClearCache ();
        }
    }
}
