namespace WebAlvetor.ABCpdf11.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// Represents opi dictionary from a PDF document.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class OpiElement : Element {
        /// <summary>
        /// Constructs an empty instance of the OpiElement class.
        /// </summary>
        public OpiElement() { }

        /// <summary>
        /// Constructs an instance of the OpiElement class as a view on passed object, usually part of a document.
        /// The object will be modified if it is changed.
        /// </summary>
        /// <param name="atom">The atom from which the element should be constructed.</param>
        /// <param name="host">The host indirect object to which the element will belong. It is best to pass a host that belongs to a document.</param>
        /// <exception cref="ArgumentException">The atom is not a dictionary or the host is wrong.</exception>
        public OpiElement(Atom atom, IndirectObject host) : this() {
            // Assign fails when the atom is not a dictionary, so a half-built view is never
            // returned.
            if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); }
        }

        /// <summary>
        /// Constructs an instance of the OpiElement class as a view on passed object, usually part of a document.
        /// The object will be modified if it is changed.
        /// </summary>
        /// <param name="obj">The object from which the element should be constructed. The element becomes the equal to the object.</param>
        /// <exception cref="ArgumentException">The obj is not a dictionary.</exception>
        public OpiElement(IndirectObject obj) : this() {
            if (!Assign(obj)) { throw new ArgumentException(am.bkh(-420744436)); }
        }

        /// <summary>
        /// Constructs an OpiElement from an existing element.
        /// </summary>
        /// <param name="relation">The element to use for document context.</param>
        /// <param name="options">The options to use when creating the element.</param>
        public OpiElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns a new view to an atom and host object, turning the OpiElement into another wrapper for the same PDF object.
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
            // Only Version is listed as required; Type is optional here.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{
                am.bkh((-420746712/* Version */)) });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version;
            // Entries known to the base class take precedence over the checks below.
            if ((version = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return version;
            if (entry == am.bkh((-420760090/* Type */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420746712/* Version */))) return PDFVersion.PDF10;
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
                    validation.Start(am.bkh((-420760090/* Type */)));
                    string entry = EntryType;
                    // Type is optional, so a missing value is accepted and only a value other than
                    // OPI is reported.
                    if (entry != am.bkh((-420795699/* OPI */)) && entry != null) validation.ReportIncorrectEntryValue(entry);
                }
                {
                    validation.Start(am.bkh((-420746712/* Version */)));
                    // Version is read as a real number; only its absence is reported, not its
                    // value.
                    var entry = EntryVersion; if (entry == null) { validation.ReportMissingRequiredEntry(); }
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
        public double? EntryVersion {
            get => GetReal(am.bkh((-420746712/* Version */)));
            set => SetReal(am.bkh((-420746712/* Version */)), value);
        }

        /// <summary>
        /// No wrapper fields are cached here; both entries are read straight from the dictionary.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
        }

    }
}
