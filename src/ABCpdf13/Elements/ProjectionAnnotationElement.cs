/*
 * Represents an annotation dictionary of one specific subtype, derived from
 * MarkupAnnotationElement, that adds no cached entries, only an override of EntryIT that is read
 * and written directly by name. Validate runs the base class's checks and then checks the subtype
 * against its one accepted name. GetEntryVersion dates the subtype key to PDF17Extension3 and the
 * EntryIT key to PDF16.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements {
    public class ProjectionAnnotationElement : MarkupAnnotationElement {

        /// <summary>
        /// Instances start indirect; the other constructors chain here.
        /// </summary>
        public ProjectionAnnotationElement ()
            : base () {
            Indirect = true;
        }

        public ProjectionAnnotationElement (WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this () {
            if (!Assign (atom, host)) {
                throw new ArgumentException (am.bkh(-420744256));
            }
        }

        public ProjectionAnnotationElement (WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this () {
            if (!Assign (obj)) {
                throw new ArgumentException (am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Default keeps Indirect true; a null relation throws NullReferenceException at
        /// relation.Host.
        /// </summary>
        public ProjectionAnnotationElement (Element relation, CreationOptions options = CreationOptions.Default)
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
            return Element.Clone<ProjectionAnnotationElement> (this, Indirect);
        }

        internal override void GetRequiredEntries (List<string> entries) {
            base.GetRequiredEntries (entries);
            entries.AddRange (new string[] {
                am.bkh(-420772616),
            });
        }

        /// <summary>
        /// The subtype key needs PDF17Extension3, while EntryIT needs only PDF16. A non-default
        /// base answer is returned first, and other keys give default(PDFVersion).
        /// </summary>
        public override PDFVersion GetEntryVersion (string entry) {
            PDFVersion val = base.GetEntryVersion (entry);
            if (val != default(PDFVersion)) {
                return val;
            }
            else if (entry == am.bkh(-420772616)) {
                val = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkh(-420746532)) {
                val = PDFVersion.PDF16;
            }
            return val;
        }

        public override void Validate (Validation validation) {
            try {
                // Returning early still runs the finally block, which clears ValidationContext and
                // calls Finish.
                if (!validation.Start (this)) {
                    return;
                }
                base.Validate (validation);
                this.ValidationContext = validation;

                validation.Start (am.bkh(-420772616));
                String entrySubtype = this.EntrySubtype;
                // Null is reported only as missing; any other value must equal the one accepted
                // name or is reported as incorrect.
                if (entrySubtype == null) {
                    validation.ReportMissingRequiredEntry ();
                }
                if (entrySubtype != am.bkh(-420743179) && entrySubtype != null) {
                    validation.ReportIncorrectEntryValue (entrySubtype);
                }

                validation.Start (am.bkh(-420746532));
                String entryIT = this.EntryIT;
            } catch (Exception ex) {
                validation.ReportException (this, ex);
            } finally {
                this.ValidationContext = null;
                validation.Finish (this);
            }
        }

        /// <summary>
        /// Overrides the base property with an uncached name read and write, so ClearCache has
        /// nothing to reset for it.
        /// </summary>
        public override String EntryIT {
            get {
                return this.GetName (am.bkh(-420746532));
            }
            set {
                this.SetName (am.bkh(-420746532), value);
            }
        }

        /// <summary>
        /// Only forwards to the base; this class keeps no cache fields.
        /// </summary>
        public override void ClearCache () {
            base.ClearCache ();
        }
    }
}
