/*
 * Exposes the entries of an OPI dictionary as typed properties and checks them against fixed
 * rules. Compound entries such as file specifications, rectangles and arrays are read lazily from
 * the host dictionary through the base GetElement, GetAtomicArrayElement and GetArrayElement
 * helpers and cached in protected fields. Their setters write through the matching Set helpers and
 * keep the wrapper they return. Scalar entries (strings, names, reals, booleans) go straight to
 * the base getters and setters with no cache. Validate walks each entry in turn and reports
 * problems to a Validation object, while ClearCache drops the cached wrappers so the next read
 * reloads them from the dictionary.
 */
namespace WebAlvetor.ABCpdf13.Elements
{
    using WebAlvetor.ABCpdf13;
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf13.Objects;
    using WebAlvetor.ABCpdf13.Atoms;

    #region - OpiElement
    /// <summary>
    /// Adds the OPI entry accessors, the required-entry list, per-entry PDF versions and validation
    /// on top of OpiElement.
    /// </summary>
    public class Version13OpiElement : OpiElement
    {
        /// <summary>
        /// Cached wrapper for EntryF. Null means it has not been read yet or was dropped by
        /// ClearCache, and the getter then fetches it again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        /// <summary>
        /// Cached wrapper behind EntrySize. Validate sets its ValidationContext only after reading
        /// EntrySize, and that read is what fills this field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntrySize;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryCropRect;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCropFixed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryPosition;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryResolution;
        /// <summary>
        /// Cached wrapper for EntryColor, a mixed-type array. Validate lends it the validation
        /// context while it checks each element.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryImageType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryGrayMap;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryTags;

        /// <summary>
        /// Leaves the element unattached. Every other constructor chains through here before it
        /// assigns or creates its data.
        /// </summary>
        public Version13OpiElement() {
        }

        /// <summary>
        /// Construction succeeds only if Assign accepts the atom and host; otherwise it throws
        /// ArgumentException rather than leaving a half-initialised element.
        /// </summary>
        public Version13OpiElement(Atom atom, IndirectObject host) : this() {
            if (!Assign(atom, host)) throw new System.ArgumentException("Incorrect initialization: Version13OpiElement(Atom atom, IndirectObject host)");
        }

        /// <summary>
        /// Same pattern as the atom constructor: a false result from Assign becomes an
        /// ArgumentException.
        /// </summary>
        public Version13OpiElement(IndirectObject obj) : this() {
            if (!Assign(obj)) throw new System.ArgumentException("Incorrect initialization: Version13OpiElement(IndirectObject obj)");
        }

        /// <summary>
        /// Only Indirect and Direct change the Indirect flag, so Default keeps whatever the
        /// parameterless constructor left. Create then builds the new dictionary in the same host
        /// as relation, and a null relation fails at relation.Host.
        /// </summary>
        public Version13OpiElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #region - Clone
        /// <summary>
        /// Passes the current Indirect flag, so the copy stays direct or indirect like the source.
        /// </summary>
        public override object Clone() {
            return Element.Clone<Version13OpiElement>(this, Indirect);
        }
        #endregion

        #region - GetRequiredEntries
        /// <summary>
        /// Lets the base add its names first and then appends the five entries this type needs.
        /// Validate reports these same five with ReportMissingRequiredEntry when they are absent.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {Global.NAME_OpiEntryVersion, Global.NAME_OpiEntryF, Global.NAME_OpiEntrySize, Global.NAME_OpiEntryCropRect, Global.NAME_OpiEntryPosition});
        }
        #endregion

