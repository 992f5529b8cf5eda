namespace WebAlvetor.ABCpdf11.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// Represents a optional content configuration dictionary collection from a PDF document.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class OptionalContentConfigElement : Element {
        /// <summary>
        /// Constructs an empty instance of the OptionalContentConfigElement class.
        /// </summary>
        public OptionalContentConfigElement() { }

        /// <summary>
        /// Constructs an instance of the OptionalContentConfigElement class as a view on passed object, usually part of a document.
        /// The object will be modified if it is changed.
        /// </summary>
        /// <param name="atom">The atom from which the element should be constructed.</param>
        /// <param name="host">The host indirect object to which the element will belong. It is best to pass a host that belongs to a document.</param>
        /// <exception cref="ArgumentException">The atom is not a dictionary or the host is wrong.</exception>
        public OptionalContentConfigElement(Atom atom, IndirectObject host) : this() {
            // Assign fails when the atom is not a dictionary, so a half-built view is never
            // returned.
            if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); }
        }

        /// <summary>
        /// Constructs an instance of the OptionalContentConfigElement class as a view on passed object, usually part of a document.
        /// The object will be modified if it is changed.
        /// </summary>
        /// <param name="obj">The object from which the element should be constructed. The element becomes the equal to the object.</param>
        /// <exception cref="ArgumentException">The obj is not a dictionary.</exception>
        public OptionalContentConfigElement(IndirectObject obj) : this() {
            if (!Assign(obj)) { throw new ArgumentException(am.bkh(-420744436)); }
        }

        /// <summary>
        /// Constructs an OptionalContentConfigElement from an existing element.
        /// </summary>
        /// <param name="relation">The element to use for document context.</param>
        /// <param name="options">The options to use when creating the element.</param>
        public OptionalContentConfigElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns a new view to an atom and host object, turning the OptionalContentConfigElement into another wrapper for the same PDF object.
        /// No data is duplicated and changes to the element will affect the original, and vice versa.
        /// </summary>
        /// <param name="atom">The atom from which the element should be constructed.</param>
        /// <param name="host">The host indirect object to which the element will belong. It is best to pass a host that belongs to a document.</param>
        /// <returns>Whether the assignment was successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom is DictAtom;

        /// <summary>
        /// The copy keeps the same direct or indirect form as this element.
        /// </summary>
        public override object Clone() => Element.Clone(this, Indirect);

        /// <summary>
        /// This dictionary has no required entries, so GetRequiredEntries is not overridden and
        /// only the base list applies.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version;
            // Entries known to the base class take precedence over the key checks below.
            if ((version = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return version;
            if (entry == am.bkh((-420805212/* Name */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420791264/* Creator */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420796839/* BaseState */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420794926/* ON */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420794933/* OFF */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420795116/* Intent */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420743930/* AS */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420796486/* Order */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420796490/* ListMode */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420796511/* RBGroups */))) return PDFVersion.PDF10;
            // Locked is the only entry here that needs a later version than PDF 1.0.
            if (entry == am.bkh((-420796855/* Locked */))) return PDFVersion.PDF16;
            return PDFVersion.Unknown;
        }

        ///<summary>Validates that the element complies to the PDF specification.</summary>
        ///<param name="validation">The validation context to report issues to.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public override void Validate(Validation validation) {
            try {
                // Start returning false means this element was already visited, which stops repeat
                // or cyclic validation.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                {
                    validation.Start(am.bkh((-420805212/* Name */)));
                    // Name and Creator are read so that a value of the wrong type fails inside the
                    // try block and is reported; their content is not checked.
                    string entry = EntryName;
                }
                {
                    validation.Start(am.bkh((-420791264/* Creator */)));
                    string entry = EntryCreator;
                }
                {
                    validation.Start(am.bkh((-420796839/* BaseState */)));
                    string entry = EntryBaseState;
                    // BaseState is optional; any value other than ON, OFF or Unchanged is
                    // reported.
                    if (entry != am.bkh((-420794926/* ON */)) && entry != am.bkh((-420794933/* OFF */)) && entry != am.bkh((-420796528/* Unchanged */)) && entry != null) validation.ReportIncorrectEntryValue(entry);
                }
                {
                    validation.Start(am.bkh((-420794926/* ON */)));
                    ArrayElement<OptionalContentGroupElement> entry = EntryON;
                    if (entry != null) {
                        // The count is taken once, so the loop relies on the array not changing
                        // while it is validated.
                        int __countentry = entry.Count;
                        try {
                            // The array wrapper shares this element's context only during the
                            // loop; the finally block always clears it, even if an item throws.
                            mEntryON.ValidationContext = ValidationContext;
                            for (int __indexentry = 0; __indexentry < __countentry; __indexentry++) {
                                OptionalContentGroupElement __arrentry = entry[__indexentry];
                                // Null items are skipped rather than reported.
                                if (__arrentry != null) __arrentry.Validate(validation);
                            }
                        } finally {
                            mEntryON.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start(am.bkh((-420794933/* OFF */)));
                    ArrayElement<OptionalContentGroupElement> entry = EntryOFF;
                    if (entry != null) {
                        int __countentry = entry.Count;
                        try {
                            mEntryOFF.ValidationContext = ValidationContext;
                            for (int __indexentry = 0; __indexentry < __countentry; __indexentry++) {
                                OptionalContentGroupElement __arrentry = entry[__indexentry];
                                if (__arrentry != null) __arrentry.Validate(validation);
                            }
                        } finally {
                            mEntryOFF.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start(am.bkh((-420795116/* Intent */)));
                    IList<string> entry = EntryIntent;
                    if (entry != null) {
                        int __countentry = entry.Count;
                        try {
                            mEntryIntent.ValidationContext = ValidationContext;
                            for (int __indexentry = 0; __indexentry < __countentry; __indexentry++) {
                                string __arrentry = entry[__indexentry];
                                // Each Intent name must be View, Design or All; nulls are skipped
                                // and every bad name is reported on its own.
                                if (__arrentry != am.bkh((-420745245/* View */)) && __arrentry != am.bkh((-420796544/* Design */)) && __arrentry != am.bkh((-420792471/* All */)) && __arrentry != null) validation.ReportIncorrectEntryValue(__arrentry);
                            }
                        } finally {
                            mEntryIntent.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start(am.bkh((-420743930/* AS */)));
                    ArrayElement<UsageApplicationElement> entry = EntryAS;
                    if (entry != null) {
                        int __countentry = entry.Count;
                        try {
                            mEntryAS.ValidationContext = ValidationContext;
                            for (int __indexentry = 0; __indexentry < __countentry; __indexentry++) {
                                UsageApplicationElement __arrentry = entry[__indexentry];
                                if (__arrentry != null) __arrentry.Validate(validation);
                            }
                        } finally {
                            mEntryAS.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start(am.bkh((-420796486/* Order */)));
                    ArrayElement<Element> entry = EntryOrder;
                    if (entry != null) {
                        int __countentry = entry.Count;
                        try {
                            mEntryOrder.ValidationContext = ValidationContext;
                            for (int __indexentry = 0; __indexentry < __countentry; __indexentry++) {
                                // Order items may be groups or nested arrays, so each is built by
                                // the autodetect factory and validated as whatever type it turns
                                // out to be.
                                Element __arrentry = entry[__indexentry];
                                if (__arrentry != null) __arrentry.Validate(validation);
                            }
                        } finally {
                            mEntryOrder.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start(am.bkh((-420796490/* ListMode */)));
                    string entry = EntryListMode;
                    // ListMode is optional; any value other than AllPages or VisiblePages is
                    // reported.
                    if (entry != am.bkh((-420796419/* AllPages */)) && entry != am.bkh((-420796436/* VisiblePages */)) && entry != null) validation.ReportIncorrectEntryValue(entry);
                }
                {
                    validation.Start(am.bkh((-420796511/* RBGroups */)));
                    ArrayElement<Element> entry = EntryRBGroups;
                    if (entry != null) {
                        int __countentry = entry.Count;
                        try {
                            mEntryRBGroups.ValidationContext = ValidationContext;
                            for (int __indexentry = 0; __indexentry < __countentry; __indexentry++) {
                                Element __arrentry = entry[__indexentry];
                                if (__arrentry != null) __arrentry.Validate(validation);
                            }
                        } finally {
                            mEntryRBGroups.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start(am.bkh((-420796855/* Locked */)));
                    ArrayElement<OptionalContentGroupElement> entry = EntryLocked;
                    if (entry != null) {
                        int __countentry = entry.Count;
                        try {
                            mEntryLocked.ValidationContext = ValidationContext;
                            for (int __indexentry = 0; __indexentry < __countentry; __indexentry++) {
                                OptionalContentGroupElement __arrentry = entry[__indexentry];
                                if (__arrentry != null) __arrentry.Validate(validation);
                            }
                        } finally {
                            mEntryLocked.ValidationContext = null;
                        }
                    }
                }
            } catch (Exception ex) {
                // Any exception thrown while reading entries becomes a validation report instead
                // of escaping to the caller.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public string EntryName {
            get => GetString(am.bkh((-420805212/* Name */)));
            set => SetString(am.bkh((-420805212/* Name */)), value);
        }
        public string EntryCreator {
            get => GetString(am.bkh((-420791264/* Creator */)));
            set => SetString(am.bkh((-420791264/* Creator */)), value);
        }
        public string EntryBaseState {
            get => GetName(am.bkh((-420796839/* BaseState */)));
            set => SetName(am.bkh((-420796839/* BaseState */)), value);
        }
        public ArrayElement<OptionalContentGroupElement> EntryON {
            get {
                // Arrays are cached after the first read; ClearCache must run after the dictionary
                // changes so the next read rebuilds them.
                if (mEntryON == null) { mEntryON = GetArrayElement<OptionalContentGroupElement>(am.bkh((-420794926/* ON */)), false, false, false, null); }
                return mEntryON;
            }
            set { mEntryON = SetArrayElement<OptionalContentGroupElement>(am.bkh((-420794926/* ON */)), false, false, false, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryON;
        public ArrayElement<OptionalContentGroupElement> EntryOFF {
            get {
                if (mEntryOFF == null) { mEntryOFF = GetArrayElement<OptionalContentGroupElement>(am.bkh((-420794933/* OFF */)), false, false, false, null); }
                return mEntryOFF;
            }
            set { mEntryOFF = SetArrayElement<OptionalContentGroupElement>(am.bkh((-420794933/* OFF */)), false, false, false, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryOFF;
        public IList<string> EntryIntent {
            get {
                // Intent is kept as a list of names; the setter passes the cached list so the
                // existing wrapper can be reused.
                if (mEntryIntent == null) { mEntryIntent = GetAtomicArrayElement<string>(am.bkh((-420795116/* Intent */)), true, AtomicTypes.Names); }
                return mEntryIntent;
            }
            set { mEntryIntent = SetAtomicArrayElement<string>(am.bkh((-420795116/* Intent */)), AtomicTypes.Names, mEntryIntent, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryIntent;
        public ArrayElement<UsageApplicationElement> EntryAS {
            get {
                if (mEntryAS == null) { mEntryAS = GetArrayElement<UsageApplicationElement>(am.bkh((-420743930/* AS */)), false, false, false, null); }
                return mEntryAS;
            }
            set { mEntryAS = SetArrayElement<UsageApplicationElement>(am.bkh((-420743930/* AS */)), false, false, false, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<UsageApplicationElement> mEntryAS;
        public ArrayElement<Element> EntryOrder {
            get {
                // The autodetect factory lets one array hold mixed element types.
                if (mEntryOrder == null) { mEntryOrder = GetArrayElement<Element>(am.bkh((-420796486/* Order */)), false, false, false, ElementFactories.AutodetectFactory); }
                return mEntryOrder;
            }
            set { mEntryOrder = SetArrayElement<Element>(am.bkh((-420796486/* Order */)), false, false, false, ElementFactories.AutodetectFactory, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryOrder;
        public string EntryListMode {
            get => GetName(am.bkh((-420796490/* ListMode */)));
            set => SetName(am.bkh((-420796490/* ListMode */)), value);
        }
        public ArrayElement<Element> EntryRBGroups {
            get {
                if (mEntryRBGroups == null) { mEntryRBGroups = GetArrayElement<Element>(am.bkh((-420796511/* RBGroups */)), false, false, false, ElementFactories.AutodetectFactory); }
                return mEntryRBGroups;
            }
            set { mEntryRBGroups = SetArrayElement<Element>(am.bkh((-420796511/* RBGroups */)), false, false, false, ElementFactories.AutodetectFactory, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryRBGroups;
        public ArrayElement<OptionalContentGroupElement> EntryLocked {
            get {
                if (mEntryLocked == null) { mEntryLocked = GetArrayElement<OptionalContentGroupElement>(am.bkh((-420796855/* Locked */)), false, false, false, null); }
                return mEntryLocked;
            }
            set { mEntryLocked = SetArrayElement<OptionalContentGroupElement>(am.bkh((-420796855/* Locked */)), false, false, false, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryLocked;

        /// <summary>
        /// Every cached array field must be reset here; the string entries are read straight from
        /// the dictionary and need no reset.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryON = null;
            mEntryOFF = null;
            mEntryIntent = null;
            mEntryAS = null;
            mEntryOrder = null;
            mEntryRBGroups = null;
            mEntryLocked = null;
        }

    }
}
