namespace WebAlvetor.ABCpdf11.Elements {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf11.Atoms;
    using WebAlvetor.ABCpdf11.Objects;

    /// <summary>
    /// Represents a object stream from a PDF document.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class ObjectStreamElement : Element {
        /// <summary>
        /// Constructs an empty instance of the ObjectStreamElement class.
        /// </summary>
        public ObjectStreamElement() { Indirect = true; }

        /// <summary>
        /// Constructs an instance of the ObjectStreamElement class as a view on passed object, usually part of a document.
        /// The object will be modified if it is changed.
        /// </summary>
        /// <param name="atom">The atom from which the element should be constructed.</param>
        /// <param name="host">The host indirect object to which the element will belong. It is best to pass a host that belongs to a document.</param>
        /// <exception cref="ArgumentException">The atom is not a dictionary or the host is wrong.</exception>
        public ObjectStreamElement(Atom atom, IndirectObject host) : this() {
            // Assign also fails when the object is not a stream, which the base dictionary check
            // alone would not catch.
            if (!Assign(atom, host)) { throw new ArgumentException(am.bkh(-420744256)); }
        }

        /// <summary>
        /// Constructs an instance of the ObjectStreamElement class as a view on passed object, usually part of a document.
        /// The object will be modified if it is changed.
        /// </summary>
        /// <param name="obj">The object from which the element should be constructed. The element becomes the equal to the object.</param>
        /// <exception cref="ArgumentException">The obj is not a dictionary.</exception>
        public ObjectStreamElement(IndirectObject obj) : this() {
            if (!Assign(obj)) { throw new ArgumentException(am.bkh(-420744436)); }
        }

        /// <summary>
        /// Constructs an ObjectStreamElement from an existing element.
        /// </summary>
        /// <param name="relation">The element to use for document context.</param>
        /// <param name="options">The options to use when creating the element.</param>
        public ObjectStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Default leaves the indirect flag set by the parameterless constructor, so an object
            // stream is indirect unless Direct is asked for.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Object streams must carry data, so creation always makes a new stream object in the
        /// host's soup rather than a bare dictionary.
        /// </summary>
        protected override void Create(IndirectObject host) => Assign(new StreamObject(host.Soup));

        /// <summary>
        /// Assigns a new view to an atom and host object, turning the ObjectStreamElement into another wrapper for the same PDF object.
        /// No data is duplicated and changes to the element will affect the original, and vice versa.
        /// </summary>
        /// <param name="atom">The atom from which the element should be constructed.</param>
        /// <param name="host">The host indirect object to which the element will belong. It is best to pass a host that belongs to a document.</param>
        /// <returns>Whether the assignment was successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Object is StreamObject;

        public override object Clone() => Element.Clone(this, Indirect);

        /// <summary>
        /// Evaluated on each access, not cached.
        /// </summary>
        public StreamElement StreamElement => GetStreamElement();

        /// <summary>
        /// Retrieves the names of the required entries.
        /// Optional entries are supposed to be read on demand.
        /// </summary>
        /// <param name="entries">A list to which to required entries will be added.</param>
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{
                am.bkh((-420760090/* Type */))
               ,am.bkh((-420743424/* N */))
               ,am.bkh((-420796813/* First */)) });
        }

        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version;
            if ((version = base.GetEntryVersion(entry)) != PDFVersion.Unknown) return version;
            // Stream dictionary entries such as Length or Filter are looked up through the stream
            // view before the object-stream entries below.
            var streamElement = StreamElement; if (streamElement != null) {
                if ((version = streamElement.GetEntryVersion(entry)) != PDFVersion.Unknown) return version;
            }
            if (entry == am.bkh((-420760090/* Type */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420743424/* N */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420796813/* First */))) return PDFVersion.PDF10;
            if (entry == am.bkh((-420796817/* Extends */))) return PDFVersion.PDF10;
            return PDFVersion.Unknown;
        }

        ///<summary>Validates that the element complies to the PDF specification.</summary>
        ///<param name="validation">The validation context to report issues to.</param>
        public override void Validate(Validation validation) {
            try {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                {
                    var streamElement = StreamElement;
                    if (streamElement != null) streamElement.Validate(validation);
                    // A stream view that cannot be obtained is reported as a missing required
                    // entry.
                    if (streamElement == null) validation.ReportMissingRequiredEntry();
                }
                {
                    validation.Start(am.bkh((-420760090/* Type */)));
                    string entry = EntryType;
                    if (entry == null) validation.ReportMissingRequiredEntry();
                    if (entry != am.bkh((-420790683/* ObjStm */)) && entry != null) validation.ReportIncorrectEntryValue(entry);
                }
                {
                    validation.Start(am.bkh((-420743424/* N */)));
                    // N and First are only checked for presence; their values are not
                    // range-checked against the stream data.
                    var entry = EntryN; if (entry == null) { validation.ReportMissingRequiredEntry(); }
                }
                {
                    validation.Start(am.bkh((-420796813/* First */)));
                    var entry = EntryFirst; if (entry == null) { validation.ReportMissingRequiredEntry(); }
                }
                {
                    validation.Start(am.bkh((-420796817/* Extends */)));
                    ObjectStreamElement entry = EntryExtends;
                    if (entry != null) {
                        // Extends must be an indirect reference; a direct dictionary is reported
                        // but still validated.
                        if (entry.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        // A chain of Extends that loops back is stopped by Start returning false
                        // for an element already visited.
                        entry.Validate(validation);
                    }
                }
            } catch (Exception ex) {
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
        public int? EntryN {
            get => GetNum(am.bkh((-420743424/* N */)));
            set => SetNum(am.bkh((-420743424/* N */)), value);
        }
        public int? EntryFirst {
            get => GetNum(am.bkh((-420796813/* First */)));
            set => SetNum(am.bkh((-420796813/* First */)), value);
        }
        public ObjectStreamElement EntryExtends {
            get {
                // Cached like other element entries; ClearCache resets it.
                if (mEntryExtends == null) { mEntryExtends = GetElement<ObjectStreamElement>(am.bkh((-420796817/* Extends */)), true, null); }
                return mEntryExtends;
            }
            set { mEntryExtends = SetElement<ObjectStreamElement>(am.bkh((-420796817/* Extends */)), true, null, value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ObjectStreamElement mEntryExtends;

        /// <summary>
        /// N and First are read straight from the dictionary each time, so only the Extends wrapper
        /// needs resetting.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryExtends = null;
        }

    }
}
