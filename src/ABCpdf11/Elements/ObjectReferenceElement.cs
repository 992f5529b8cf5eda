namespace WebAlvetor.ABCpdf11.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// Represents an object reference dictionary from a PDF document.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class ObjectReferenceElement : Element {
        /// <summary>
        /// Constructs an empty instance of the ObjectReferenceElement class.
        /// </summary>
        public ObjectReferenceElement() { }

        /// <summary>
        /// Constructs an instance of the ObjectReferenceElement class as a view on passed object, usually part of a document.
        /// The object will be modified if it is changed.
        /// </summary>
        /// <param name="atom">The atom from which the element should be constructed.</param>
        /// <param name="host">The host indirect object to which the element will belong. It is best to pass a host that belongs to a document.</param>
        /// <exception cref="ArgumentException">The atom is not a dictionary or the host is wrong.</exception>
        public ObjectReferenceElement(Atom atom, IndirectObject host) : this() {
            // Assign fails when the atom is not a dictionary, so a half-built view is never
            // returned.
            if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); }
        }

        /// <summary>
        /// Constructs an instance of the ObjectReferenceElement class as a view on passed object, usually part of a document.
        /// The object will be modified if it is changed.
        /// </summary>
        /// <param name="obj">The object from which the element should be constructed. The element becomes the equal to the object.</param>
        /// <exception cref="ArgumentException">The obj is not a dictionary.</exception>
        public ObjectReferenceElement(IndirectObject obj) : this() {
            if (!Assign(obj)) { throw new ArgumentException(am.bkh(-420744436)); }
        }

        /// <summary>
        /// Constructs an ObjectReferenceElement from an existing element.
        /// </summary>
        /// <param name="relation">The element to use for document context.</param>
        /// <param name="options">The options to use when creating the element.</param>
        public ObjectReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns a new view to an atom and host object, turning the ObjectReferenceElement into another wrapper for the same PDF object.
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
        /// Retrieves the names of the required entries.
        /// Optional entries are supposed to be read on demand.
        /// </summary>
        /// <param name="entries">A list to which to required entries will be added.</param>
        internal override void GetRequiredEntries(List<string> entries) {
            // Base entries come first; the two entries below are appended after them.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{
                am.bkh((-420760090/* Type */))
               ,am.bkh((-420796923/* Obj */)) });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version;
            // Entries known to the base class take precedence, so only entries the base does not
            // recognise reach the checks below.
            if ((version = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return version;
            if (entry == am.bkh((-420760090/* Type */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420798387/* Pg */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420796923/* Obj */))) return PDFVersion.PDF10;
            return PDFVersion.Unknown;
        }

        ///<summary>Validates that the element complies to the PDF specification.</summary>
        ///<param name="validation">The validation context to report issues to.</param>
        public override void Validate(Validation validation) {
            try {
                // Start returning false means this element is already being validated or was
                // validated before, which stops reference cycles from recursing forever.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // Set only after base validation, so entry checks below can report against this
                // element; the finally block always clears it.
                ValidationContext = validation;
                {
                    validation.Start(am.bkh((-420760090/* Type */)));
                    string entry = EntryType;
                    if (entry == null) validation.ReportMissingRequiredEntry();
                    // A missing Type is reported once as missing, not also as an incorrect value.
                    if (entry != am.bkh((-420790398/* Objref */)) && entry != null) validation.ReportIncorrectEntryValue(entry);
                }
                {
                    validation.Start(am.bkh((-420798387/* Pg */)));
                    PageObjectElement entry = EntryPg;
                    if (entry != null) {
                        // Pg must be an indirect reference; a direct page dictionary is reported
                        // but still validated.
                        if (entry.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        entry.Validate(validation);
                    }
                }
                {
                    validation.Start(am.bkh((-420796923/* Obj */)));
                    Element entry = EntryObj;
                    if (entry == null) validation.ReportMissingRequiredEntry();
                    // The referenced object is only marked as seen, not validated, so an arbitrary
                    // target cannot drag whole subtrees into this check.
                    if (entry != null && ValidationContext != null) ValidationContext.Seen(entry.Ref);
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

        public string EntryType {
            get => GetName(am.bkh((-420760090/* Type */)));
            set => SetName(am.bkh((-420760090/* Type */)), value);
        }
        public PageObjectElement EntryPg {
            get {
                // The wrapper is cached; ClearCache must run after the underlying dictionary
                // changes, or a stale wrapper is returned.
                if (mEntryPg == null) { mEntryPg = GetElement<PageObjectElement>(am.bkh((-420798387/* Pg */)), true, null); }
                return mEntryPg;
            }
            set { mEntryPg = SetElement<PageObjectElement>(am.bkh((-420798387/* Pg */)), true, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageObjectElement mEntryPg;
        public Element EntryObj {
            get {
                // Obj may point at any object type, so it is read as a plain Element.
                if (mEntryObj == null) { mEntryObj = GetElement<Element>(am.bkh((-420796923/* Obj */)), false, null); }
                return mEntryObj;
            }
            set { mEntryObj = SetElement<Element>(am.bkh((-420796923/* Obj */)), false, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryObj;

        /// <summary>
        /// Every cached wrapper field must be reset here; a field added later without a reset would
        /// survive cache clears.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryPg = null;
            mEntryObj = null;
        }

    }
}
