using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Handlers;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Handlers.Names;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Describes the boundaries of a part or subset of a PDF document
    /// </summary>
    public class DocumentPartElement : Element
    {
        /// <summary>
        /// Initializes a new instance of the DocumentPartElement
        /// class.
        /// </summary>
        public DocumentPartElement()
            : base()
        {    
            // Document part dictionaries are indirect by default, since other parts and go-to
            // actions refer to them.
            Indirect = true;
        }
        
        /// <summary>
        /// Initializes a new instance of the DocumentPartElement 
        /// class in the context of a host object.
        /// </summary>
        /// <param name="atom">
        /// The basic PDF object, referenced by this element.
        /// </param>
        /// <param name="host">
        /// The host object, containing the referenced atom.
        /// </param>
        public DocumentPartElement(Atom atom, IndirectObject host)
            : this()
        {
            // A failed Assign, including a non-dictionary atom, throws instead of leaving the
            // element unbound.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(String.Format(Element.InvalidConstructorArgumentsFormat, host, atom));
            }
        }
        /// <summary>
        /// Initializes a new instance of the DocumentPartElement class in 
        /// the context of a host object.
        /// </summary>
        /// <param name="obj">
        /// The host object, containing the referenced atom.
        /// </param>
        public DocumentPartElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(String.Format(Element.InvalidConstructorArgumentsFormat, this, "DocumentPartElement"));
            }
        }
        /// <summary>
        /// Initializes a new instance of the DocumentPartElement class in 
        /// the context of a host element.
        /// </summary>
        /// <param name="relation">
        /// The host element relative to which the new element is created.
        /// </param>
        /// <param name="options">
        /// Specifies whether an indirect or direct element should be used. The
        /// default allows ABCpdf to decide.
        /// </param>
        public DocumentPartElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only explicit Indirect or Direct choices override the indirect default.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Create runs after the Indirect flag is settled.
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns an atom and host object to this element.
        /// </summary>
        /// <param name="atom">
        /// The atom to assign.
        /// </param>
        /// <param name="host">
        /// The host object.
        /// </param>
        /// <returns>
        /// Returns true if the assignment succeeded and the atom is a dictionary.
        /// </returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first; the dictionary test then rejects any other atom
            // kind.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }
        /// <summary>
        /// Creates a memberwise copy of this object.
        /// </summary>
        /// <returns>
        /// Returns a copy of this element.
        /// </returns>
        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }
        /// <summary>
        /// Gets the names of required entries.
        /// </summary>
        /// <param name="entries">
        /// A non-null list where the entry names are added.
        /// </param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries are added first; this class then adds Parent, DParts, Start and End to
            // the list.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { DocumentPartNames.Parent, DocumentPartNames.DParts, DocumentPartNames.Start, DocumentPartNames.End });
        }
        /// <summary>
        /// The PDF version with which the specified entry was introduced.
        /// </summary>
        /// <param name="entry">
        /// The entry name.
        /// </param>
        /// <returns>
        /// Returns the PDF version.
        /// </returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base class answers first; only entries it reports as Unknown fall through to the
            // names below.
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            if (entryVersion != PDFVersion.Unknown)
            {
                return entryVersion;
            }
            // Every document part entry is a PDF 2.0 addition.
            switch (entry)
            {
                case DocumentPartNames.Type:
                    entryVersion = PDFVersion.PDF20;
                    break;
                case DocumentPartNames.Parent:
                    entryVersion = PDFVersion.PDF20;
                    break;
                case DocumentPartNames.DParts:
                    entryVersion = PDFVersion.PDF20;
                    break;
                case DocumentPartNames.Start:
                    entryVersion = PDFVersion.PDF20;
                    break;
                case DocumentPartNames.End:
                    entryVersion = PDFVersion.PDF20;
                    break;
                case DocumentPartNames.DPM:
                    entryVersion = PDFVersion.PDF20;
                    break;
                case DocumentPartNames.AF:
                    entryVersion = PDFVersion.PDF20;
                    break;
            }
            return entryVersion;
        }
        /// <summary>
        /// Validates the element for PDF/X conformance.
        /// </summary>
        /// <param name="validation">
        /// The context and state of the current validation.
        /// </param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be validated again; Finish in
                // the finally block still runs.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // ValidationContext is set only for the duration of this call and cleared in the
                // finally block.
                ValidationContext = validation;
                validation.Start("Type");
                string tmp0 = EntryType;
                // A missing Type passes; only a present value other than DPart is reported.
                if (!(tmp0 == "DPart" || tmp0 == null))
                {
                    validation.ReportIncorrectEntryValue(tmp0);
                }
                validation.Start(DocumentPartNames.Parent);
                DocumentPartElement tmp1 = EntryParent;
                // Parent is reported when absent; when present it must also be an indirect object.
                if (tmp1 == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (tmp1 != null)
                {
                    // A null Ref means the parent is stored directly in this dictionary rather
                    // than referenced.
                    if (tmp1.Ref == null && this.ValidationContext != null)
                    {
                        this.ValidationContext.ReportNotIndirectObject();
                    }
                    // Validating the parent walks up the part tree; Start returning false for an
                    // already visited element stops repeats.
                    tmp1.Validate(validation);
                }
                validation.Start(DocumentPartNames.DParts);
                ArrayElement<Element> tmp2 = EntryDParts;
                if (tmp2 != null)
                {
                    // The count is read once before the loop, so items are indexed against that
                    // snapshot.
                    int tmp3_count = tmp2.Count;
                    try
                    {
                        // The array shares this element's context while its items are validated
                        // and drops it in the finally block, even if an item throws.
                        this.mEntryDParts.ValidationContext = this.ValidationContext;
                        for (int tmp3_ix = 0; tmp3_ix < tmp3_count; tmp3_ix++)
                        {
                            Element tmp3_item = tmp2[tmp3_ix];
                            // Null slots in the array are skipped, not reported.
                            if (tmp3_item != null)
                            {
                                tmp3_item.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryDParts.ValidationContext = null;
                    }
                }
                validation.Start(DocumentPartNames.Start);
                PageObjectElement tmp4 = EntryStart;
                // Start and End are not reported when absent here, but when present each must be
                // an indirect page object.
                if (tmp4 != null)
                {
                    if (tmp4.Ref == null && this.ValidationContext != null)
                    {
                        this.ValidationContext.ReportNotIndirectObject();
                    }
                    tmp4.Validate(validation);
                }
                validation.Start(DocumentPartNames.End);
                PageObjectElement tmp5 = EntryEnd;
                if (tmp5 != null)
                {
                    if (tmp5.Ref == null && this.ValidationContext != null)
                    {
                        this.ValidationContext.ReportNotIndirectObject();
                    }
                    tmp5.Validate(validation);
                }
                validation.Start(DocumentPartNames.DPM);
                Element tmp6 = EntryDPM;
                // DPM is optional and only validated when present.
                if (tmp6 != null)
                {
                    tmp6.Validate(validation);
                }
                validation.Start(DocumentPartNames.AF);
                ArrayElement<FileSpecificationElement> tmp7 = EntryAF;
                if (tmp7 != null)
                {
                    int tmp8_count = tmp7.Count;
                    try
                    {
                        // Same context handling as for DParts: set for the loop, cleared in the
                        // finally block.
                        this.mEntryAF.ValidationContext = this.ValidationContext;
                        for (int tmp8_ix = 0; tmp8_ix < tmp8_count; tmp8_ix++)
                        {
                            FileSpecificationElement tmp8_item = tmp7[tmp8_ix];
                            if (tmp8_item != null)
                            {
                                tmp8_item.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        this.mEntryAF.ValidationContext = null;
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception while reading entries is reported as a validation finding instead
                // of escaping to the caller.
                validation.ReportException(this, exception);
            }
            finally
            {
                // Cleared before Finish so no later validation sees a stale context, even after an
                // exception.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// (Optional) The type of PDF object that this dictionary describes; 
        /// must be DPart for a document part dictionary.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName(DocumentPartNames.Type);
            }
            set
            {
                SetName(DocumentPartNames.Type, value);
            }
        }
        /// <summary>
        /// (Required; PDF 2.0) the direct parent of this document part dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DocumentPartElement mEntryParent;
        /// <summary>
        /// (Optional unless Parent, DJson, DPDelivery, NameSpace, Alt, and AFRelationship, MapName, and IsProxy are not
        /// present, in which case it is Required; PDF 2.0) Array of document descendent parts.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryDParts;
        /// <summary>
        /// (Required; PDF 2.0) Page object at which the part starts.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageObjectElement mEntryStart;
        /// <summary>
        /// (Required; PDF 2.0) Page object at which the part ends
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PageObjectElement mEntryEnd;
        /// <summary>
        /// (Optional; PDF 2.0) Part manipulation metadata dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryDPM;
        /// <summary>
        /// (Optional; PDF 2.0) Array of file specification dictionaries for
        /// embedded files containing components in this part.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<FileSpecificationElement> mEntryAF;
        /// <summary>
        /// (Required; PDF 2.0) the direct parent of this document part dictionary.
        /// </summary>
        public DocumentPartElement EntryParent
        {
            get
            {
                // Cached after the first read; ClearCache drops it so a later read sees changes
                // made through the atom.
                if (mEntryParent == null)
                {
                    // The true argument passed for Parent, Start, End and DParts but not for DPM
                    // or AF matches the entries this class validates as indirect references.
                    mEntryParent = GetElement<DocumentPartElement>(DocumentPartNames.Parent, true, null);
                }
                return mEntryParent;
            }
            set
            {
                mEntryParent = SetElement<DocumentPartElement>(DocumentPartNames.Parent, true, null, value);
            }
        }
        private static class Lambda0002
        {
            public static Element.Factory mFactory0002;
            public static Element.Factory mFactory0003;
        }
        /// <summary>
        /// (Optional unless Parent, DJson, DPDelivery, NameSpace, Alt, and AFRelationship, MapName, and IsProxy are not
        /// present, in which case it is Required; PDF 2.0) Array of document descendent parts.
        /// </summary>
        public ArrayElement<Element> EntryDParts
        {
            get
            {
                if (mEntryDParts == null)
                {
                    // The autodetect factory chooses each item's element type from its content,
                    // since the array is typed only as Element.
                    mEntryDParts = GetArrayElement<Element>(DocumentPartNames.DParts, true, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryDParts;
            }
            set
            {
                // The setter stores the array that SetArrayElement returns, so cache and entry
                // stay in step.
                mEntryDParts = SetArrayElement<Element>(DocumentPartNames.DParts, true, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        /// <summary>
        /// (Required; PDF 2.0) Page object at which the part starts.
        /// </summary>
        public PageObjectElement EntryStart
        {
            get
            {
                if (mEntryStart == null)
                {
                    mEntryStart = GetElement<PageObjectElement>(DocumentPartNames.Start, true, null);
                }
                return mEntryStart;
            }
            set
            {
                mEntryStart = SetElement<PageObjectElement>(DocumentPartNames.Start, true, null, value);
            }
        }
        /// <summary>
        /// (Required; PDF 2.0) Page object at which the part ends
        /// </summary>
        public PageObjectElement EntryEnd
        {
            get
            {
                if (mEntryEnd == null)
                {
                    mEntryEnd = GetElement<PageObjectElement>(DocumentPartNames.End, true, null);
                }
                return mEntryEnd;
            }
            set
            {
                mEntryEnd = SetElement<PageObjectElement>(DocumentPartNames.End, true, null, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 2.0) Part manipulation metadata dictionary.
        /// </summary>
        public Element EntryDPM
        {
            get
            {
                if (mEntryDPM == null)
                {
                    mEntryDPM = GetElement<Element>(DocumentPartNames.DPM, false, null);
                }
                return mEntryDPM;
            }
            set
            {
                mEntryDPM = SetElement<Element>(DocumentPartNames.DPM, false, null, value);
            }
        }
        /// <summary>
        /// (Optional; PDF 2.0) Array of file specification dictionaries for
        /// embedded files containing components in this part.
        /// </summary>
        public ArrayElement<FileSpecificationElement> EntryAF
        {
            get
            {
                if (mEntryAF == null)
                {
                    // Items are built with the file specification factory, so each one comes back
                    // as a FileSpecificationElement.
                    mEntryAF = GetArrayElement<FileSpecificationElement>(DocumentPartNames.AF, false, false, false, ElementFactories.FileSpecificationFactory);
                }
                return mEntryAF;
            }
            set
            {
                mEntryAF = SetArrayElement<FileSpecificationElement>(DocumentPartNames.AF, false, false, false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        /// <summary>
        /// Clears the internal cache of all directly owned elements.
        /// </summary>
        public override void ClearCache()
        {
            // All six cached entries are dropped, so each getter rereads its entry on next access.
            base.ClearCache();
            mEntryParent = null;
            mEntryDParts = null;
            mEntryStart = null;
            mEntryEnd = null;
            mEntryDPM = null;
            mEntryAF = null;
        }
    }
}
