/*
 * Represents an XObjectElement stream dictionary of one specific subtype, with a cached stream
 * entry that must be referenced indirectly. GetEntryVersion marks every answer it computes itself
 * with the PDF17Obsolescent and PDF20Deprecated flags by OR-ing them into the version. Validate
 * checks the subtype and the stream entry after the base class's checks.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements {
    public class PostScriptXObjectElement : XObjectElement {

        /// <summary>
        /// Instances start indirect; the other constructors chain here.
        /// </summary>
        public PostScriptXObjectElement ()
            : base () {
            Indirect = true;
        }

        public PostScriptXObjectElement (WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
            : this () {
            if (!Assign (atom, host)) {
                throw new ArgumentException (am.bkh(-420744256));
            }
        }

        public PostScriptXObjectElement (WebAlvetor.ABCpdf13.Objects.IndirectObject obj)
            : this () {
            if (!Assign (obj)) {
                throw new ArgumentException (am.bkh(-420744436));
            }
        }

        /// <summary>
        /// Default keeps Indirect true; a null relation throws NullReferenceException at
        /// relation.Host.
        /// </summary>
        public PostScriptXObjectElement (Element relation, CreationOptions options = CreationOptions.Default)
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
            return Element.Clone<PostScriptXObjectElement> (this, Indirect);
        }

        /// <summary>
        /// Cache for EntryLevel1, filled on first read and reset by ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute (System.Diagnostics.DebuggerBrowsableState.Never)]
        protected StreamElement mEntryLevel1 = null;

        internal override void GetRequiredEntries (List<string> entries) {
            base.GetRequiredEntries (entries);
            entries.AddRange (new string[] {
                am.bkh(-420772616),
            });
        }

        public override PDFVersion GetEntryVersion (string entry) {
            PDFVersion val = base.GetEntryVersion (entry);
            // A non-default base answer is returned as is, without the flags added at the end.
            if (val != default(PDFVersion)) {
                return val;
            }
            else if (entry == am.bkh(-420772616)) {
                val = PDFVersion.PDF10;
            }
            else if (entry == am.bkh(-420782916)) {
                val = PDFVersion.PDF10;
            }
            // The flags are OR-ed in whether or not a branch matched, so an unknown key returns
            // default(PDFVersion) combined with both flags. For example, the EntryLevel1 key
            // yields PDF10 | PDF17Obsolescent | PDF20Deprecated.
            return val | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
        }

        public override void Validate (Validation validation) {
            try {
                if (!validation.Start (this)) {
                    return;
                }
                base.Validate (validation);
                this.ValidationContext = validation;

                validation.Start (am.bkh(-420772616));
                String entrySubtype = this.EntrySubtype;
                if (entrySubtype == null) {
                    validation.ReportMissingRequiredEntry ();
                }
                if (entrySubtype != am.bkh(-420769867) && entrySubtype != null) {
                    validation.ReportIncorrectEntryValue (entrySubtype);
                }

                validation.Start (am.bkh(-420782916));
                StreamElement entryLevel1 = this.EntryLevel1;
                if (entryLevel1 != null) {
                    // A stream without a Ref is reported as not indirect, and it is validated
                    // either way.
                    if (entryLevel1.Ref == null && this.ValidationContext != null) {
                        this.ValidationContext.ReportNotIndirectObject ();
                    }
                    entryLevel1.Validate (validation);
                }
            } catch (Exception ex) {
                validation.ReportException (this, ex);
            } finally {
                this.ValidationContext = null;
                validation.Finish (this);
            }
        }

        /// <summary>
        /// Read and written directly through the name stored under the key each time; there is no
        /// cache for it.
        /// </summary>
        public String EntrySubtype {
            get {
                return this.GetName (am.bkh(-420772616));
            }
            set {
                this.SetName (am.bkh(-420772616), value);
            }
        }

        public StreamElement EntryLevel1 {
            get {
                if (mEntryLevel1 == null) {
                    mEntryLevel1 = this.GetElement<StreamElement> (am.bkh(-420782916), true);
                }
                return mEntryLevel1;
            }
            set {
                mEntryLevel1 = this.SetElement<StreamElement> (am.bkh(-420782916), true, null, value);
            }
        }

        /// <summary>
        /// Drops the EntryLevel1 cache after the base class clears its own.
        /// </summary>
        public override void ClearCache () {
            base.ClearCache ();
            mEntryLevel1 = null;
        }
    }
}
