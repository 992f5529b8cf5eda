using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Class FreeTextAnnotationElement defines a free text annotation that
    /// displays text directly on the page. Unlike an ordinary Text annotation,
    /// a FreeText annotation has no open or closed state; instead of
    /// being displayed in a pop-up window, the text is always visible. 
    /// </summary>
    public class FreeTextAnnotationElement : MarkupAnnotationElement
    {
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCL = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderEffectElement mEntryBE = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryRD = null;
        /// <exclude/>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS = null;

        /// <summary>
        /// Creates a new instance of a FreeTextAnnotationElement.
        /// </summary>
        public FreeTextAnnotationElement() => Indirect = true; // set default

        /// <summary>
        /// Creates a FreeTextAnnotationElement from an atom and host object. See Creating Elements section for more details.
        /// </summary>
        /// <param name="atom">the atom from which the object is created</param>
        /// <param name="host">the document containing the new element</param>
        public FreeTextAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            // An atom that cannot be bound to this element type makes the constructor throw rather
            // than return an unusable annotation.
            if (!Assign(atom, host))
                throw new ArgumentException("The atom could not be assigned to this element.");
        }

        /// <summary>
        /// Creates a FreeTextAnnotationElement from an indirect object. See Creating Elements section for more details.
        /// </summary>
        /// <param name="obj">the object from which the object is created</param>
        public FreeTextAnnotationElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException("The object could not be assigned to this element.");
        }

        /// <summary>
        /// Creates a FreeTextAnnotationElement. See Creating Elements section for more details.
        /// </summary>
        /// <param name="relation">an existing Element used to identify the document for the new element</param>
        /// <param name="options">optionally specifies whether the element is direct or indirect. If not specified, the value in Doc.IndirectByDefault.Doc.IndirectByDefault is used</param>
        public FreeTextAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // CreationOptions.Default changes nothing, so the indirect default from the
            // parameterless constructor stays.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            else if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }

        /// <summary>
        /// Clones the object.
        /// </summary>
        /// <returns>a clone of this object</returns>
        public override object Clone() =>  
            Element.Clone(this, Indirect);

        /// <summary>
        /// DA is required by free text annotations in addition to whatever the base
        /// markup-annotation class requires.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
				DictAtom.K_Subtype,
				"DA"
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
            // A version the markup base class defines takes priority; only names it does not know
            // reach this switch, and unknown names return zero.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != 0)
                return result;
            switch (entry)
            {
                case "Subtype":
                    result = PDFVersion.PDF10;
                    break;
                case "DA":
                    result = PDFVersion.PDF10;
                    break;
                case "Q":
                    result = PDFVersion.PDF14;
                    break;
                case "DS":
                    result = PDFVersion.PDF15;
                    break;
                case "CL":
                    result = PDFVersion.PDF16;
                    break;
                case "IT":
                    result = PDFVersion.PDF16;
                    break;
                case "BE":
                    result = PDFVersion.PDF16;
                    break;
                case "RD":
                    result = PDFVersion.PDF16;
                    break;
                case "BS":
                    result = PDFVersion.PDF16;
                    break;
                case "LE":
                    result = PDFVersion.PDF16;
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
                if (!validation.Start(this))
                    return;
                // Shared annotation entries are checked by the base class first; the checks below
                // cover only FreeText-specific entries.
                base.Validate(validation);
                ValidationContext = validation;
                {
                    validation.Start(DictAtom.K_Subtype);
                    string entrySubtype = EntrySubtype;
                    if (entrySubtype == null)
                        validation.ReportMissingRequiredEntry();
                    // A missing Subtype is reported once as missing, not again as an incorrect
                    // value.
                    if (entrySubtype != DictAtom.V_FreeText && entrySubtype != null)
                        validation.ReportIncorrectEntryValue(entrySubtype);
                }
                {
                    validation.Start("DA");
                    if (EntryDA == null)
                        validation.ReportMissingRequiredEntry();
                }
                {
                    validation.Start("Q");
                    int? entryQ = EntryQ;
                    // Comparisons with a null int? are false, so an absent Q passes. Only values
                    // outside 0 to 2 are reported; for example, 3 or -1 fails.
                    if (entryQ < 0)
                        validation.ReportIncorrectEntryValue(entryQ?.ToString());
                    if (entryQ > 2)
                        validation.ReportIncorrectEntryValue(entryQ?.ToString());
                }
                {
                    validation.Start("DS");
                    _ = EntryDS; // no concrete rule to test this against
                }
                {
                    validation.Start("CL");
                    IList<double> entryCL = EntryCL;
                    if (entryCL != null)
                    {
                        // No count check is made here, although the documented length is 4 or 6.
                        // Only the readability of each item is checked.
                        int entryCLCount = entryCL.Count;
                        try
                        {
                            // The context is attached to the cached array so that item reads
                            // report bad values, and it is removed in finally even on failure.
                            mEntryCL.ValidationContext = ValidationContext;
                            for (int i = 0; i < entryCLCount; i++)
                                _ = entryCL[i];
                        }
                        finally
                        {
                            mEntryCL.ValidationContext = null;
                        }
                    }
                }
                {
                    validation.Start("IT");
                    string entryIT = EntryIT;
                    // A null intent is allowed; otherwise only FreeText, FreeTextCallout and
                    // FreeTextTypeWriter pass.
                    if (entryIT != DictAtom.V_FreeText && entryIT != "FreeTextCallout" && entryIT != "FreeTextTypeWriter" && entryIT != null)
                        validation.ReportIncorrectEntryValue(entryIT);
                }
                {
                    validation.Start("BE");
                    BorderEffectElement entryBE = EntryBE;
                    if (entryBE != null)
                        entryBE.Validate(validation);
                }
                {
                    validation.Start("RD");
                    RectangleElement entryRD = EntryRD;
                    if (entryRD != null)
                        entryRD.Validate(validation);
                }
                {
                    validation.Start("BS");
                    BorderStyleElement entryBS = EntryBS;
                    if (entryBS != null)
                        entryBS.Validate(validation);
                }
                {
                    validation.Start("LE");
                    string entryLE = EntryLE;
                    if (entryLE != null)
                    {
                        // The accepted names match the listed line-ending styles exactly, and
                        // matching is case-sensitive; any other name is reported.
                        switch (entryLE)
                        {
                            case "None":
                                break;
                            case "Square":
                                break;
                            case "Circle":
                                break;
                            case "Diamond":
                                break;
                            case "OpenArrow":
                                break;
                            case "ClosedArrow":
                                break;
                            case "Butt":
                                break;
                            case "ROpenArrow":
                                break;
                            case "RClosedArrow":
                                break;
                            case "Slash":
                                break;
                            default:
                                validation.ReportIncorrectEntryValue(entryLE);
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are turned into reports against this element so validation can
                // continue with other objects.
                validation.ReportException(this, e);
            }
            finally
            {
                // Cleanup always runs, so the context is never left attached and each Start is
                // matched by Finish.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets or sets default appearance string containing a sequence of valid page-content
        /// graphics or text state operators that define such properties as the
        /// field’s text size and color (required).
        /// </summary>
        public string EntryDA
        {
            get => GetString("DA");
            set => SetString("DA", value);
        }

        /// <summary>
        /// Gets or sets a code specifying the form of quadding (justification) that
        /// shall be used in displaying the text.
        /// </summary>
        public int? EntryQ
        {
            get => GetNum("Q");
            set => SetNum("Q", value);
        }

        /// <summary>
        /// Gets or sets a default style string, as described in "Rich Text Strings"
        /// on page 109 (optional; PDF 1.5).
        /// </summary>
        public string EntryDS
        {
            get => GetString("DS");
            set => SetString("DS", value);
        }

        /// <summary>
        /// Gets or sets an array of four or six numbers specifying a callout line attached
        /// to the free text annotation. Six numbers [x1 y1 x2 y2 x3 y3] represent the starting,
        /// knee point, and ending coordinates of the line in default user space, as shown in
        /// Figure 12 of PDF 1.7. Four numbers [x1 y1 x2 y2] represent the starting and ending
        /// coordinates of the line as in default user space (optional; PDF 1.6).
        /// </summary>
        public IList<double> EntryCL
        {
            get
            {
                // The callout line is cached after the first read; an absent CL returns null and
                // is looked up again next time.
                if (mEntryCL == null) mEntryCL = GetAtomicArrayElement<double>("CL", false, AtomicTypes.Numbers);
                return mEntryCL;
            }
            set => mEntryCL = SetAtomicArrayElement("CL", AtomicTypes.Numbers, mEntryCL, value);
        }

        /// <summary>
        /// Gets or sets a name describing the intent of the free text annotation
        /// (optional; PDF 1.6). See D.2 for more information about valid intents.
        /// </summary>
        public string EntryIT
        {
            // IT is read as a name object through the shared DictAtom key, unlike the other
            // entries here, which use literal strings.
            get => GetName(DictAtom.K_IT);
            set => SetName(DictAtom.K_IT, value);
        }

        /// <summary>
        /// Gets or sets a border effect dictionary describing the effect to be used in creating
        /// the annotation’s border (optional; PDF 1.6).
        /// </summary>
        public BorderEffectElement EntryBE
        {
            get
            {
                if (mEntryBE == null) mEntryBE = GetElement<BorderEffectElement>("BE", false);
                return mEntryBE;
            }
            set => mEntryBE = SetElement("BE", false, null, value);
        }

        /// <summary>
        /// Gets or sets a set of four numbers describing the numerical differences between
        /// two rectangles: the Rect entry of the annotation and the actual boundaries of the
        /// underlying text (optional; PDF 1.6). See Figure 13 of PDF 1.7 for an example.
        /// </summary>
        public RectangleElement EntryRD
        {
            get
            {
                if (mEntryRD == null) mEntryRD = GetElement<RectangleElement>("RD", false);
                return mEntryRD;
            }
            set => mEntryRD = SetElement("RD", false, null, value);
        }

        /// <summary>
        /// Gets or sets a border style dictionary that shall specify the line width and
        /// dash pattern that is to be used in drawing the annotation’s border
        /// (optional; PDF 1.6).
        /// </summary>
        public BorderStyleElement EntryBS
        {
            get
            {
                if (mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>("BS", false);
                return mEntryBS;
            }
            set => mEntryBS = SetElement("BS", false, null, value);
        }

        /// <summary>
        /// Gets or sets a name specifying the line ending style that is to be used in drawing the
        /// callout line attached to the free text annotation. Valid values shall be None, Square,
        /// Circle, Diamond, OpenArrow, ClosedArrow, Butt, ROpenArrow, RClosedArrow, and Slash. For
        /// details, see Annex C (optional; PDF 1.6).
        /// </summary>
        public string EntryLE
        {
            get => GetName("LE");
            set => SetName("LE", value);
        }

        /// <exclude />
        public override void ClearCache()
        {
            // All four cached fields must be reset along with the base cache, so that reads after
            // an edit rewrap the current dictionary entries.
            base.ClearCache();
            mEntryCL = null;
            mEntryBE = null;
            mEntryRD = null;
            mEntryBS = null;
        }
    }
}
