/*
 * Represents a redaction annotation dictionary, a markup annotation whose instances default to
 * indirect. Its number arrays and the RO form XObject are wrapped on first read and cached until
 * set or cleared. The strings, the Repeat flag and Q are read directly each time. Validate runs
 * the markup base checks first and then this type's own. Subtype must be present with one accepted
 * value, IC must be a three-component colour within 0 to 1, RO must be indirect, and Q must lie
 * from 0 to 2.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
    public class RedactionAnnotationElement : MarkupAnnotationElement {
        public RedactionAnnotationElement() : base() {
            // Sets Indirect before any other constructor body runs, so Default options keep the
            // annotation indirect and only CreationOptions.Direct makes it direct.
            Indirect = true;
        }

        public RedactionAnnotationElement(Atom atom, IndirectObject host) : this() {
            // Throws ArgumentException when Assign rejects the atom and host pair.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkh(-420744256));
        }

        public RedactionAnnotationElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new ArgumentException(am.bkh(-420744436));
        }

        public RedactionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        public override object Clone() {
            return Element.Clone<RedactionAnnotationElement>(this, Indirect);
        }

        /// <summary>
        /// Adds Subtype's key and the key EntryDA reads to the base list. Validate reports only a
        /// missing Subtype, not a missing DA.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);

            entries.AddRange(new string[] {
                am.bkh(-420772616),
                am.bkh(-420792561)
            });
        }

        /// <summary>
        /// Uses the base answer first; otherwise each listed key maps to PDF10, and the rest stay
        /// Unknown.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;

            if (entry == am.bkh(-420792463))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420743890))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420798427))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420745689))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420783096))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420783103))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420797900))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420772616))
                version = PDFVersion.PDF10;
            else if (entry == am.bkh(-420792561))
                version = PDFVersion.PDF10;

            return version;
        }

        /// <summary>
        /// Reports problems to validation instead of throwing. The finally block resets
        /// ValidationContext and calls Finish even when Start(this) returns false.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                ValidationContext = validation;

                validation.Start(am.bkh(-420772616));
                string entrySubtype = EntrySubtype;
                // A missing value and a wrong value get separate reports: null raises a
                // missing-entry report, and any other value than the expected one raises an
                // incorrect-value report.
                if (entrySubtype == null) validation.ReportMissingRequiredEntry();
                if (entrySubtype != am.bkh(-420793455) && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);

                validation.Start(am.bkh(-420798427));
                IList<double> entryQuadPoints = EntryQuadPoints;
                // QuadPoints gets no count or value checks; its items are only read.
                if (entryQuadPoints != null) {
                    int count = entryQuadPoints.Count;

                    try {
                        // Filled by the EntryQuadPoints getter just above, so it is set whenever
                        // entryQuadPoints is. The finally block detaches the context even if
                        // reading an item throws.
                        mEntryQuadPoints.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++) {
                            double item = entryQuadPoints[index];
                        }
                    } finally {
                        mEntryQuadPoints.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420745689));
                IList<double> entryIC = EntryIC;
                if (entryIC != null) {
                    int count = entryIC.Count;
                    // IC must hold three numbers, each from 0 to 1. For example, {0.5, 1.2} raises
                    // a count report (3, 2) and a value report for 1.2.
                    if (count != 3) validation.ReportIncorrectNumberOfEntries(3, count);

                    try {
                        mEntryIC.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++) {
                            double item = entryIC[index];
                            if (item < 0) validation.ReportIncorrectEntryValue(item.ToString());
                            if (item > 1) validation.ReportIncorrectEntryValue(item.ToString());
                        }
                    } finally {
                        mEntryIC.ValidationContext = null;
                    }
                }

                validation.Start(am.bkh(-420783096));
                FormXObjectElement entryRO = EntryRO;
                if (entryRO != null) {
                    // RO must be stored as an indirect object, so a wrapper with no Ref is
                    // reported; it is still validated on the next line either way.
                    if (entryRO.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entryRO.Validate(validation);
                }

                validation.Start(am.bkh(-420783103));
                // OverlayText, Repeat and DA are read but not checked, so any value or absence
                // passes.
                string entryOverlayText = EntryOverlayText;

                validation.Start(am.bkh(-420797900));
                bool? entryRepeat = EntryRepeat;

                validation.Start(am.bkh(-420792561));
                string entryDA = EntryDA;

                validation.Start(am.bkh(-420792463));
                int? entryQ = EntryQ;
                // Q is accepted from 0 to 2. For example, 3 or -1 is reported with its text, and
                // an absent Q passes.
                if (entryQ < 0 && entryQ != null) validation.ReportIncorrectEntryValue(entryQ.ToString());
                if (entryQ > 2 && entryQ != null) validation.ReportIncorrectEntryValue(entryQ.ToString());
            } catch (Exception exception) {
                validation.ReportException(this, exception);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Entry QuadPoints from PDF specification.
        /// This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryQuadPoints;
        public IList<double> EntryQuadPoints {
            get {
                if (mEntryQuadPoints == null) mEntryQuadPoints = GetAtomicArrayElement<double>(am.bkh(-420798427), false, AtomicTypes.Numbers);
                return mEntryQuadPoints;
            }
            set {
                mEntryQuadPoints = SetAtomicArrayElement<double>(am.bkh(-420798427), AtomicTypes.Numbers, mEntryQuadPoints, value);
            }
        }

        /// <summary>
        /// Entry IC from PDF specification.
        /// This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryIC;
        public IList<double> EntryIC {
            get {
                if (mEntryIC == null) mEntryIC = GetAtomicArrayElement<double>(am.bkh(-420745689), false, AtomicTypes.Numbers);
                return mEntryIC;
            }
            set {
                mEntryIC = SetAtomicArrayElement<double>(am.bkh(-420745689), AtomicTypes.Numbers, mEntryIC, value);
            }
        }

        /// <summary>
        /// Entry RO from PDF specification.
        /// This attribute is lazily instantiated.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryRO;
        public FormXObjectElement EntryRO {
            get {
                // Passes true where the array getters pass false, and supplies no factory; the
                // setter uses the same arguments.
                if (mEntryRO == null) mEntryRO = GetElement<FormXObjectElement>(am.bkh(-420783096), true, null);
                return mEntryRO;
            }
            set {
                mEntryRO = SetElement(am.bkh(-420783096), true, null, value);
            }
        }

        /// <summary>
        /// Entry OverlayText from PDF specification.
        /// </summary>
        public string EntryOverlayText {
            get { return GetString(am.bkh(-420783103)); }
            set { SetString(am.bkh(-420783103), value); }
        }

        /// <summary>
        /// Entry Repeat from PDF specification.
        /// </summary>
        public bool? EntryRepeat {
            // Read directly on each access and never cached, like OverlayText, DA and Q.
            get { return GetBool(am.bkh(-420797900)); }
            set { SetBool(am.bkh(-420797900), value); }
        }

        /// <summary>
        /// Entry DA from PDF specification.
        /// Required(This entry may not be omitted. It may, however, be an empty string if there is no default appearance.)
        /// </summary>
        public string EntryDA {
            get { return GetString(am.bkh(-420792561)); }
            set { SetString(am.bkh(-420792561), value); }
        }

        /// <summary>
        /// Entry Q from PDF specification.
        /// </summary>
        public int? EntryQ {
            get { return GetNum(am.bkh(-420792463)); }
            set { SetNum(am.bkh(-420792463), value); }
        }

        /// <summary>
        /// Drops the three cached wrappers (QuadPoints, IC and RO). The other entries are read
        /// directly and need no reset.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryQuadPoints = null;
            mEntryIC = null;
            mEntryRO = null;
        }
    }
}
