using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Typed view of a Type1 or MMType1 font dictionary; the standard fonts named in Validate are
    /// exempt from the metric and descriptor checks.
    /// </summary>
    public class Type1FontElement : FontElement
    {
        #region Constructor
        public Type1FontElement() : base()
        {
            // Font dictionaries default to indirect; the relation constructor can still override
            // this through its options.
            Indirect = true;
        }

        public Type1FontElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("atom is incompatible with the Type1FontElement type"); }
        public Type1FontElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("obj is incompatible with the Type1FontElement type"); }
        public Type1FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only the Indirect and Direct options change the default set in the parameterless
            // constructor.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion
        #region Methods
        #region Clone

        /// <summary>
        /// Creates a copy of this Element object.
        /// </summary>
        /// <returns>The new instance.</returns>
        /// <remarks>
        /// <para>If the <strong>Element</strong> object is part of a document
        /// its content will be copied too, unless it is a
        /// resource&#8212;in which case a reference will exist to the
        /// original copy.</para>
        /// </remarks>

        public override object Clone()
        {
            // Passes the current Indirect flag so the copy keeps the placement of the source.
            return Element.Clone(this, Indirect);
        }
        #endregion

        #region GetRequiredEntries

        /// <exclude />
        /// <summary>
        /// Compiles a New list of the required entries.
        /// </summary>
        /// <param name="entries">An instance of a <strong>IList</strong>.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The list names FirstChar, LastChar, Widths and FontDescriptor without the standard
            // font exemption that Validate applies.
            entries.AddRange(new string[] {"Type","Subtype","Name","BaseFont","FirstChar","LastChar","Widths","FontDescriptor"});
        }

        #endregion

        #region GetEntryVersion

        /// <exclude />
        /// <summary>
        /// Determines the version number of a given entry.
        /// </summary>
        /// <remarks>
        /// <para>This is a useful method to get a quick overview the Version 
        /// the entries of the object.</para>
        /// </remarks>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var retval = base.GetEntryVersion(entry);
            // Base versions win; the switch only answers for entries the base reports as None.
            if (retval != PDFVersion.None) return retval;
            switch (entry)
            {
                case "Encoding": return PDFVersion.PDF10; //SaP
                case "FirstChar": return PDFVersion.PDF10; //SP
                case "FontDescriptor": return PDFVersion.PDF10; //SP
                case "LastChar": return PDFVersion.PDF10; //SP
                // Name is flagged as obsolescent in 1.7 and deprecated in 2.0 while still dating
                // from 1.0.
                case "Name": return PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated | PDFVersion.PDF10; //SP
                case "Subtype": return PDFVersion.PDF10; //SP
                case "ToUnicode": return PDFVersion.PDF12; //SP
                case "Type": return PDFVersion.PDF10; //SP
                case "Widths": return PDFVersion.PDF10; //SaP
                case "BaseFont": return PDFVersion.PDF10; //SaP
            }
            return retval;
        }
        #endregion

        #region Validate
        /// <exclude />
        /// <summary>
        /// Validates the <strong>Element</strong> object against
        /// the PDF specification in order to identify missing, incorrect,
        /// or redundant entries.
        /// </summary>
        /// <param name="validation">An instance of the
        /// <strong>Validation</strong> object.</param>

        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start skips the checks, while the finally block still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");

                var type = this.EntryType;
                // Unlike the halftone types, a missing Type is reported here, and the switch then
                // ignores the null.
                if (type == null) validation.ReportMissingRequiredEntry();
                switch (type)
                {
                    case "Font":
                        break;

                    case null:
                        break;

                    default:
                        validation.ReportIncorrectEntryValue(type);
                        break;
                }
                validation.Start("Subtype");

                var subtype = this.EntrySubtype;
                if (subtype == null) validation.ReportMissingRequiredEntry();
                // Both Type1 and MMType1 are accepted; any other present subtype is reported.
                switch (subtype)
                {
                    case "Type1":
                        break;

                    case "MMType1":
                        break;

                    case null:
                        break;

                    default:
                        validation.ReportIncorrectEntryValue(subtype);
                        break;
                }
                validation.Start("Name");

                // Read only to run the getter inside its scope; Name is neither required nor
                // checked.
                var name = this.EntryName;
                validation.Start("BaseFont");

                var baseFont = this.EntryBaseFont;
                if (baseFont == null) validation.ReportMissingRequiredEntry();
                // Set when BaseFont matches one of the names below, which turns off the missing
                // entry reports for FirstChar, LastChar, Widths and FontDescriptor.
                bool exclude = false; //excluding the standard fonts;
                // The match is exact and case sensitive, so any other spelling of a font name
                // still gets the full checks.
                switch (baseFont)
                {
                    case "Courier-Oblique":
                    case "Courier-BoldOblique":
                    case "Helvetica":
                    case "Helvetica-Bold":
                    case "Helvetica-BoldOblique":
                    case "Helvetica-Oblique":
                    case "Courier":
                    case "Courier-Bold":
                    case "Times-Roman":
                    case "Times-Bold":
                    case "Times-BoldItalic":
                    case "Times-Italic":
                    case "Symbol":
                    case "ZapfDingbats":
                        exclude = true;
                        break;
                }
                validation.Start("FirstChar");

                var firstChar = this.EntryFirstChar;
                // A standard font with no FirstChar produces no report.
                if (firstChar == null && !exclude) validation.ReportMissingRequiredEntry();
                validation.Start("LastChar");

                var lastChar = this.EntryLastChar;
                if (lastChar == null && !exclude) validation.ReportMissingRequiredEntry();
                validation.Start("Widths");

                var list = this.EntryWidths;
                if (list == null && !exclude) validation.ReportMissingRequiredEntry();
                if (list != null)
                {
                    // Each width is read but not range checked; the loop only makes the array
                    // accessors run under this validation context.
                    var count = list.Count;

                    try
                    {
                        // Relies on mEntryWidths being set by the EntryWidths getter above, which
                        // it is whenever the list is not null.
                        mEntryWidths.ValidationContext = ValidationContext;

                        for (var i = 0; i < count; i++)
                        {
                            var width = list[i];
                        }
                    }
                    finally
                    {
                        // Cleared in finally so the array does not keep a context after validation
                        // ends.
                        mEntryWidths.ValidationContext = null;
                    }
                }
                validation.Start("FontDescriptor");

                var element = this.EntryFontDescriptor;
                if (element == null && !exclude) validation.ReportMissingRequiredEntry();
                if (element != null)
                {
                    // A direct FontDescriptor is reported as not indirect but is still validated.
                    if (element.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    element.Validate(validation);
                }
                validation.Start("Encoding");

                var encoding = this.EntryEncoding;
                // A name value must be one of the three listed names; a dictionary value is only
                // validated by the call below.
                if (encoding != null && encoding.Atom is NameAtom)
                {
                    var encodingName = ((NameAtom)encoding.Atom).Text;
                    switch (encodingName)
                    {
                        case "MacRomanEncoding":
                            break;

                        case "MacExpertEncoding":
                            break;

                        case "WinAnsiEncoding":
                            break;

                        case null:
                            break;

                        default:
                            validation.ReportIncorrectEntryValue(encodingName);
                            break;
                    }
                }
                // Runs for both name and dictionary forms after the name check.
                if (encoding != null && encoding != null) encoding.Validate(validation);
                validation.Start("ToUnicode");

                var stream = this.EntryToUnicode;
                if (stream != null)
                {
                    // A direct ToUnicode stream is reported but is still validated.
                    if (stream.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    stream.Validate(validation);
                }
            }
            catch (Exception e)
            {
                // Exceptions while reading entries are recorded against this element and do not
                // propagate.
                validation.ReportException(this, e);
            }
            finally
            {
                // Cleared in finally so later reads do not report into a finished Validation.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #endregion
        #region Properties
        #region Subtype
        /// <remarks>
        /// <para>
        /// This is a required entry.
        /// </para>
        /// <para>
        /// Type3 fonts have a slightly different structure.
        /// </para>
        /// </remarks>

        public string EntrySubtype
        {
            get { return GetName("Subtype"); }
            set { SetName("Subtype", value); }
        }
        #endregion

        #region Name
        /// <remarks>
        /// <para>
        /// This is an optional entry.
        /// </para>
        /// <para>
        /// (Maintained for compatibility only. This entry should not
        /// be used. A viewer application should determine a substitute
        /// font without recourse to this property. The font may be located
        /// by means of external references specified via DID.
        /// For more information, see Private Data in PDF32000_2008.)
        /// </para>
        /// </remarks>

        public string EntryName
        {
            get { return GetName("Name"); }
            set { SetName("Name", value); }
        }
        #endregion

        #region BaseFont
        /// <remarks>
        /// <para>
        /// This is a required entry.
        /// </para>
        /// </remarks>

        public string EntryBaseFont
        {
            get { return GetName("BaseFont"); }
            set { SetName("BaseFont", value); }
        }
        #endregion

        #region FirstChar
        /// <remarks>
        /// <para>
        /// This is a required entry except for the 14 standard fonts.
        /// </para>
        /// <para>
        /// The first character code defined in the font's Widths array
        /// </para>
        /// </remarks>

        public int? EntryFirstChar
        {
            get { return GetNum("FirstChar"); }
            set { SetNum("FirstChar", value); }
        }
        #endregion

        #region LastChar
        /// <remarks>
        /// <para>
        /// This is a required entry except for the 14 standard fonts.
        /// </para>
        /// <para>
        /// The last character code defined in the font's Widths array
        /// </para>
        /// </remarks>

        public int? EntryLastChar
        {
            get { return GetNum("LastChar"); }
            set { SetNum("LastChar", value); }
        }
        #endregion

        #region Widths
        /// <remarks>
        /// <para>
        /// This is a required entry except for the 14 standard fonts.
        /// </para>
        /// <para>
        /// An array of (LastChar- FirstChar + 1) widths, each
        /// element being the glyph width for the
        /// character code that equals FirstChar plus the array index.
        /// For character codes outside the range FirstChar to LastChar,
        /// the value of MissingWidth from the FontDescriptor entry for
        /// this font shall be used. The glyph widths shall be measured
        /// in units in which 1000 units correspond to 1 unit in text space.
        /// These widths shall be consistent with the actual widths given
        /// in the font program.
        /// </para>
        /// </remarks>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryWidths;

        /// <summary>
        /// The list is cached; setting it writes through the Widths array and replaces the cached
        /// element.
        /// </summary>
        public IList<double> EntryWidths
        {
            get
            {
                // Returns null when Widths is absent, and the getter repeats the lookup each time
                // until it exists.
                if (mEntryWidths == null) mEntryWidths = GetAtomicArrayElement<double>("Widths", false, AtomicTypes.Numbers);
                return mEntryWidths;
            }
            set { mEntryWidths = SetAtomicArrayElement("Widths", AtomicTypes.Numbers, mEntryWidths, value); }
        }
        #endregion

        #region FontDescriptor
        /// <remarks>
        /// <para>
        /// This is a required entry except for the 14 standard fonts.
        /// </para>
        /// <para>
        /// A font library is normally embedded in a PDF file as a stream.
        /// However, one of the 14 standard fonts, shall be named as an
        /// option to FontDescriptor, and no Font Descriptor is required for
        /// the stadard fonts.
        /// </para>
        /// </remarks>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FontDescriptorElement mEntryFontDescriptor;

        public FontDescriptorElement EntryFontDescriptor
        {
            get
            {
                // Read with the indirect flag set, matching the check in Validate that reports a
                // direct FontDescriptor.
                if (mEntryFontDescriptor == null) mEntryFontDescriptor = GetElement<FontDescriptorElement>("FontDescriptor", true, null);
                return mEntryFontDescriptor;
            }
            set { mEntryFontDescriptor = SetElement("FontDescriptor", true, null, value); }
        }
        #endregion

        #region Encoding
        /// <remarks>
        /// <para>
        /// This is an optional entry.
        /// </para>
        /// <para>
        /// (Optional) The encoding of a truetype font can be specified either
        /// by an entry in the font dictionary or within the font program
        /// </para>
        /// </remarks>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryEncoding;

        public Element EntryEncoding
        {
            get
            {
                // Cached after the first lookup; ClearCache resets it.
                if (mEntryEncoding == null)
                {
                    var atom = DictAtom["Encoding"];
                    // Resolved so that a reference to a name is still treated as a name, while the
                    // unresolved atom is kept for the wrapper.
                    var resolved = Host.Resolve(atom);

                    if (resolved != null)
                    {
                        // A name value is wrapped as a plain Element and any other value is read
                        // as an EncodingElement.
                        if (resolved is NameAtom) mEntryEncoding = new Element(atom, Host);
                        else mEntryEncoding = GetElement<EncodingElement>("Encoding", false, null);
                    }
                }
                return mEntryEncoding;
            }
            set
            {
                // The name test comes first; a name-valued Element is stored as given rather than
                // as an encoding dictionary.
                if (value != null && value.Atom is NameAtom) mEntryEncoding = SetElement("Encoding", false, ElementFactories.AutodetectFactory, value);
                else if (value is EncodingElement) mEntryEncoding = SetElement("Encoding", false, null, value as EncodingElement);
                else if (value != null) mEntryEncoding = SetElement("Encoding", false, ElementFactories.AutodetectFactory, value);
                else mEntryEncoding = SetElement("Encoding", false, null, null);
            }
        }
        #endregion

        #region ToUnicode
        /// <remarks>
        /// <para>
        /// This is an optional entry.
        /// </para>
        /// <para>
        /// A stream containing a CMap file that maps character codes to
        /// Unicode values. NOTE 7 Beginning with PDF 1.4, this stream can
        /// map single-byte character codes to multi character strings.
        /// See 9.10 PDF32000_2008, for information about extending
        /// ToUnicode CMaps and this feature.
        /// </para>
        /// </remarks>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected StreamElement mEntryToUnicode;

        public StreamElement EntryToUnicode
        {
            get
            {
                // Read with the indirect flag set, matching the check in Validate that reports a
                // direct ToUnicode stream.
                if (mEntryToUnicode == null) mEntryToUnicode = GetElement<StreamElement>("ToUnicode", true, null);
                return mEntryToUnicode;
            }
            set { mEntryToUnicode = SetElement("ToUnicode", true, null, value); }
        }
        #endregion
        #endregion
        #region ClearCache
        /// <summary>
        /// All four cached entry elements are dropped so the next reads reflect the current
        /// dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryWidths = null;
            mEntryFontDescriptor = null;
            mEntryEncoding = null;
            mEntryToUnicode = null;
        }
        #endregion
    }
}
