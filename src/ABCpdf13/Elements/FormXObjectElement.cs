/*
 * Wraps a PDF dictionary as a Form XObject and exposes each of its entries as a typed property
 * that reads or writes the underlying dictionary by key. Scalar entries such as names, strings and
 * numbers are read from the dictionary on every access. Most element-valued entries are wrapped
 * once, kept in a protected field and returned again until ClearCache drops them, so that a fresh
 * wrapper is built from the current data on the next read. Validate walks the entries in a fixed
 * order, reads each through its property, reports problems to the Validation object and checks
 * child elements recursively. GetEntryVersion and GetRequiredEntries each consult the base class
 * first and then add this type's own keys.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {

    /// <summary>
    /// Wrapper for Form XObject element
    /// </summary>
    public class FormXObjectElement : XObjectElement {

        #region constructors

        /// <summary>
        /// Initializes an indirect empty instance of the FormXObjectElement class
        /// </summary>
        public FormXObjectElement() {
            // A parameterless instance is created as indirect, and every other constructor chains
            // here, so indirect is the starting state unless it is changed later.
            this.Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance of the FormXObjectElement class, based on an existing atom and host
        /// </summary>
        /// <param name="atom">Atom to provide identity for element. Must not be null.</param>
        /// <param name="host">Host to provide environment for element. May be null.</param>
        public FormXObjectElement(Atom atom, IndirectObject host) : this() {
            // Assign decides whether the atom can back this element; a false result becomes an
            // ArgumentException, so a constructed instance always has an identity.
            if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(-420744256));
        }

        /// <summary>
        /// Initializes a new instance of the FormXObjectElement class, based on an indirect object
        /// </summary>
        /// <param name="obj">Indirect object to provide identity for element. Must not be null.</param>
        public FormXObjectElement(IndirectObject obj) : this() {
            // As with the atom overload, failure to assign the indirect object is turned into an
            // ArgumentException rather than leaving a half-built element.
            if (!Assign(obj)) throw new ArgumentException(StringTable.Get(-420744436));
        }

        /// <summary>
        /// Initializes a new instance of the FormXObjectElement class
        /// </summary>
        /// <param name="relation">Related element</param>
        /// <param name="options">Options describing how to create element</param>
        public FormXObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Default keeps the indirect state set by the chained constructor; only an explicit
            // Indirect or Direct option changes it, and it must be set before Create runs.
            if (options == CreationOptions.Indirect) this.Indirect = true;
            if (options == CreationOptions.Direct) this.Indirect = false;
            // The new element is created in the related element's host, so relation must not be
            // null because its Host is read here.
            this.Create(relation.Host);
        }
        #endregion
        /// <summary>
        /// Creates a copy of this element
        /// </summary>
        public override object Clone() {
            // Passes this element's own Indirect setting to Element.Clone along with the concrete
            // type.
            return Element.Clone<FormXObjectElement>(this, this.Indirect);
        }

        /// <summary>
        /// Base required keys come first, then this type's seven keys are appended to the same list
        /// the caller supplied.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                StringTable.Get(-420772616),
                StringTable.Get(-420760973),
                StringTable.Get(-420760626),
                StringTable.Get(-420795741),
                StringTable.Get(-420743809),
                StringTable.Get(-420795754),
                StringTable.Get(-420805212)
            });
        }

        /// <summary>
        /// Returns PDF Version in which entry was introduced
        /// </summary>
        /// <param name="entry">Dictionary entry string</param>
        public override PDFVersion GetEntryVersion(string entry) {
            // A version known to the base class wins, so the switch below only answers for keys
            // the base does not recognise.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown)
                return version;

            // Matches the literal key text; any key not listed falls through to Unknown.
            switch (entry) {
                case "Subtype": return PDFVersion.PDF10;
                case "FormType": return PDFVersion.PDF10;
                case "BBox": return PDFVersion.PDF10;
                case "Matrix": return PDFVersion.PDF10;
                case "Resources": return PDFVersion.PDF12;
                case "Group": return PDFVersion.PDF14;
                case "Ref": return PDFVersion.PDF14;
                case "Metadata": return PDFVersion.PDF14;
                case "PieceInfo": return PDFVersion.PDF13;
                case "LastModified": return PDFVersion.PDF13;
                case "StructParent": return PDFVersion.PDF13;
                case "StructParents": return PDFVersion.PDF13;
                // The result is a flags combination: for example "OPI" yields PDF12 together with
                // the PDF20Deprecated flag, so callers must test flags rather than compare for
                // equality.
                case "OPI": return PDFVersion.PDF12 | PDFVersion.PDF20Deprecated;
                case "OC": return PDFVersion.PDF15;
                // Combines three flags: introduced in PDF10, marked obsolescent in PDF17 and
                // deprecated in PDF20.
                case "Name": return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
                case "Measure": return PDFVersion.PDF17Extension3;
                case "PtData": return PDFVersion.PDF17Extension3;
                case "MarkStyle": return PDFVersion.PDF14;
                case "Colorants": return PDFVersion.PDF14;
            }

            // Unknown tells the caller that neither this class nor its base has version data for
            // the key.
            return PDFVersion.Unknown;
        }

        /// <summary>
        /// Validates an element against known PDF spec
        /// </summary>
        public override void Validate(Validation validation) {
            // Everything runs inside try so that any exception is reported to the validation
            // instead of escaping, and the finally block always clears state.
            try {
                // If Start rejects this element the method returns early, but the finally block
                // still runs, so Finish is called and ValidationContext is reset either way.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Set after the base validation so that child reads below, such as the Matrix
                // items, can reach the current validation through this element.
                this.ValidationContext = validation;

                // Subtype
                {
                    validation.Start(StringTable.Get(-420772616));
                    string value;
                    value = this.EntrySubtype;
                    // A missing value is reported as a missing required entry, and any other value
                    // that differs from the expected name is reported with the value found.
                    if (value == null) validation.ReportMissingRequiredEntry();
                    else if (value != StringTable.Get(-420751282)) validation.ReportIncorrectEntryValue(value);
                }

                // FormType
                validation.Start(StringTable.Get(-420795660));
                {
                    int? value;
                    value = this.EntryFormType;
                    // An absent FormType is accepted; a present value is accepted only if it is
                    // exactly 1, so 2 is reported as incorrect.
                    if (value.HasValue && value.Value != 1) validation.ReportIncorrectEntryValue(value.ToString());
                }

                // BBox
                validation.Start(StringTable.Get(-420760973));
                {
                    RectangleElement value;
                    value = this.EntryBBox;
                    // Only a missing entry is reported; when present the rectangle validates
                    // itself.
                    if (value == null) validation.ReportMissingRequiredEntry();
                    if (value != null) value.Validate(validation);
                }

                // Matrix
                validation.Start(StringTable.Get(-420760978));
                {
                    IList<double> value;
                    value = this.EntryMatrix;
                    if (value != null) {
                        // The array must hold exactly six numbers, so a five-item array is
                        // reported with expected 6 and found 5, and its items are still read
                        // below.
                        int ni, nc = value.Count;
                        if (nc != 6) validation.ReportIncorrectNumberOfEntries(6, nc);
                        try {
                            // mEntryMatrix is non-null here because the EntryMatrix getter above
                            // filled it; the context is set so that reads through the array can
                            // report to this validation.
                            this.mEntryMatrix.ValidationContext = this.ValidationContext;
                            for (ni = 0; ni < nc; ni++) {
                                #pragma warning disable 168
                                // Each item is read only to force access through the array while
                                // the context is set; the value itself is not checked.
                                double entry = value[ni];
                                #pragma warning restore 168
                            }
                        }
                        finally {
                            // Always detached in finally so the array does not keep a reference to
                            // this validation after the loop.
                            this.mEntryMatrix.ValidationContext = null;
                        }
                    }
                }

                // Resources
                validation.Start(StringTable.Get(-420760626));
                {
                    ResourceElement value;
                    value = this.EntryResources;
                    if (value != null) value.Validate(validation);
                }

                // Group
                validation.Start(StringTable.Get(-420790510));
                {
                    GroupAttributesElement value;
                    value = this.EntryGroup;
                    if (value != null) value.Validate(validation);
                }

                // Ref
                validation.Start(StringTable.Get(-420795689));
                {
                    ReferenceElement value;
                    value = this.EntryRef;
                    if (value != null) value.Validate(validation);
                }

                // Metadata
                validation.Start(StringTable.Get(-420746297));
                {
                    Elements.MetadataStreamElement value;
                    value = this.EntryMetadata;
                    if (value != null) {
                        // A metadata stream with no Ref is reported as not indirect, then it is
                        // validated anyway.
                        if (value.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
                        value.Validate(validation);
                    }
                }

                // PieceInfo
                {
                    validation.Start(StringTable.Get(-420746420));
                    DictElement<PagePieceDataElement> value;
                    value = this.EntryPieceInfo;
                    if (value != null) {
                        // Every piece-data value in the dictionary is validated in turn; null
                        // values are skipped rather than reported.
                        foreach (KeyValuePair<string, PagePieceDataElement> kvp in value) {
                            if (kvp.Value != null) kvp.Value.Validate(validation);
                        }
                    }
                }

                // LastModified
                validation.Start(StringTable.Get(-420795741));
                #pragma warning disable 168
                string entryLastModified = this.EntryLastModified;
                #pragma warning restore 168

                // StructParent
                validation.Start(StringTable.Get(-420743809));
                #pragma warning disable 168
                int? entryStructParent = this.EntryStructParent;
                #pragma warning restore 168

                // StructParents
                validation.Start(StringTable.Get(-420795754));
                #pragma warning disable 168
                int? entryStructParents = this.EntryStructParents;
                #pragma warning restore 168

                // OPI
                validation.Start(StringTable.Get(-420795699));
                {
                    OpiVersionElement value;
                    value = this.EntryOPI;
                    if (value != null) value.Validate(validation);
                }

                // OC
                validation.Start(StringTable.Get(-420743704));
                {
                    Element value;
                    value = this.EntryOC;
                    if (value != null) {
                        // Delegates to whichever concrete wrapper the EntryOC getter chose, group
                        // or membership.
                        if (value != null) value.Validate(validation);
                    }
                }

                // Name
                {
                    validation.Start(StringTable.Get(-420805212));
                    #pragma warning disable 168
                    string entryName = this.EntryName;
                    #pragma warning restore 168
                }

                // Measure
                validation.Start(StringTable.Get(-420795654));
                {
                    MeasureElement value;
                    value = this.EntryMeasure;
                    if (value != null) value.Validate(validation);
                }

                // PtData
                validation.Start(StringTable.Get(-420790374));
                {
                    PointDataElement value;
                    value = this.EntryPtData;
                    if (value != null) value.Validate(validation);
                }

                // MarkStyle
                validation.Start(StringTable.Get(-420795673));
                #pragma warning disable 168
                string entryMarkStyle = this.EntryMarkStyle;
                #pragma warning restore 168

                // Colorants
                validation.Start(StringTable.Get(-420791596));
                {
                    DictElement<ColorSpaceElement> value;
                    value = this.EntryColorants;
                    if (value != null) {
                        foreach (KeyValuePair<string, ColorSpaceElement> kvp in value) {
                            if (kvp.Value != null) kvp.Value.Validate(validation);
                        }
                    }
                }
            }
            catch (Exception x) {
                // Any exception from the steps above is handed to the validation with this
                // element, and no further entries are checked.
                validation.ReportException(this, x);
            }
            finally {
                // Clearing the context before Finish keeps child elements from reporting to a
                // validation that has ended.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Subtype - 'Required'

        /// <summary>
        /// Entry representing 'Subtype'
        /// </summary>
        public string EntrySubtype {
            // Stored as a name object, not a string, so get and set go through GetName and
            // SetName.
            get { return this.GetName(StringTable.Get(-420772616)); }
            set { this.SetName(StringTable.Get(-420772616), value); }
        }
        #endregion

        #region FormType - 'Optional'

        /// <summary>
        /// Entry representing 'FormType'
        /// </summary>
        public int? EntryFormType {
            // GetNum yields null when the entry is absent, which Validate treats as acceptable.
            get { return this.GetNum(StringTable.Get(-420795660)); }
            set { this.SetNum(StringTable.Get(-420795660), value); }
        }
        #endregion

        #region BBox - 'Required'

        /// <summary>
        /// Entry representing 'BBox'
        /// </summary>
        public RectangleElement EntryBBox {
            get {
                // Wraps the dictionary entry once and reuses the wrapper until ClearCache or the
                // setter replaces it; null means the entry is absent or not yet read.
                if (this.mEntryBBox == null) this.mEntryBBox = this.GetElement<RectangleElement>(StringTable.Get(-420760973), false, null);
                return this.mEntryBBox;
            }
            // The cache is replaced with whatever SetElement returns, keeping the field in step
            // with the dictionary.
            set { this.mEntryBBox = this.SetElement<RectangleElement>(StringTable.Get(-420760973), false, null, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox = null;
        #endregion

        #region Matrix - 'Optional'

        /// <summary>
        /// Entry representing 'Matrix'
        /// </summary>
        public IList<double> EntryMatrix {
            get {
                // Wraps the entry as an array of numbers and caches it; Validate relies on this
                // getter having filled the field.
                if (this.mEntryMatrix == null) this.mEntryMatrix = this.GetAtomicArrayElement<double>(StringTable.Get(-420760978), false, AtomicTypes.Numbers);
                return this.mEntryMatrix;
            }
            // The current cached array is handed to SetAtomicArrayElement along with the new
            // values, and its return value becomes the new cache.
            set { this.mEntryMatrix = this.SetAtomicArrayElement<double>(StringTable.Get(-420760978), AtomicTypes.Numbers, this.mEntryMatrix, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix = null;
        #endregion

        #region Resources - 'Optional'

        /// <summary>
        /// Entry representing 'Resources'
        /// </summary>
        public ResourceElement EntryResources {
            get {
                if (this.mEntryResources == null) this.mEntryResources = this.GetElement<ResourceElement>(StringTable.Get(-420760626), false, null);
                return this.mEntryResources;
            }
            set { this.mEntryResources = this.SetElement<ResourceElement>(StringTable.Get(-420760626), false, null, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ResourceElement mEntryResources = null;
        #endregion

        #region Group - 'Optional'

        /// <summary>
        /// Entry representing 'Group'
        /// </summary>
        public GroupAttributesElement EntryGroup {
            get {
                if (this.mEntryGroup == null) this.mEntryGroup = this.GetElement<GroupAttributesElement>(StringTable.Get(-420790510), false, null);
                return this.mEntryGroup;
            }
            set { this.mEntryGroup = this.SetElement<GroupAttributesElement>(StringTable.Get(-420790510), false, null, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected GroupAttributesElement mEntryGroup = null;
        #endregion

        #region Ref - 'Optional'

        /// <summary>
        /// Entry representing 'Ref'
        /// </summary>
        public ReferenceElement EntryRef {
            get {
                if (this.mEntryRef == null) this.mEntryRef = this.GetElement<ReferenceElement>(StringTable.Get(-420795689), false, null);
                return this.mEntryRef;
            }
            set { this.mEntryRef = this.SetElement<ReferenceElement>(StringTable.Get(-420795689), false, null, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ReferenceElement mEntryRef = null;
        #endregion

        #region PieceInfo - 'Optional'

        /// <summary>
        /// Entry representing 'PieceInfo'
        /// </summary>
        public DictElement<PagePieceDataElement> EntryPieceInfo {
            get {
                if (this.mEntryPieceInfo == null) this.mEntryPieceInfo = this.GetDictElement<PagePieceDataElement>(StringTable.Get(-420746420), false, null);
                return this.mEntryPieceInfo;
            }
            set { this.mEntryPieceInfo = this.SetDictElement<PagePieceDataElement>(StringTable.Get(-420746420), false, null, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<PagePieceDataElement> mEntryPieceInfo = null;
        #endregion

        #region LastModified - 'Optional'

        /// <summary>
        /// Entry representing 'LastModified'
        /// </summary>
        public string EntryLastModified {
            get { return this.GetString(StringTable.Get(-420795741)); }
            set { this.SetString(StringTable.Get(-420795741), value); }
        }
        #endregion

        #region StructParent - 'Optional'

        /// <summary>
        /// Entry representing 'StructParent'
        /// </summary>
        public int? EntryStructParent {
            get { return this.GetNum(StringTable.Get(-420743809)); }
            set { this.SetNum(StringTable.Get(-420743809), value); }
        }
        #endregion

        #region StructParents - 'Optional'

        /// <summary>
        /// Entry representing 'StructParents'
        /// </summary>
        public int? EntryStructParents {
            get { return this.GetNum(StringTable.Get(-420795754)); }
            set { this.SetNum(StringTable.Get(-420795754), value); }
        }
        #endregion

        #region OPI - 'Optional'

        /// <summary>
        /// Entry representing 'OPI'
        /// </summary>
        public OpiVersionElement EntryOPI {
            get {
                if (this.mEntryOPI == null) this.mEntryOPI = this.GetElement<OpiVersionElement>(StringTable.Get(-420795699), false, null);
                return this.mEntryOPI;
            }
            set { this.mEntryOPI = this.SetElement<OpiVersionElement>(StringTable.Get(-420795699), false, null, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected OpiVersionElement mEntryOPI = null;
        #endregion

        #region OC - 'Optional'

        /// <summary>
        /// Entry representing 'OC'
        /// </summary>
        public Element EntryOC {
            get {
                if (this.mEntryOC == null) {
                    // The raw entry is resolved through the host first, so an indirect reference
                    // is followed before its contents are inspected.
                    Atom aOC = this.DictAtom[StringTable.Get(-420743704)];
                    Atom aResolved = this.Host.Resolve(aOC);
                    // If the resolved dictionary holds a name under the tested key whose text
                    // matches the tested value, the entry is wrapped as an
                    // OptionalContentGroupElement; otherwise, including when it is missing or not
                    // a dictionary, it is wrapped as an OptionalContentMembershipElement.
                    if (aResolved != null && aResolved is DictAtom && ((DictAtom)aResolved)[StringTable.Get(-420760090)] is NameAtom && ((NameAtom)((DictAtom)aResolved)[StringTable.Get(-420760090)]).Text == StringTable.Get(-420743206)) this.mEntryOC = this.GetElement<OptionalContentGroupElement>(StringTable.Get(-420743704), false, null);
                    else this.mEntryOC = this.GetElement<OptionalContentMembershipElement>(StringTable.Get(-420743704), false, null);
                }
                return this.mEntryOC;
            }
            set {
                // The runtime type of the value chooses the SetElement call: the two known wrapper
                // types keep their own type, any other non-null element goes through the
                // autodetect factory, and null removes the entry and clears the cache.
                if (value is OptionalContentGroupElement) this.mEntryOC = this.SetElement<OptionalContentGroupElement>(StringTable.Get(-420743704), false, null, value as OptionalContentGroupElement);
                else if (value is OptionalContentMembershipElement) this.mEntryOC = this.SetElement<OptionalContentMembershipElement>(StringTable.Get(-420743704), false, null, value as OptionalContentMembershipElement);
                else if (value != null) this.mEntryOC = this.SetElement<Element>(StringTable.Get(-420743704), false, ElementFactories.AutodetectFactory, value);
                else this.mEntryOC = this.SetElement<Element>(StringTable.Get(-420743704), false, null, null);
            }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryOC = null;
        #endregion

        #region Name - 'Optional'

        /// <summary>
        /// Entry representing 'Name'
        /// </summary>
        public string EntryName {
            get { return this.GetName(StringTable.Get(-420805212)); }
            set { this.SetName(StringTable.Get(-420805212), value); }
        }
        #endregion

        #region Measure - 'Optional'

        /// <summary>
        /// Entry representing 'Measure'
        /// </summary>
        public MeasureElement EntryMeasure {
            get {
                // Unlike most entries, the cached field is overwritten on every read, so each read
                // builds its wrapper through the measure factory.
                return this.mEntryMeasure = this.GetElement<MeasureElement>(StringTable.Get(-420795654), false, ElementFactories.MeasureElementFactory); 
            }
            set { this.mEntryMeasure = this.SetElement<MeasureElement>(StringTable.Get(-420795654), false, ElementFactories.MeasureElementFactory, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure = null;
        #endregion

        #region PtData - 'Optional'

        /// <summary>
        /// Entry representing 'PtData'
        /// </summary>
        public PointDataElement EntryPtData {
            get {
                if (this.mEntryPtData == null) this.mEntryPtData = this.GetElement<PointDataElement>(StringTable.Get(-420790374), false, null);
                return this.mEntryPtData;
            }
            set { this.mEntryPtData = this.SetElement<PointDataElement>(StringTable.Get(-420790374), false, null, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected PointDataElement mEntryPtData = null;
        #endregion

        #region MarkStyle - 'Optional'

        /// <summary>
        /// Entry representing 'MarkStyle'
        /// </summary>
        public string EntryMarkStyle {
            get { return this.GetString(StringTable.Get(-420795673)); }
            set { this.SetString(StringTable.Get(-420795673), value); }
        }
        #endregion

        #region Colorants - 'Optional'

        /// <summary>
        /// Entry representing 'Colorants'
        /// </summary>
        public DictElement<ColorSpaceElement> EntryColorants {
            get {
                // Re-fetched on every read through the colour space factory; the field only holds
                // the most recent result.
                return this.mEntryColorants = this.GetDictElement<ColorSpaceElement>(StringTable.Get(-420791596), false, ElementFactories.ColorSpaceFactory); 
            }
            set { this.mEntryColorants = this.SetDictElement<ColorSpaceElement>(StringTable.Get(-420791596), false, ElementFactories.ColorSpaceFactory, value); }
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields"), System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DictElement<ColorSpaceElement> mEntryColorants = null;
        #endregion

        /// <summary>
        /// Called after new document data is set to clear any potentially cached data
        /// </summary>
        public override void ClearCache() {
            // After the base cache is cleared, every cached wrapper field is dropped so the next
            // getter call rebuilds it from the current dictionary; scalar entries need no clearing
            // because they are never cached.
            base.ClearCache();
            this.mEntryBBox = null;
            this.mEntryMatrix = null;
            this.mEntryResources = null;
            this.mEntryGroup = null;
            this.mEntryRef = null;
            this.mEntryPieceInfo = null;
            this.mEntryOPI = null;
            this.mEntryOC = null;
            this.mEntryMeasure = null;
            this.mEntryPtData = null;
            this.mEntryColorants = null;
        }

        private static class FactoryCache {
            #pragma warning disable 169, 649
            public static Element.Factory Factory1;
            public static Element.Factory Factory2;
            public static Element.Factory Factory3;
            #pragma warning restore 169, 649
        }
    }
}