        #region - GetEntryVersion
        /// <summary>
        /// The base answer wins unless it is Unknown. Every entry listed here then maps to PDF10,
        /// and any other name falls through to Unknown. For example, if the base does not know the
        /// Tint name, this returns PDF10.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            switch (entry) {
                // Matched by the literal string "Type", unlike the other cases, which use Global
                // constants.
                case "Type" : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryVersion : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryF : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryID : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryComments : return PDFVersion.PDF10;
                case Global.NAME_OpiEntrySize : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryCropRect : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryCropFixed : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryPosition : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryResolution : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryColorType : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryColor : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryTint : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryOverprint : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryImageType : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryGrayMap : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryTransparency : return PDFVersion.PDF10;
                case Global.NAME_OpiEntryTags : return PDFVersion.PDF10;
            }
            return PDFVersion.Unknown;
        }
        #endregion

        #region - Validate
        /// <summary>
        /// If Start refuses the element, the early return still runs the finally block, so
        /// ValidationContext is cleared and Finish is called. Any exception thrown while checking
        /// entries is caught and reported, not rethrown.
        /// </summary>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Stored so each cached array wrapper below can borrow it while its elements are
                // read. The outer finally resets it.
                ValidationContext = validation;
                {
                    // A missing Type entry passes. Only a present value that differs from
                    // NAME_OpiType is reported.
                    validation.Start(Global.NAME_Type);
                    string reqValue = Global.NAME_OpiType;
                    if (reqValue != EntryType && EntryType != null) validation.ReportIncorrectEntryValue(EntryType);
                }
                {
                    validation.Start(Global.NAME_OpiEntryVersion);
                    // Version is checked only for presence; its value is not inspected here.
                    if (EntryVersion == null) validation.ReportMissingRequiredEntry();
                }
                {
                    validation.Start(Global.NAME_OpiEntryF);
                    // F is required. When present, it is validated recursively with the same
                    // Validation object.
                    FileSpecificationElement ent = EntryF;
                    if (ent == null) validation.ReportMissingRequiredEntry();
                    if (ent != null) ent.Validate(validation);
                }
                {
                    validation.Start(Global.NAME_OpiEntryID);
                    string ent = EntryID;
                }
                {
                    validation.Start(Global.NAME_OpiEntryComments);
                    string ent = EntryComments;
                }
                {
                    // Size is required and must have exactly two entries; a three-number array
                    // reports expected 2, found 3. Each value is still read in the loop, so a bad
                    // element can surface through the caught exception path.
                    validation.Start(Global.NAME_OpiEntrySize);
                    IList<int> ent = EntrySize;
                    if (ent == null) validation.ReportMissingRequiredEntry();
                    if (ent != null) {
                        int cnt = ent.Count;
                        if (cnt != 2) validation.ReportIncorrectNumberOfEntries(2, cnt);
                        try {
                            // mEntrySize is non-null here because the EntrySize read above filled
                            // it. The inner finally clears its context even if reading an element
                            // throws.
                            mEntrySize.ValidationContext = ValidationContext;
                            for (int idx = 0; idx < cnt; ++idx) {
                                int val = ent[idx];
                            }
                        } finally {
                            mEntrySize.ValidationContext = null;
                        }
                    }
                }
                {
                    // CropRect is required. When present, the rectangle wrapper validates itself.
                    validation.Start(Global.NAME_OpiEntryCropRect);
                    RectangleElement ent = EntryCropRect;
                    if (ent == null) validation.ReportMissingRequiredEntry();
                    if (ent != null) ent.Validate(validation);
                }
                {
                    // CropFixed is optional, but when present it must hold exactly four numbers.
                    validation.Start(Global.NAME_OpiEntryCropFixed);
                    IList<double> ent = EntryCropFixed;
                    if (ent != null) {
                        int cnt = ent.Count;
                        if (cnt != 4) validation.ReportIncorrectNumberOfEntries(4, cnt);
                        try {
                            mEntryCropFixed.ValidationContext = ValidationContext;
                            for (int idx = 0; idx < cnt; ++idx) {
                                double val = ent[idx];
                            }
                        } finally {
                            mEntryCropFixed.ValidationContext = null;
                        }
                    }
                }
                {
                    // Position is required and must hold exactly eight numbers; four numbers
                    // reports expected 8, found 4.
                    validation.Start(Global.NAME_OpiEntryPosition);
                    IList<double> ent = EntryPosition;
                    if (ent == null) validation.ReportMissingRequiredEntry();
                    if (ent != null) {
                        int cnt = ent.Count;
                        if (cnt != 8) validation.ReportIncorrectNumberOfEntries(8, cnt);
                        try {
                            mEntryPosition.ValidationContext = ValidationContext;
                            for (int idx = 0; idx < cnt; ++idx) {
                                double val = ent[idx];
                            }
                        } finally {
                            mEntryPosition.ValidationContext = null;
                        }
                    }
                }
                {
                    // Resolution is optional; when present it must hold two numbers.
                    validation.Start(Global.NAME_OpiEntryResolution);
                    IList<double> ent = EntryResolution;
                    if (ent != null) {
                        int cnt = ent.Count;
                        if (cnt != 2) validation.ReportIncorrectNumberOfEntries(2, cnt);
                        try {
                            mEntryResolution.ValidationContext = ValidationContext;
                            for (int idx = 0; idx < cnt; ++idx) {
                                double val = ent[idx];
                            }
                        } finally {
                            mEntryResolution.ValidationContext = null;
                        }
                    }
                }
                {
                    // ColorType may be absent. Otherwise it must equal one of the three named
                    // values, and anything else is reported with the value found.
                    validation.Start(Global.NAME_OpiEntryColorType);
                    string reqValue0 = Global.NAME_OpiEntryColorTypeProcessColor;
                    string reqValue1 = Global.NAME_OpiEntryColorTypeSpotColor;
                    string reqValue2 = Global.NAME_OpiEntryColorTypeGrayLevels;
                    string ent = EntryColorType;
                    if (ent != reqValue0 && ent != reqValue1 && ent != reqValue2 && ent != null) validation.ReportIncorrectEntryValue(EntryColorType);
                }
                {
                    validation.Start(Global.NAME_OpiEntryColor);
                    // Color has no length rule. Each non-null element is validated recursively
                    // while the array wrapper holds the context.
                    ArrayElement<Element> ent = EntryColor;
                    if (ent != null) {
                        int cnt = ent.Count;
                        try {
                            mEntryColor.ValidationContext = ValidationContext;
                            for (int idx = 0; idx < cnt; ++idx) {
                                Element val = ent[idx];
                                if (val != null) val.Validate(validation);
                            }
                        } finally {
                            mEntryColor.ValidationContext = null;
                        }
                    }
                }
                {
                    // A present Tint must lie in the closed range 0 to 1. Both 0 and 1 pass, while
                    // -0.1 or 1.5 is reported using its string form.
                    validation.Start(Global.NAME_OpiEntryTint);
                    double? ent = EntryTint;
                    if (ent < 0.0 && ent != null) validation.ReportIncorrectEntryValue(ent.ToString());
                    if (ent > 1 && ent != null) validation.ReportIncorrectEntryValue(ent.ToString());
                }
                {
                    validation.Start(Global.NAME_OpiEntryOverprint);
                    bool? ent = EntryOverprint;
                }
                {
                    // ImageType is optional; when present it must have exactly two entries.
                    validation.Start(Global.NAME_OpiEntryImageType);
                    IList<int> ent = EntryImageType;
                    if (ent != null) {
                        int cnt = ent.Count;
                        if (cnt != 2) validation.ReportIncorrectNumberOfEntries(2, cnt);
                        try {
                            mEntryImageType.ValidationContext = ValidationContext;
                            for (int idx = 0; idx < cnt; ++idx) {
                                int val = ent[idx];
                            }
                        } finally {
                            mEntryImageType.ValidationContext = null;
                        }
                    }
                }
                {
                    // GrayMap has no length rule; its values are only read while the wrapper holds
                    // the context.
                    validation.Start(Global.NAME_OpiEntryGrayMap);
                    IList<int> ent = EntryGrayMap;
                    if (ent != null) {
                        int cnt = ent.Count;
                        try {
                            mEntryGrayMap.ValidationContext = ValidationContext;
                            for (int idx = 0; idx < cnt; ++idx) {
                                int val = ent[idx];
                            }
                        } finally {
                            mEntryGrayMap.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start(Global.NAME_OpiEntryTransparency);
                    bool? ent = EntryTransparency;
                }
                {
                    // Tags follows the same pattern as Color: no length rule, and each non-null
                    // element is validated recursively.
                    validation.Start(Global.NAME_OpiEntryTags);
                    ArrayElement<Element> ent = EntryTags;
                    if (ent != null) {
                        int cnt = ent.Count;
                        try {
                            mEntryTags.ValidationContext = ValidationContext;
                            for (int idx = 0; idx < cnt; ++idx) {
                                Element val = ent[idx];
                                if (val != null) val.Validate(validation);
                            }
                        } finally {
                            mEntryTags.ValidationContext = null;
                        }
                    }
                }
            } catch (System.Exception ex) {
                // Attributes the failure to this element, so one bad entry ends the remaining
                // checks without propagating the exception.
                validation.ReportException(this, ex);
            } finally {
                // The context is cleared before Finish, so nothing reads a stale context after
                // this element's validation closes.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion

        #region - EntryF
        /// <summary>
        /// The getter reads the file specification once and caches it. The setter writes through
        /// SetElement and caches the wrapper it returns, so later reads see the new value without a
        /// lookup.
        /// </summary>
        public FileSpecificationElement EntryF {
            get {
                if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(Global.NAME_OpiEntryF, false, ElementFactories.FileSpecificationFactory);
                return mEntryF;
            }
            set {
                mEntryF = SetElement<FileSpecificationElement>(Global.NAME_OpiEntryF, false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        #endregion

        #region - EntryID
        /// <summary>
        /// Not cached; each read and write goes straight to the dictionary as a string.
        /// </summary>
        public string EntryID {
            get { return GetString(Global.NAME_OpiEntryID); }
            set { SetString(Global.NAME_OpiEntryID, value); }
        }
        #endregion

        #region - EntryComments
        public string EntryComments {
            get { return GetString(Global.NAME_OpiEntryComments); }
            set { SetString(Global.NAME_OpiEntryComments, value); }
        }
        #endregion

        #region - EntrySize
        /// <summary>
        /// Read as an integer array of number atoms. The setter passes the current cached wrapper
        /// so SetAtomicArrayElement can work from it, and keeps whatever wrapper comes back.
        /// </summary>
        public IList<int> EntrySize {
            get {
                if (mEntrySize == null) mEntrySize = GetAtomicArrayElement<int>(Global.NAME_OpiEntrySize, false, AtomicTypes.Numbers);
                return mEntrySize;
            }
            set {
                mEntrySize = SetAtomicArrayElement<int>(Global.NAME_OpiEntrySize, AtomicTypes.Numbers, mEntrySize, value);
            }
        }
        #endregion

        #region - EntryCropRect
        /// <summary>
        /// Uses no factory, unlike EntryF. Caching follows the same read-once pattern.
        /// </summary>
        public RectangleElement EntryCropRect {
            get {
                if (mEntryCropRect == null) mEntryCropRect = GetElement<RectangleElement>(Global.NAME_OpiEntryCropRect, false, null);
                return mEntryCropRect;
            }
            set {
                mEntryCropRect = SetElement<RectangleElement>(Global.NAME_OpiEntryCropRect, false, null, value);
            }
        }
        #endregion

        #region - EntryCropFixed
        /// <summary>
        /// Double array cached like EntrySize. Validate expects four values when it is present.
        /// </summary>
        public IList<double> EntryCropFixed {
            get {
                if (mEntryCropFixed == null) mEntryCropFixed = GetAtomicArrayElement<double>(Global.NAME_OpiEntryCropFixed, false, AtomicTypes.Numbers);
                return mEntryCropFixed;
            }
            set {
                mEntryCropFixed = SetAtomicArrayElement<double>(Global.NAME_OpiEntryCropFixed, AtomicTypes.Numbers, mEntryCropFixed, value);
            }
        }
        #endregion

        #region - EntryPosition
        /// <summary>
        /// Double array that Validate requires, with exactly eight values.
        /// </summary>
        public IList<double> EntryPosition {
            get {
                if (mEntryPosition == null) mEntryPosition = GetAtomicArrayElement<double>(Global.NAME_OpiEntryPosition, false, AtomicTypes.Numbers);
                return mEntryPosition;
            }
            set {
                mEntryPosition = SetAtomicArrayElement<double>(Global.NAME_OpiEntryPosition, AtomicTypes.Numbers, mEntryPosition, value);
            }
        }
        #endregion

        #region - EntryResolution
        /// <summary>
        /// Optional double array that Validate expects to hold two values.
        /// </summary>
        public IList<double> EntryResolution {
            get {
                if (mEntryResolution == null) mEntryResolution = GetAtomicArrayElement<double>(Global.NAME_OpiEntryResolution, false, AtomicTypes.Numbers);
                return mEntryResolution;
            }
            set {
                mEntryResolution = SetAtomicArrayElement<double>(Global.NAME_OpiEntryResolution, AtomicTypes.Numbers, mEntryResolution, value);
            }
        }
        #endregion

        #region - EntryColorType
        /// <summary>
        /// Stored as a PDF name through GetName and SetName, not as a string like EntryID. Validate
        /// compares it against three named constants.
        /// </summary>
        public string EntryColorType {
            get { return GetName(Global.NAME_OpiEntryColorType); }
            set { SetName(Global.NAME_OpiEntryColorType, value); }
        }
        #endregion

        #region - EntryColor
        /// <summary>
        /// Uses the autodetect factory, so its elements may be wrapped as different Element types.
        /// The getter and setter pass the same flags, so both sides use one setup.
        /// </summary>
        public ArrayElement<Element> EntryColor {
            get {
                if (mEntryColor == null) mEntryColor = GetArrayElement<Element>(Global.NAME_OpiEntryColor, false, false, false, ElementFactories.AutodetectFactory);
                return mEntryColor;
            }
            set {
                mEntryColor = SetArrayElement<Element>(Global.NAME_OpiEntryColor, false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        #endregion

        #region - EntryTint
        /// <summary>
        /// Nullable real read fresh on each access. Validate reports values outside 0 to 1.
        /// </summary>
        public double? EntryTint {
            get { return GetReal(Global.NAME_OpiEntryTint); }
            set { SetReal(Global.NAME_OpiEntryTint, value); }
        }
        #endregion

        #region - EntryOverprint
        /// <summary>
        /// Nullable boolean read and written directly, with no cache. Validate reads it but applies
        /// no rule.
        /// </summary>
        public bool? EntryOverprint {
            get { return GetBool(Global.NAME_OpiEntryOverprint); }
            set { SetBool(Global.NAME_OpiEntryOverprint, value); }
        }
        #endregion

        #region - EntryImageType
        /// <summary>
        /// Integer array cached like EntrySize. Validate expects two entries when it is present.
        /// </summary>
        public IList<int> EntryImageType {
            get {
                if (mEntryImageType == null) mEntryImageType = GetAtomicArrayElement<int>(Global.NAME_OpiEntryImageType, false, AtomicTypes.Numbers);
                return mEntryImageType;
            }
            set {
                mEntryImageType = SetAtomicArrayElement<int>(Global.NAME_OpiEntryImageType, AtomicTypes.Numbers, mEntryImageType, value);
            }
        }
        #endregion

        #region - EntryGrayMap
        /// <summary>
        /// Integer array with no length rule in Validate.
        /// </summary>
        public IList<int> EntryGrayMap {
            get {
                if (mEntryGrayMap == null) mEntryGrayMap = GetAtomicArrayElement<int>(Global.NAME_OpiEntryGrayMap, false, AtomicTypes.Numbers);
                return mEntryGrayMap;
            }
            set {
                mEntryGrayMap = SetAtomicArrayElement<int>(Global.NAME_OpiEntryGrayMap, AtomicTypes.Numbers, mEntryGrayMap, value);
            }
        }
        #endregion

        #region - EntryTransparency
        /// <summary>
        /// Nullable boolean handled like EntryOverprint, with no cache and no validation rule.
        /// </summary>
        public bool? EntryTransparency {
            get { return GetBool(Global.NAME_OpiEntryTransparency); }
            set { SetBool(Global.NAME_OpiEntryTransparency, value); }
        }
        #endregion

        #region - EntryTags
        /// <summary>
        /// Mixed-type array built with the autodetect factory and cached like EntryColor.
        /// </summary>
        public ArrayElement<Element> EntryTags {
            get {
                if (mEntryTags == null) mEntryTags = GetArrayElement<Element>(Global.NAME_OpiEntryTags, false, false, false, ElementFactories.AutodetectFactory);
                return mEntryTags;
            }
            set {
                mEntryTags = SetArrayElement<Element>(Global.NAME_OpiEntryTags, false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        #endregion

        #region - ClearCache
        /// <summary>
        /// Calls the base first, then drops every cached wrapper so the next property read reloads
        /// from the dictionary. The scalar properties hold no cache and need no reset.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryF = null;
            mEntrySize = null;
            mEntryCropRect = null;
            mEntryCropFixed = null;
            mEntryPosition = null;
            mEntryResolution = null;
            mEntryColor = null;
            mEntryImageType = null;
            mEntryGrayMap = null;
            mEntryTags = null;
        }
        #endregion

    }
    #endregion

}
