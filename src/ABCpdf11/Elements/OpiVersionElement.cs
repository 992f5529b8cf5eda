namespace WebAlvetor.ABCpdf11.Elements {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// Represents a opi version collection from a PDF document.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class OpiVersionElement : Element {
        /// <summary>
        /// Constructs an empty instance of the OpiVersionElement class.
        /// </summary>
        public OpiVersionElement() { }

        /// <summary>
        /// Constructs an instance of the OpiVersionElement class as a view on passed object, usually part of a document.
        /// The object will be modified if it is changed.
        /// </summary>
        /// <param name="atom">The atom from which the element should be constructed.</param>
        /// <param name="host">The host indirect object to which the element will belong. It is best to pass a host that belongs to a document.</param>
        /// <exception cref="ArgumentException">The atom is not a dictionary or the host is wrong.</exception>
        public OpiVersionElement(Atom atom, IndirectObject host) : this() {
            // Assign fails when the atom is not a dictionary, so a half-built view is never
            // returned.
            if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); }
        }

        /// <summary>
        /// Constructs an instance of the OpiVersionElement class as a view on passed object, usually part of a document.
        /// The object will be modified if it is changed.
        /// </summary>
        /// <param name="obj">The object from which the element should be constructed. The element becomes the equal to the object.</param>
        /// <exception cref="ArgumentException">The obj is not a dictionary.</exception>
        public OpiVersionElement(IndirectObject obj) : this() {
            if (!Assign(obj)) { throw new ArgumentException(am.bkh(-420744436)); }
        }

        /// <summary>
        /// Constructs an OpiVersionElement from an existing element.
        /// </summary>
        /// <param name="relation">The element to use for document context.</param>
        /// <param name="options">The options to use when creating the element.</param>
        public OpiVersionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns a new view to an atom and host object, turning the OpiVersionElement into another wrapper for the same PDF object.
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
        /// There are no required entries, so GetRequiredEntries is not overridden and only the base
        /// list applies.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version;
            // Entries known to the base class take precedence over the key checks below.
            if ((version = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return version;
            // The keys here are version strings, not property names; each maps to its own
            // dictionary class.
            if (entry == am.bkh((-420793275/* 1.3 */))) return PDFVersion.PDF12;
            if (entry == am.bkh((-420792909/* 2.0 */))) return PDFVersion.PDF12;
            return PDFVersion.Unknown;
        }

        ///<summary>Validates that the element complies to the PDF specification.</summary>
        ///<param name="validation">The validation context to report issues to.</param>
        public override void Validate(Validation validation) {
            try {
                // Start returning false means this element was already visited, which stops repeat
                // or cyclic validation.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                {
                    validation.Start(am.bkh((-420793275/* 1.3 */)));
                    Version13OpiElement entry = Entry13;
                    // Both keys are optional, so a missing entry is skipped without a report.
                    if (entry != null) entry.Validate(validation);
                }
                {
                    validation.Start(am.bkh((-420792909/* 2.0 */)));
                    Version20OpiElement entry = Entry20;
                    if (entry != null) entry.Validate(validation);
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

        public Version13OpiElement Entry13 {
            get {
                // Read without requiring an indirect reference, unlike element entries that pass
                // true.
                if (mEntry13 == null) { mEntry13 = GetElement<Version13OpiElement>(am.bkh((-420793275/* 1.3 */)), false, null); }
                return mEntry13;
            }
            set { mEntry13 = SetElement<Version13OpiElement>(am.bkh((-420793275/* 1.3 */)), false, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Version13OpiElement mEntry13;
        public Version20OpiElement Entry20 {
            get {
                if (mEntry20 == null) { mEntry20 = GetElement<Version20OpiElement>(am.bkh((-420792909/* 2.0 */)), false, null); }
                return mEntry20;
            }
            set { mEntry20 = SetElement<Version20OpiElement>(am.bkh((-420792909/* 2.0 */)), false, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Version20OpiElement mEntry20;

        /// <summary>
        /// Both cached wrappers must be reset; otherwise a stale view survives after the dictionary
        /// changes.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntry13 = null;
            mEntry20 = null;
        }

    }
}
