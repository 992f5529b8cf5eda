/*
 * Wraps a PDF dictionary as a free text annotation on top of the markup annotation base, exposing
 * its own entries as typed properties over the underlying dictionary. Names, strings and numbers
 * are read directly on each access, while the array and element entries are wrapped lazily and
 * cached in protected fields until ClearCache drops them. Validate runs after the base validation,
 * checking required entries, numeric ranges and allowed name values in a fixed order, and reports
 * problems instead of throwing. GetEntryVersion consults the base first and then answers for this
 * type's keys, deriving the line-ending version from the stored value.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {

    /// <summary>
    /// Wrapper for Free Text Annotation element
    /// </summary>
    public class FreeTextAnnotationElement : Elements.MarkupAnnotationElement {

        #region constructors

        /// <summary>
        /// Initializes an indirect empty instance of the FreeTextAnnotationElement class
        /// </summary>
        public FreeTextAnnotationElement() {
            // Every constructor chains here, so new instances start as indirect.
            this.Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance of the FreeTextAnnotationElement class, based on an existing atom and host
        /// </summary>
        /// <param name="atom">Atom to provide identity for element. Must not be null.</param>
        /// <param name="host">Host to provide environment for element. May be null.</param>
        public FreeTextAnnotationElement(Atom atom, IndirectObject host) : this() {
            // A failed Assign becomes an ArgumentException, so no instance exists without an
            // identity.
            if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(-420744256));
        }

        /// <summary>
        /// Initializes a new instance of the FreeTextAnnotationElement class, based on an indirect object
        /// </summary>
        /// <param name="obj">Indirect object to provide identity for element. Must not be null.</param>
        public FreeTextAnnotationElement(IndirectObject obj) : this() {
            // Same rule as the atom overload: a failed assignment throws rather than leaving an
            // unbacked element.
            if (!Assign(obj)) throw new ArgumentException(StringTable.Get(-420744436));
        }

        /// <summary>
        /// Initializes a new instance of the FreeTextAnnotationElement class
        /// </summary>
        /// <param name="relation">Related element</param>
        /// <param name="options">Options describing how to create element</param>
        public FreeTextAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Default leaves the indirect state from the chained constructor; only an explicit
            // option overrides it before Create runs.
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            // Created in the related element's host, which means relation itself must not be null.
            this.Create(relation.Host);
        }
        #endregion
        /// <summary>
        /// Creates a copy of this element
        /// </summary>
        public override object Clone() {
            // Element.Clone receives this element's Indirect setting along with the concrete type.
            return Element.Clone<FreeTextAnnotationElement>(this, this.Indirect);
        }

        /// <summary>
        /// Two keys are added after whatever the base markup annotation lists as required.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                StringTable.Get(-420772616),
                StringTable.Get(-420792561)
            });
        }

        /// <summary>
        /// Returns PDF Version in which entry was introduced
        /// </summary>
        /// <param name="entry">Dictionary entry string</param>
        public override PDFVersion GetEntryVersion(string entry) {
            // The base answer takes priority, and the switch only handles keys the base reports as
            // Unknown.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown)
                return version;

            switch (entry) {
                case "Subtype": return PDFVersion.PDF10;
                case "DA": return PDFVersion.PDF10;
                case "Q": return PDFVersion.PDF14;
                case "DS": return PDFVersion.PDF15;
                case "CL": return PDFVersion.PDF16;
                case "IT": return PDFVersion.PDF16;
                case "BE": return PDFVersion.PDF16;
                case "RD": return PDFVersion.PDF16;
                case "BS": return PDFVersion.PDF16;
                // The version depends on the value stored in the entry, not just the key:
                // GetLineEndingVersion gets the current EntryLE and falls back to PDF16.
                case "LE": return 
                    AnnotationElement.GetLineEndingVersion(this.EntryLE, PDFVersion.PDF16);
                }

            // Unknown means neither the base nor this class recognises the key.
            return PDFVersion.Unknown;
        }

        /// <summary>
        /// Validates an element against known PDF spec
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                // A false Start still passes through the finally block, so Finish and the context
                // reset happen on this path too.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Assigned after the base validation so the CL array reads below can report to the
                // current validation.
                this.ValidationContext = validation;

                // Subtype
                {
                    validation.Start(StringTable.Get(-420772616));
                    string value;
                    value = this.EntrySubtype;
                    // A missing value is reported as missing, and any value other than the
                    // expected name is reported as incorrect.
                    if (value == null) validation.ReportMissingRequiredEntry();
                    else if (value != StringTable.Get(-420793829)) validation.ReportIncorrectEntryValue(value);
                }

                // DA
                {
                    validation.Start(StringTable.Get(-420792561));
                    // Only the presence of the entry is checked; its text is not inspected.
                    if (this.EntryDA == null) validation.ReportMissingRequiredEntry();
                }

                // Q
                {
                    validation.Start(StringTable.Get(-420792463));
                    int? value;
                    value = this.EntryQ;
                    // Lifted comparisons on int? are false for null, so an absent Q passes; for a
                    // present value only 0, 1 and 2 pass, so 3 or -1 is reported.
                    if (value < 0) validation.ReportIncorrectEntryValue(value.ToString());
                    if (value > 2) validation.ReportIncorrectEntryValue(value.ToString());
                }

                // DS
                validation.Start(StringTable.Get(-420791083));
                #pragma warning disable 168
                string entryDS = this.EntryDS;
                #pragma warning restore 168

                // CL
                validation.Start(StringTable.Get(-420795845));
                {
                    IList<double> value;
                    value = this.EntryCL;
                    if (value != null) {
                        int ni, nc = value.Count;
                        try {
                            // The getter above has filled mEntryCL; unlike Matrix in form
                            // XObjects, no item count is enforced, and items are only read while
                            // the context is attached.
                            this.mEntryCL.ValidationContext = this.ValidationContext;
                            for (ni = 0; ni < nc; ni++) {
                                #pragma warning disable 168
                                double entry = value[ni];
                                #pragma warning restore 168
                            }
                        }
                        finally {
                            this.mEntryCL.ValidationContext = null;
                        }
                    }
                }

                // IT
                validation.Start(StringTable.Get(-420746532));
                {
                    string value;
                    value = this.EntryIT;
                    if (value != null) {
                        // A present value must equal one of three allowed names; an absent entry
                        // is accepted.
                        if (value != StringTable.Get(-420793829) && value != StringTable.Get(-420795863) && value != StringTable.Get(-420795885)) validation.ReportIncorrectEntryValue(value);
                    }
                }

                // BE
                validation.Start(StringTable.Get(-420745700));
                {
                    BorderEffectElement value;
                    value = this.EntryBE;
                    // Border effect, RD rectangle and BS border style are each validated only when
                    // present.
                    if (value != null) value.Validate(validation);
                }

                // RD
                validation.Start(StringTable.Get(-420746514));
                {
                    RectangleElement value;
                    value = this.EntryRD;
                    if (value != null) value.Validate(validation);
                }

                // BS
                validation.Start(StringTable.Get(-420745682));
                {
                    BorderStyleElement value;
                    value = this.EntryBS;
                    if (value != null) value.Validate(validation);
                }

                // LE
                validation.Start(StringTable.Get(-420795856));
                {
                    string value;
                    value = this.EntryLE;
                    if (value != null) {
                        // A present value must match one of ten allowed names, otherwise it is
                        // reported with the value found; an absent entry is accepted.
                        if (value != StringTable.Get(-420793436)
                            && value != StringTable.Get(-420745707)
                            && value != StringTable.Get(-420746559)
                            && value != StringTable.Get(-420795832)
                            && value != StringTable.Get(-420795784)
                            && value != StringTable.Get(-420795798)
                            && value != StringTable.Get(-420795814)
                            && value != StringTable.Get(-420795833)
                            && value != StringTable.Get(-420795468)
                            && value != StringTable.Get(-420795493))
                            validation.ReportIncorrectEntryValue(value);
                    }
                }
            }
            catch (Exception x) {
                // Exceptions are reported against this element and end the checks for the
                // remaining entries.
                validation.ReportException(this, x);
            }
            finally {
                // The context is cleared before Finish so child arrays do not keep reporting after
                // validation ends.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region DA - 'Required'

        /// <summary>
        /// Entry representing 'DA'
        /// </summary>
        public string EntryDA {
            // Read straight from the dictionary as a string on each access; nothing is cached.
            get { return this.GetString(StringTable.Get(-420792561)); }
            set { this.SetString(StringTable.Get(-420792561), value); }
        }
        #endregion

        #region Q - 'Optional'

        /// <summary>
        /// Entry representing 'Q'
        /// </summary>
        public int? EntryQ {
            // Null means the entry is absent, which the range checks in Validate let through.
            get { return this.GetNum(StringTable.Get(-420792463)); }
            set { this.SetNum(StringTable.Get(-420792463), value); }
        }
        #endregion

        #region DS - 'Optional'

        /// <summary>
        /// Entry representing 'DS'
        /// </summary>
        public string EntryDS {
            get { return this.GetString(StringTable.Get(-420791083)); }
            set { this.SetString(StringTable.Get(-420791083), value); }
        }
        #endregion

        #region CL - 'Optional'

        /// <summary>
        /// Entry representing 'CL'
        /// </summary>
        public IList<double> EntryCL {
            get {
                // Wrapped once as an array of numbers and cached until ClearCache or the setter
                // replaces it.
                if (this.mEntryCL == null) this.mEntryCL = this.GetAtomicArrayElement<double>(StringTable.Get(-420795845), false, AtomicTypes.Numbers);
                return this.mEntryCL;
            }
            // The existing cached array is passed in with the new values, and the returned element
            // becomes the cache.
            set { this.mEntryCL = this.SetAtomicArrayElement<double>(StringTable.Get(-420795845), AtomicTypes.Numbers, this.mEntryCL, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCL = null;
        #endregion

        #region IT - 'Optional'

        /// <summary>
        /// Entry representing 'IT'
        /// </summary>
        public override string EntryIT {
            // Overrides the base property and stores the value as a name rather than a string.
            get { return this.GetName(StringTable.Get(-420746532)); }
            set { this.SetName(StringTable.Get(-420746532), value); }
        }
        #endregion

        #region BE - 'Optional'

        /// <summary>
        /// Entry representing 'BE'
        /// </summary>
        public BorderEffectElement EntryBE {
            get {
                // Cached wrapper is reused until ClearCache or the setter replaces it; null means
                // absent or not yet read.
                if (this.mEntryBE == null) this.mEntryBE = this.GetElement<BorderEffectElement>(StringTable.Get(-420745700), false, null);
                return this.mEntryBE;
            }
            set { this.mEntryBE = this.SetElement<BorderEffectElement>(StringTable.Get(-420745700), false, null, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected BorderEffectElement mEntryBE = null;
        #endregion

        #region RD - 'Optional'

        /// <summary>
        /// Entry representing 'RD'
        /// </summary>
        public RectangleElement EntryRD {
            get {
                if (this.mEntryRD == null) this.mEntryRD = this.GetElement<RectangleElement>(StringTable.Get(-420746514), false, null);
                return this.mEntryRD;
            }
            set { this.mEntryRD = this.SetElement<RectangleElement>(StringTable.Get(-420746514), false, null, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRD = null;
        #endregion

        #region BS - 'Optional'

        /// <summary>
        /// Entry representing 'BS'
        /// </summary>
        public BorderStyleElement EntryBS {
            get {
                if (this.mEntryBS == null) this.mEntryBS = this.GetElement<BorderStyleElement>(StringTable.Get(-420745682), false, null);
                return this.mEntryBS;
            }
            set { this.mEntryBS = this.SetElement<BorderStyleElement>(StringTable.Get(-420745682), false, null, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS = null;
        #endregion

        #region LE - 'Optional'

        /// <summary>
        /// Entry representing 'LE'
        /// </summary>
        public string EntryLE {
            get { return this.GetName(StringTable.Get(-420795856)); }
            // Stored as a name; GetEntryVersion reads this property to pick the version for the
            // key.
            set { this.SetName(StringTable.Get(-420795856), value); }
        }
        #endregion

        /// <summary>
        /// Called after new document data is set to clear any potentially cached data
        /// </summary>
        public override void ClearCache() {
            // Only the four cached wrapper fields are dropped after the base cache is cleared; DA,
            // Q, DS, IT and LE are never cached.
            base.ClearCache();
            this.mEntryCL = null;
            this.mEntryBE = null;
            this.mEntryRD = null;
            this.mEntryBS = null;
        }
    }
}
