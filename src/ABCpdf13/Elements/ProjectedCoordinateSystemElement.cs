/*
 * Represents a plain dictionary element whose EntryType, EntryEPSG and EntryWKT properties read
 * and write their keys directly, with nothing cached. Assigning an atom succeeds only when it is a
 * DictAtom. GetEntryVersion dates every key of this class to PDF17Extension3. Validate requires
 * the key read by EntryType and checks it against one accepted name.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WebAlvetor.ABCpdf13.Elements {

    public class ProjectedCoordinateSystemElement : Element {

        /// <summary>
        /// Unlike the annotation classes, this constructor leaves Indirect at the base class's
        /// default.
        /// </summary>
        public ProjectedCoordinateSystemElement ()
            : base () {
        }

        /// <summary>
        /// Throws ArgumentException when the atom is not accepted. Because of the Assign override
        /// below, this includes any atom that is not a DictAtom.
        /// </summary>
        public ProjectedCoordinateSystemElement (WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this () {
            if (!Assign (atom, host)) {
                throw new ArgumentException (am.bkh(-420744256));
            }
        }

        public ProjectedCoordinateSystemElement (WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this () {
            if (!Assign (obj)) {
                throw new ArgumentException (am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Only Indirect and Direct change Indirect; Default leaves the base default. A null
        /// relation throws NullReferenceException.
        /// </summary>
        public ProjectedCoordinateSystemElement (Element relation, CreationOptions options = CreationOptions.Default)
            : this () {
            if (options == CreationOptions.Indirect) {
                Indirect = true;
            }
            if (options == CreationOptions.Direct) {
                Indirect = false;
            }
            Create (relation.Host);
        }

        /// <summary>
        /// The &amp;&amp; short-circuits. If the base rejects the atom, the DictAtom test is
        /// skipped; if the base accepts it, the result also requires this.Atom to be a DictAtom, so
        /// a null or non-dictionary atom returns false.
        /// </summary>
        public override Boolean Assign (WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) {
            return base.Assign (atom, host) &&
                this.Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
        }

        public override Object Clone () {
            return Element.Clone<ProjectedCoordinateSystemElement> (this, Indirect);
        }

        internal override void GetRequiredEntries (List<string> entries) {
            base.GetRequiredEntries (entries);
            entries.AddRange (new string[] {
                am.bkh(-420760090),
            });
        }

        /// <summary>
        /// All three keys date to PDF17Extension3. A non-default base answer still takes
        /// precedence, and other keys get default(PDFVersion).
        /// </summary>
        public override PDFVersion GetEntryVersion (string entry) {
            PDFVersion val = base.GetEntryVersion (entry);
            if (val != default(PDFVersion)) {
                return val;
            }
            else if (entry == am.bkh(-420760090)) {
                val = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkh(-420795585)) {
                val = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkh(-420795606)) {
                val = PDFVersion.PDF17Extension3;
            }
            return val;
        }

        public override void Validate (Validation validation) {
            try {
                if (!validation.Start (this)) {
                    return;
                }
                base.Validate (validation);
                this.ValidationContext = validation;

                validation.Start (am.bkh(-420760090));
                String entryType = this.EntryType;
                // A missing value is reported as missing; a present value is reported only when it
                // differs from the single accepted name.
                if (entryType == null) {
                    validation.ReportMissingRequiredEntry ();
                }
                if (entryType != am.bkh(-420790340) && entryType != null) {
                    validation.ReportIncorrectEntryValue (entryType);
                }

                validation.Start (am.bkh(-420795585));
                int? entryEPSG = this.EntryEPSG;

                validation.Start (am.bkh(-420795606));
                String entryWKT = this.EntryWKT;
            } catch (Exception ex) {
                validation.ReportException (this, ex);
            } finally {
                this.ValidationContext = null;
                validation.Finish (this);
            }
        }

        public String EntryType {
            get {
                return this.GetName (am.bkh(-420760090));
            }
            set {
                this.SetName (am.bkh(-420760090), value);
            }
        }

        public Int32? EntryEPSG {
            get {
                return this.GetNum (am.bkh(-420795585));
            }
            set {
                this.SetNum (am.bkh(-420795585), value);
            }
        }

        public String EntryWKT {
            get {
                return this.GetString (am.bkh(-420795606));
            }
            set {
                this.SetString (am.bkh(-420795606), value);
            }
        }

        /// <summary>
        /// No cache fields here, so it only forwards to the base.
        /// </summary>
        public override void ClearCache () {
            base.ClearCache ();
        }
    }
}
