using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Class FormXObjectElement defines an XObject containing
    /// a reusable graphics stream.
    /// </summary>
    public class FormXObjectElement : XObjectElement
    {
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryBBox = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryMatrix = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ResourceElement mEntryResources = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected GroupAttributesElement mEntryGroup = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ReferenceElement mEntryRef = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<PagePieceDataElement> mEntryPieceInfo = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OpiVersionElement mEntryOPI = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryOC = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected PointDataElement mEntryPtData = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected DictElement<ColorSpaceElement> mEntryColorants = null;

        /// <summary>
        /// Creates a new instance of a FormXObjectElement.
        /// </summary>
        public FormXObjectElement() => Indirect = true; // set default

        /// <summary>
        /// Creates a FormXObjectElement from an atom and host object. See Creating Elements section for more details.
        /// </summary>
        /// <param name="atom">the atom from which the object is created</param>
        /// <param name="host">the document containing the new element</param>
        public FormXObjectElement(Atom atom, IndirectObject host) : this()
        {
            // Assign reports failure by returning false, so the constructor throws here rather
            // than leaving a half-initialised element that later entry lookups would trip over.
            if (!Assign(atom, host))
                throw new ArgumentException("The atom could not be assigned to this element.");
        }

        /// <summary>
        /// Creates a FormXObjectElement from an indirect object. See Creating Elements section for more details.
        /// </summary>
        /// <param name="obj">the object from which the object is created</param>
        public FormXObjectElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException("The object could not be assigned to this element.");
        }

        /// <summary>
        /// Creates a FormXObjectElement. See Creating Elements section for more details.
        /// </summary>
        /// <param name="relation">an existing Element used to identify the document for the new element</param>
        /// <param name="options">optionally specifies whether the element is direct or indirect. If not specified, the value in Doc.IndirectByDefault.Doc.IndirectByDefault is used</param>
        public FormXObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // CreationOptions.Default matches neither branch and keeps the Indirect value the
            // parameterless constructor set.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            else if (options == CreationOptions.Direct)
                Indirect = false;

            // Create runs only after Indirect is settled, because that flag decides whether the
            // new dictionary becomes its own indirect object in the host.
            Create(relation.Host);
        }

        /// <summary>
        /// Clones the object.
        /// </summary>
        /// <returns>a clone of this object</returns>
        public override object Clone() => 
            Element.Clone(this, Indirect);

        /// <summary>
        /// Entries added here are the ones this dictionary reports as required; the base class
        /// contributes its own first and this list only appends to it.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Duplicates with the base list are not removed, so a name can appear twice if both
            // levels declare it.
            entries.AddRange(new string[] {
				DictAtom.K_Subtype,
				DictAtom.K_BBox,
				DictAtom.K_Resources,
				DictAtom.K_LastModified,
				DictAtom.K_StructParent,
				DictAtom.K_StructParents,
				DictAtom.K_Name
			});
        }

        /// <summary>
        /// Returns the version of PDF dictionary entry. May return more than one version if the
        /// entry has been deprecated.
        /// </summary>
        /// <param name="entry">the name of the entry</param>
        /// <returns>the PDFVersion or PDFVersion.Unknown if the entry is not found</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-zero result from the base class wins, so an entry the base already knows never
            // reaches the switch below even if a case here names it too.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;
            // Names not listed fall through and leave result at zero, which callers read as an
            // unknown entry.
            switch (entry)
            {
                case "Subtype":
                    result = PDFVersion.PDF10;
                    break;
                case "FormType":
                    result = PDFVersion.PDF10;
                    break;
                case "BBox":
                    result = PDFVersion.PDF10;
                    break;
                case "Matrix":
                    result = PDFVersion.PDF10;
                    break;
                case "Resources":
                    result = PDFVersion.PDF12;
                    break;
                case "Group":
                    result = PDFVersion.PDF14;
                    break;
                case "Ref":
                    result = PDFVersion.PDF14;
                    break;
                case "Metadata":
                    result = PDFVersion.PDF14;
                    break;
                case "PieceInfo":
                    result = PDFVersion.PDF13;
                    break;
                case "LastModified":
                    result = PDFVersion.PDF13;
                    break;
                case "StructParent":
                    result = PDFVersion.PDF13;
                    break;
                case "StructParents":
                    result = PDFVersion.PDF13;
                    break;
                case "OPI":
                    // Flags are combined: the value carries both the version that introduced OPI
                    // and the fact that PDF 2.0 deprecated it, so tests must check bits rather
                    // than compare for equality.
                    result = (PDFVersion.PDF12 | PDFVersion.PDF20Deprecated);
                    break;
                case "OC":
                    result = PDFVersion.PDF15;
                    break;
                case "Name":
                    // Name carries three flags at once: introduced in PDF 1.0, obsolescent in 1.7
                    // and deprecated in 2.0.
                    result = (PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated);
                    break;
                case "Measure":
                    // Measure and PtData come from an extension level of PDF 1.7 rather than a
                    // numbered base version.
                    result = PDFVersion.PDF17Extension3;
                    break;
                case "PtData":
                    result = PDFVersion.PDF17Extension3;
                    break;
                case "MarkStyle":
                    result = PDFVersion.PDF14;
                    break;
                case "Colorants":
                    result = PDFVersion.PDF14;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Validates an element and its children to ensure it conforms to the PDF
        /// standard and does not have any internal inconsistencies that may lead to
        /// crashes.
        /// </summary>
        /// <param name="validation">validation context</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be walked again, which stops
                // reference cycles from recursing forever.
                if (!validation.Start(this))
                    return;
                // The base entries are checked before ValidationContext is set here, so base
                // checks run without this element's context attached.
                base.Validate(validation);
                // ValidationContext is cleared in the finally block, so it never stays set on the
                // element after Validate returns or throws.
                ValidationContext = validation;
                {
                    validation.Start(DictAtom.K_Subtype);
                    string entrySubtype = EntrySubtype;
                    if (entrySubtype == null)
                        validation.ReportMissingRequiredEntry();
                    // A missing Subtype has already been reported as missing, so the null test
                    // keeps it from also being reported as a wrong value.
                    if (entrySubtype != DictAtom.V_Form && entrySubtype != null)
                        validation.ReportIncorrectEntryValue(entrySubtype);
                }
                {
                    validation.Start(DictAtom.K_FormType);
                    int? entryFormType = EntryFormType;
                    // FormType is optional and only the value 1 is accepted; an absent entry
                    // passes.
                    if ((entryFormType != null) && entryFormType != 1)
                        validation.ReportIncorrectEntryValue(entryFormType?.ToString());
                }
                {
                    validation.Start(DictAtom.K_BBox);
                    RectangleElement entryBBox = EntryBBox;
                    if (entryBBox == null)
                        validation.ReportMissingRequiredEntry();
                    if (entryBBox != null)
                        entryBBox.Validate(validation);
                }
                {
                    validation.Start(DictAtom.K_Matrix);
                    IList<double> entryMatrix = EntryMatrix;
                    if (entryMatrix != null)
                    {
                        int entryMatrixCount = entryMatrix.Count;
                        // A wrong element count is reported, but the loop still reads every
                        // element that is present, so a five-number matrix also gets its items
                        // checked.
                        if (entryMatrixCount != 6) 
                            validation.ReportIncorrectNumberOfEntries(6, entryMatrixCount);
                        try
                        {
                            // Context is set on the cached array itself so that reading each item
                            // reports values that do not convert to numbers. This relies on the
                            // EntryMatrix getter having filled mEntryMatrix.
                            mEntryMatrix.ValidationContext = ValidationContext;
                            for (int i = 0; i < entryMatrixCount; i++)
                                _ = entryMatrix[i];
                        }
                        finally
                        {
                            // The finally block detaches the context even if reading an item
                            // throws, so later ordinary reads do not report into a finished
                            // validation.
                            mEntryMatrix.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start(DictAtom.K_Resources);
                    ResourceElement entryResources = EntryResources;
                    if (entryResources != null)
                        entryResources.Validate(validation);
                }
                {
                    validation.Start(DictAtom.K_Group);
                    GroupAttributesElement entryGroup = EntryGroup;
                    if (entryGroup != null)
                        entryGroup.Validate(validation);
                }
                {
                    validation.Start(DictAtom.K_Ref);
                    ReferenceElement entryRef = EntryRef;
                    if (entryRef != null)
                        entryRef.Validate(validation);
                }
                {
                    validation.Start(DictAtom.K_Metadata);
                    MetadataStreamElement entryMetadata = EntryMetadata;
                    if (entryMetadata != null)
                    {
                        // Metadata must be an indirect object; a direct stream has no Ref and is
                        // reported, but its contents are still validated.
                        if (entryMetadata.Ref == null && ValidationContext != null)
                            ValidationContext.ReportNotIndirectObject();
                        entryMetadata.Validate(validation);
                    }
                }
                {
                    validation.Start(DictAtom.K_PieceInfo);
                    DictElement<PagePieceDataElement> entryPieceInfo = EntryPieceInfo;
                    if (entryPieceInfo != null)
                    {
                        foreach (KeyValuePair<string, PagePieceDataElement> item in entryPieceInfo)
                        {
                            // Null dictionary values are skipped rather than reported.
                            if (item.Value != null)
                                item.Value.Validate(validation);
                        }
                    }
                }
                {
                    validation.Start(DictAtom.K_LastModified);
                    // Reading the value still runs the getter under the current Start, so a
                    // failure to read it is caught and reported.
                    _ = EntryLastModified; // no concrete rule to test this against
                }
                {
                    validation.Start(DictAtom.K_StructParent);
                    _ = EntryStructParent; // no concrete rule to test this against
                }
                {
                    validation.Start(DictAtom.K_StructParents);
                    _ = EntryStructParents; // no concrete rule to test this against
                }
                {
                    validation.Start(DictAtom.K_OPI);
                    OpiVersionElement entryOPI = EntryOPI;
                    if (entryOPI != null)
                        entryOPI.Validate(validation);
                }
                {
                    validation.Start(DictAtom.K_OC);
                    Element entryOC = EntryOC;
                    if (entryOC != null)
                        entryOC.Validate(validation);
                }
                {
                    validation.Start(DictAtom.K_Name);
                    _ = EntryName; // no concrete rule to test this against
                }
                {
                    // Measure, PtData, MarkStyle and Colorants are keyed by literal strings rather
                    // than DictAtom constants, and these literals must match the getters and
                    // setters below.
                    validation.Start("Measure");
                    MeasureElement entryMeasure = EntryMeasure;
                    if (entryMeasure != null)
                        entryMeasure.Validate(validation);
                }
                {
                    validation.Start("PtData");
                    PointDataElement entryPtData = EntryPtData;
                    if (entryPtData != null)
                        entryPtData.Validate(validation);
                }
                {
                    validation.Start("MarkStyle");
                    _ = EntryMarkStyle; // no concrete rule to test this against
                }
                {
                    validation.Start("Colorants");
                    DictElement<ColorSpaceElement> entryColorants = EntryColorants;
                    if (entryColorants != null)
                    {
                        foreach (KeyValuePair<string, ColorSpaceElement> item in entryColorants)
                        {
                            if (item.Value != null)
                                item.Value.Validate(validation);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception while checking entries becomes a reported problem, so one faulty
                // child does not abort validation of the whole document.
                validation.ReportException(this, e);
            }
            finally
            {
                // Cleanup runs on every path, including the early return after Start, so each
                // Start(this) is paired with Finish(this).
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets or sets the type of XObject, which must be Form (required).
        /// </summary>
        public string EntrySubtype
        {
            // Subtype is stored as a PDF name object, not a string; Validate expects it to be
            // Form.
            get => GetName(DictAtom.K_Subtype);
            set => SetName(DictAtom.K_Subtype, value);
        }

        /// <summary>
        /// Gets or sets an integer giving form's type (optional).
        /// May be set to 1 only.
        /// </summary>
        public int? EntryFormType
        {
            get => GetNum(DictAtom.K_FormType);
            set => SetNum(DictAtom.K_FormType, value);
        }

        /// <summary>
        /// Gets or sets an array giving form's bounding box (required).
        /// </summary>
        public RectangleElement EntryBBox
        {
            get
            {
                // Each element-typed entry is cached in its field after the first read. ClearCache
                // must reset the field, or later reads return a stale wrapper after the dictionary
                // changes.
                if (mEntryBBox == null) mEntryBBox = GetElement<RectangleElement>(DictAtom.K_BBox, false);
                return mEntryBBox;
            }
            set => mEntryBBox = SetElement(DictAtom.K_BBox, false, null, value);
        }

        /// <summary>
        /// Gets or sets an array of six numbers specifying the form matrix,
        /// which maps form space into user space (optional).
        /// </summary>
        public IList<double> EntryMatrix
        {
            get
            {
                // The element is created with AtomicTypes.Numbers, so the array is read as
                // numbers. An absent entry gives null and is cached again on each read until the
                // entry exists.
                if (mEntryMatrix == null) mEntryMatrix = GetAtomicArrayElement<double>(DictAtom.K_Matrix, false, AtomicTypes.Numbers);
                return mEntryMatrix;
            }
            // The current cached array is passed in so the setter can update it, and the result
            // replaces the cache.
            set => mEntryMatrix = SetAtomicArrayElement<double>(DictAtom.K_Matrix, AtomicTypes.Numbers, mEntryMatrix, value);
        }

        /// <summary>
        /// Gets or sets a resource dictionary defining named resources used within the form
        /// (optional but strongly recommended).
        /// </summary>
        public ResourceElement EntryResources
        {
            get
            {
                if (mEntryResources == null) mEntryResources = GetElement<ResourceElement>(DictAtom.K_Resources, false);
                return mEntryResources;
            }
            set => mEntryResources = SetElement(DictAtom.K_Resources, false, null, value);
        }

        /// <summary>
        /// Gets or sets a group attributes dictionary indicating that
        /// the contents of the XObject should be treated as
        /// a group and specifying the attributes of that group
        /// (optional; PDF 1.4).
        /// </summary>
        public GroupAttributesElement EntryGroup
        {
            get
            {
                if (mEntryGroup == null) mEntryGroup = GetElement<GroupAttributesElement>(DictAtom.K_Group, false);
                return mEntryGroup;
            }
            set => mEntryGroup = SetElement(DictAtom.K_Group, false, null, value);
        }

        /// <summary>
        /// Gets or sets a reference dictionary identifying a page to be
        /// imported, along with an optional identifier (PDF 1.4).
        /// </summary>
        public ReferenceElement EntryRef
        {
            get
            {
                if (mEntryRef == null) mEntryRef = GetElement<ReferenceElement>(DictAtom.K_Ref, false);
                return mEntryRef;
            }
            set => mEntryRef = SetElement(DictAtom.K_Ref, false, null, value);
        }

        /// <summary>
        /// Gets or sets a page-piece dictionary associated
        /// with the form XObject (optional; PDF 1.3).
        /// </summary>
        public DictElement<PagePieceDataElement> EntryPieceInfo
        {
            get
            {
                if (mEntryPieceInfo == null) mEntryPieceInfo = GetDictElement<PagePieceDataElement>(DictAtom.K_PieceInfo, false);
                return mEntryPieceInfo;
            }
            set => mEntryPieceInfo = SetDictElement(DictAtom.K_PieceInfo, false, null, value);
        }

        /// <summary>
        /// Gets or sets the date and time in text string format, when the form
        /// XObject’s contents were most recently modified. If a page-piece
        /// dictionary (PieceInfo) is present, the modification date is used to
        /// determine which of its private data is still up-to-date, using an algorithm.
        /// If this entry is absent, private data is not revalidated.
        /// </summary>
        public string EntryLastModified
        {
            get => GetString(DictAtom.K_LastModified);
            set => SetString(DictAtom.K_LastModified, value);
        }

        /// <summary>
        /// Gets or sets the integer key of the form XObject’s entry in the structural
        /// parent tree (optional).
        /// </summary>
        public int? EntryStructParent
        {
            get => GetNum(DictAtom.K_StructParent);
            set => SetNum(DictAtom.K_StructParent, value);
        }

        /// <summary>
        /// Gets or sets the integer key of the form XObject’s entry in the structural
        /// parent tree (optional).
        /// </summary>
        public int? EntryStructParents
        {
            get => GetNum(DictAtom.K_StructParents);
            set => SetNum(DictAtom.K_StructParents, value);
        }

        /// <summary>
        /// Gets or sets an OPI version dictionary for the form.
        /// </summary>
        public OpiVersionElement EntryOPI
        {
            get
            {
                if (mEntryOPI == null) mEntryOPI = GetElement<OpiVersionElement>(DictAtom.K_OPI, false);
                return mEntryOPI;
            }
            set => mEntryOPI = SetElement(DictAtom.K_OPI, false, null, value);
        }

        /// <summary>
        /// Gets or sets an optional content group or membership dictionary (optional).
        /// </summary>
        public Element EntryOC
        {
            get
            {
                if (mEntryOC == null)
                {
                    // The indexer reads the raw entry, which may be an indirect reference; Resolve
                    // follows it before the Type test.
                    Atom atom = DictAtom[DictAtom.K_OC];
                    // Only a dictionary whose Type is exactly OCG is wrapped as a group. Anything
                    // else, including a missing entry or a missing Type, is treated as a
                    // membership dictionary.
                    if (Host.Resolve(atom) is DictAtom dictAtom && dictAtom["Type"] is NameAtom typeAtom && typeAtom.Text == "OCG")
                        mEntryOC = GetElement<OptionalContentGroupElement>(DictAtom.K_OC, false);
                    else
                        mEntryOC = GetElement<OptionalContentMembershipElement>(DictAtom.K_OC, false);
                }
                return mEntryOC;
            }
            set
            {
                // Pattern order matters: the two concrete types are tested before the default
                // case, so only other Element types reach the autodetecting factory.
                switch (value)
                {
                    case OptionalContentGroupElement _:
                        mEntryOC = SetElement(DictAtom.K_OC, false, null, value as OptionalContentGroupElement);
                        break;
                    case OptionalContentMembershipElement _:
                        mEntryOC = SetElement(DictAtom.K_OC, false, null, value as OptionalContentMembershipElement);
                        break;
                    case null:
                        // With a null value the element type cannot be inferred, so Element is
                        // named explicitly to pick the generic overload.
                        mEntryOC = SetElement<Element>(DictAtom.K_OC, false, null, null); // ambiguous
                        break;
                    default:
                        mEntryOC = SetElement(DictAtom.K_OC, false, ElementFactories.AutodetectFactory, value);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the name by which this form XObject is referenced in the
        /// XObject subdictionary of the current resource dictionary (required
        /// for PostScript XObjects). This entry was obsolete and no
        /// longer used by conforming products (PDF 1.2; deprecated in
        /// PDF 2.0).
        /// </summary>
        public string EntryName
        {
            get => GetName(DictAtom.K_Name);
            set => SetName(DictAtom.K_Name, value);
        }

        /// <summary>
        /// Gets or sets a measurement dictionary that specifies the scale
        /// and units that apply to the annotation (optional).
        /// </summary>
        public MeasureElement EntryMeasure
        {
            get
            {
                // Measure is read through a dedicated factory, so the wrapper's concrete type
                // comes from the factory rather than from MeasureElement alone.
                if (mEntryMeasure == null) mEntryMeasure = GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory);
                return mEntryMeasure;
            }
            set => mEntryMeasure = SetElement("Measure", false, ElementFactories.MeasureElementFactory, value);
        }

        /// <summary>
        /// Gets or sets a point data dictionary that can be used to hold arbitrary point data
        /// (optional).
        /// </summary>
        public PointDataElement EntryPtData
        {
            get
            {
                if (mEntryPtData == null) mEntryPtData = GetElement<PointDataElement>("PtData", false);
                return mEntryPtData;
            }
            set => mEntryPtData = SetElement("PtData", false, null, value);
        }

        /// <summary>
        /// Gets or sets a text string of seven space-separated integers that
        /// specifies optional mark preferences for situations where
        /// multiple marks are possible (optional).
        /// </summary>
        public string EntryMarkStyle
        {
            get => GetString("MarkStyle");
            set => SetString("MarkStyle", value);
        }

        /// <summary>
        /// Gets or sets a dictionary of colorant name to separation or ICC-based color space mappings
        /// (optional). See https://helpx.adobe.com/content/dam/help/en/acrobat/using/pdf-output-intent-colorants/jcr_content/main-pars/columns_367196227/b52d12de-d71a-4e05-99f1-54740206e749/output_intent_colorants_201201a.pdf
        /// </summary>
        public DictElement<ColorSpaceElement> EntryColorants
        {
            get
            {
                // Each value in the Colorants dictionary goes through the colour-space factory,
                // which picks the wrapper type for each entry.
                if (mEntryColorants == null) mEntryColorants = GetDictElement<ColorSpaceElement>("Colorants", false, ElementFactories.ColorSpaceFactory);
                return mEntryColorants;
            }
            set => mEntryColorants = SetDictElement("Colorants", false, ElementFactories.ColorSpaceFactory, value);
        }

        /// <exclude />
        public override void ClearCache()
        {
            // Every cached entry field in this class must be reset here; a new cached entry that
            // is left out would survive a cache clear.
            base.ClearCache();
            mEntryBBox = null;
            mEntryMatrix = null;
            mEntryResources = null;
            mEntryGroup = null;
            mEntryRef = null;
            mEntryPieceInfo = null;
            mEntryOPI = null;
            mEntryOC = null;
            mEntryMeasure = null;
            mEntryPtData = null;
            mEntryColorants = null;
        }
    }
}
