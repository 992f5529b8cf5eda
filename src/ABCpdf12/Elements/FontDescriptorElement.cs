using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Provides an element wrapper to complete or modify existing structures wherever
    /// element was obtained.  For additional information refer to ISO 3200-1:2008(E) Section 9.8.
    /// </summary>
    public class FontDescriptorElement : Element
    {
        #region ** fields
        /// <summary>
        /// Only Validate reads this flag. When it is set, a missing FontBBox, Ascent, Descent or
        /// StemV is not reported, so the same descriptor class can check both Type 3 and other
        /// fonts.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mValidateAsType3Font;
        
        /// <summary>
        /// Cached wrapper for the font bounding box. It is filled lazily by the EntryFontBBox
        /// getter and reset by ClearCache, so it can go stale if the dictionary is changed through
        /// another path.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected RectangleElement mEntryFontBBox;

        /// <summary>
        /// Cached wrappers for the three embedded font program streams. The getters fetch these
        /// with the indirect flag set to true, unlike the bounding box and style entries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFontStreamElement mEntryFontFile;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFontStreamElement mEntryFontFile2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected EmbeddedFontStreamElement mEntryFontFile3;

        /// <summary>
        /// Cached wrappers for the Style and FD sub-dictionaries. They are held as plain Element
        /// because no more specific type is requested.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryStyle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryFD;

        /// <summary>
        /// Cached wrapper for the CIDSet stream. Like the font files, it is fetched with the
        /// indirect flag set to true.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected StreamElement mEntryCIDSet;

        #endregion

        #region ** ctor/dtor

        /// <summary>
        /// Initializes a new uninitialized instance.
        /// </summary>
        public FontDescriptorElement()
        {
            // New descriptors default to indirect objects. The relation constructor can override
            // this; the other constructors leave it as set here.
            Indirect = true;
        }

        /// <summary>
        /// Initializes a new instance with the given assignment values.
        /// </summary>
        /// <param name="atom">An Atom.</param>
        /// <param name="host">An indirect object host.</param>
        public FontDescriptorElement(Atom atom, IndirectObject host)
            : this()
        {
            // A false result from Assign means the atom is not a dictionary or the base rejected
            // it. The constructor turns that into an exception, so no half-initialized instance
            // escapes.
            if (!this.Assign(atom, host))
                throw new ArgumentException(am.bkh(-420744256));
        }

        /// <summary>
        /// Initializes a new instance with the given indirect object.  The
        /// object is checked for correct type, and exception is raised
        /// on mismatch.
        /// </summary>
        /// <param name="obj">An indirect object.</param>
        public FontDescriptorElement(IndirectObject obj)
            : this()
        {
            // An indirect object whose content is not a dictionary is rejected here rather than
            // failing later on entry access.
            if (!this.Assign(obj))
                throw new ArgumentException(am.bkh(-420744436));
        }

        /// <summary>
        /// Initializes a new instance with the containment hierarchy
        /// obtained from given relation, with default or specified creation
        /// options.
        /// </summary>
        /// <param name="relation">An element from a compatible document.</param>
        /// <param name="options">Creation options.</param>
        public FontDescriptorElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the explicit Indirect and Direct options change the flag. Default keeps the
            // indirect setting from the parameterless constructor.
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            // Only the relation's host is used, so the new atom belongs to the same document as
            // the relation.
            this.Create(relation.Host);
        }

        #endregion

        #region ** Element interface

        /// <summary>
        /// Initializes an element and its containment hierarchy to wrap given atom.
        /// This method will return false, if atom type is incompatible.  If specified
        /// atom is null, then a new atom is created, and all sub structures are initialized
        /// to or created recursively to default values. In this case the host argument
        /// must not be null.
        /// </summary>
        /// <param name="atom">An atom or null</param>
        /// <param name="host">A host or null if atom is not null.</param>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The base assignment runs first so that this.Atom is set before its type is tested.
            // Any non-dictionary atom yields false even when the base succeeded.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        /// <summary>
        /// Makes a deep copy of this object and its underlying structures.
        /// </summary>
        public override object Clone()
        {
            return Element.Clone(this, this.Indirect);
        }

        /// <summary>
        /// Adds this dictionary's required keys after the base ones. The list names the keys that
        /// Validate reports as missing; it does not reflect the Type 3 exceptions that Validate
        /// applies.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {
                    am.bkh(-420760090),
                    am.bkh(-420796195),
                    am.bkh(-420796212),
                    am.bkh(-420757625),
                    am.bkh(-420796360),
                    am.bkh(-420757546),
                    am.bkh(-420757565),
                    am.bkh(-420796370),
                    am.bkh(-420796386),
            });
        }

        /// <summary>
        /// Returns the PDF version that introduced an entry. Some values are OR'ed with
        /// PDF20Deprecated to mark entries deprecated in PDF 2.0. A key this class does not know
        /// keeps the value 0.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A non-zero version from the base class takes precedence, so inherited keys cannot be
            // redefined by the chain below.
            PDFVersion vers = base.GetEntryVersion(entry);
            if (vers != 0)
                return vers;
            if (entry == am.bkh(-420760090))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420743847))
                vers = PDFVersion.PDF15;
            else if (entry == am.bkh(-420796195))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420796212))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420757625))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420796360))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420757546))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420757565))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420796370))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420796386))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420796313))
                vers = PDFVersion.PDF15;
            else if (entry == am.bkh(-420796347))
                vers = PDFVersion.PDF15;
            else if (entry == am.bkh(-420796332))
                vers = PDFVersion.PDF15;
            else if (entry == am.bkh(-420796016))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420796030))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420795989))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420796406))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420796411))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420795924))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420796300))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420795908))
                vers = PDFVersion.PDF11;
            else if (entry == am.bkh(-420772667))
                vers = PDFVersion.PDF12;
            else if (entry == am.bkh(-420772424))
                vers = PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
            else if (entry == am.bkh(-420805351))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420795949))
                vers = PDFVersion.PDF10;
            else if (entry == am.bkh(-420795993))
                vers = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
            // Unknown keys fall through to 0, which callers can read as "not defined for this
            // dictionary".
            return vers;
        }

        /// <summary>
        /// Gets or sets whether the descriptor is validated as belonging to a Type 3 font.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ValidateAsType3Font { get { return mValidateAsType3Font; } set { mValidateAsType3Font = value; } }

        /// <summary>
        /// Checks each entry in turn. Every validation.Start call names the key that any following
        /// report refers to, so each report must stay directly after the Start for its own key.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false result stops validation of this element. The finally block still runs,
                // so Finish is always paired with this Start.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // This is set after the base validation. Sub-element checks below can then report
                // against this element's context, and the finally block clears it again.
                this.ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                string entryType = this.EntryType;
                if (entryType == null)
                    validation.ReportMissingRequiredEntry();
                // A null type has already been reported as missing above. It is excluded here so
                // that one absent value does not produce two reports.
                if (entryType != am.bkh(-420772656) && entryType != null)
                    validation.ReportIncorrectEntryValue(entryType);
                validation.Start(am.bkh(-420796195));
                if (this.EntryFontName == null)
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkh(-420796313));
                // Several entries are read only to select their key in the validation context. Any
                // exception thrown while reading one is caught and reported below.
                string entryFontFamily       = this.EntryFontFamily;
                validation.Start(am.bkh(-420796347));
                string entryFontStretch      = this.EntryFontStretch; 
                // An absent stretch is allowed. A present value must equal one of the nine listed
                // names, otherwise it is reported as an incorrect value.
                if (entryFontStretch != null
                    && entryFontStretch != am.bkh(-420796129)
                    && entryFontStretch != am.bkh(-420796118)
                    && entryFontStretch != am.bkh(-420796060)
                    && entryFontStretch != am.bkh(-420796048)
                    && entryFontStretch != am.bkh(-420796088)
                    && entryFontStretch != am.bkh(-420796160)
                    && entryFontStretch != am.bkh(-420743428)
                    && entryFontStretch != am.bkh(-420795716)
                    && entryFontStretch != am.bkh(-420796101))
                    validation.ReportIncorrectEntryValue(entryFontStretch);
                validation.Start(am.bkh(-420796332));
                int? entryFontWeight         = this.EntryFontWeight;
                validation.Start(am.bkh(-420796212));
                if (!this.EntryFlags.HasValue)
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkh(-420757625));
                RectangleElement entryFontBBox = this.EntryFontBBox;
                // A Type 3 font may omit the bounding box. Its structure is still validated
                // whenever it is present.
                if (entryFontBBox == null && !ValidateAsType3Font)
                    validation.ReportMissingRequiredEntry();
                if (entryFontBBox != null)
                    entryFontBBox.Validate(validation);
                validation.Start(am.bkh(-420796360));
                if (!this.EntryItalicAngle.HasValue)
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkh(-420757546));
                if (!this.EntryAscent.HasValue && !ValidateAsType3Font)
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkh(-420757565));
                if (!this.EntryDescent.HasValue && !ValidateAsType3Font)
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkh(-420796016));
                double? entryLeading         = this.EntryLeading;
                validation.Start(am.bkh(-420796370));
                double? entryCapHeight       = this.EntryCapHeight;
                validation.Start(am.bkh(-420796030));
                double? entryXHeight         = this.EntryXHeight;
                validation.Start(am.bkh(-420796386));
                if (!this.EntryStemV.HasValue && !ValidateAsType3Font)
                    validation.ReportMissingRequiredEntry();
                validation.Start(am.bkh(-420795989));
                double? entryStemH           = this.EntryStemH;
                validation.Start(am.bkh(-420796406));
                double? entryAvgWidth        = this.EntryAvgWidth;
                validation.Start(am.bkh(-420796411));
                double? entryMaxWidth        = this.EntryMaxWidth;
                validation.Start(am.bkh(-420795924));
                double? entryMissingWidth    = this.EntryMissingWidth;
                validation.Start(am.bkh(-420796300));
                EmbeddedFontStreamElement entryFontFile      = this.EntryFontFile;
                if (entryFontFile != null)
                {
                    // The font program streams and CIDSet must be indirect. Ref is null for a
                    // direct object, which is reported against this dictionary's context before
                    // the stream itself is validated.
                    if (entryFontFile.Ref == null && this.ValidationContext != null)
                        this.ValidationContext.ReportNotIndirectObject();
                    entryFontFile.Validate(validation);
                }
                validation.Start(am.bkh(-420795908));
                EmbeddedFontStreamElement entryFontFile2     = this.EntryFontFile2;
                if (entryFontFile2 != null)
                {
                    if (entryFontFile2.Ref == null && this.ValidationContext != null)
                        this.ValidationContext.ReportNotIndirectObject();
                    entryFontFile2.Validate(validation);
                }
                validation.Start(am.bkh(-420772667));
                EmbeddedFontStreamElement entryFontFile3     = this.EntryFontFile3;
                if (entryFontFile3 != null)
                {
                    if (entryFontFile3.Ref == null && this.ValidationContext != null)
                        this.ValidationContext.ReportNotIndirectObject();
                    entryFontFile3.Validate(validation);
                }
                validation.Start(am.bkh(-420772424)); 
                string entryCharSet          = this.EntryCharSet;
                validation.Start(am.bkh(-420805351));
                Element entryStyle           = this.EntryStyle; 
                if (entryStyle != null)
                    entryStyle.Validate(validation);
                validation.Start(am.bkh(-420743847)); 
                string entryLang             = this.EntryLang;
                validation.Start(am.bkh(-420795949));
                Element entryFD              = this.EntryFD; 
                if (entryFD != null)
                    entryFD.Validate(validation);
                validation.Start(am.bkh(-420795993));
                StreamElement entryCIDSet    = this.EntryCIDSet; 
                if (entryCIDSet != null)
                {
                    if (entryCIDSet.Ref == null && this.ValidationContext != null)
                        this.ValidationContext.ReportNotIndirectObject();
                    entryCIDSet.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported instead of rethrown, so one malformed entry does not
                // abort validation of the rest of the document.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish, so it never outlives this call, even on an
                // early return or an exception.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region ** Entries

        /// <summary>
        /// Required[PDF1.0]. (Required) The type of PDF object that this dictionary describes; shall be
        /// FontDescriptor for a font descriptor.
        /// </summary>
        public string EntryType
        {
            // Name-valued entries use GetName and SetName, while FontFamily and CharSet use the
            // string accessors. The value kinds must not be swapped, or the written object type
            // will change.
            get { return this.GetName(am.bkh(-420760090)); }
            set { this.SetName(am.bkh(-420760090), value); }
        }
        /// <summary>
        /// Required[PDF1.0]. (Required; shall be indirect in a PDF 1.0 file) The PostScript name of the font. This name
        /// shall be the same as the value of BaseFont in the font or CIDFont dictionary that refers to this font
        /// descriptor.
        /// </summary>
        public string EntryFontName
        {
            get { return this.GetName(am.bkh(-420796195)); }
            set { this.SetName(am.bkh(-420796195), value); }
        }
        /// <summary>
        /// Optional but strongly encouraged[PDF1.5]. (Optional) A byte string that specifies the preferred font
        /// family name. Although this entry is optional, its absence is likely to lead to the wrong font being
        /// chosen when substituting for the embedded font.
        /// </summary>
        public string EntryFontFamily
        {
            get { return this.GetString(am.bkh(-420796313)); }
            set { this.SetString(am.bkh(-420796313), value); }
        }
        /// <summary>
        /// Optional but strongly encouraged[PDF1.5]. (Optional) The font stretch value. It shall be one of the
        /// following names (in order from narrowest to widest):
        /// UltraCondensed, ExtraCondensed, Condensed, SemiCondensed, Normal, SemiExpanded, Expanded,
        /// ExtraExpanded or UltraExpanded. Although this entry is optional, its absence could lead to the wrong
        /// font being chosen when substituting for the embedded font.
        /// </summary>
        public string EntryFontStretch
        {
            get { return this.GetName(am.bkh(-420796347)); }
            set { this.SetName(am.bkh(-420796347), value); }
        }
        /// <summary>
        /// Optional but strongly encouraged[PDF1.5]. (Optional) The weight (thickness) component (see
        /// 9.6.2, "Font Management") of the fully-qualified font name or font specifier. The possible values are 100,
        /// 200, 300, 400, 500, 600, 700, 800, and 900, where each number indicates a weight that is at least as dark
        /// as its predecessor. A value of 400 shall indicate a normal weight; 700 shall indicate bold.
        /// Although this entry is optional, its absence could lead to the wrong font being chosen when
        /// substituting for the embedded font.
        /// </summary>
        public int? EntryFontWeight { get { return this.GetNum(am.bkh(-420796332)); } set { SetNum(am.bkh(-420796332), value); } }
        /// <summary>
        /// Required[PDF1.0]. (Required; shall be indirect in a PDF 1.0 file) A collection of flags defining various
        /// characteristics of the font. See Table 123.
        /// </summary>
        public int? EntryFlags { get { return this.GetNum(am.bkh(-420796212)); } set { SetNum(am.bkh(-420796212), value); } }
        /// <summary>
        /// Required unless the font is a Type 3 font[PDF1.0]. (Required, except for Type 3 fonts; shall be indirect in a
        /// PDF 1.0 file) A rectangle (see 7.9.5, "Rectangles"), expressed in the glyph
        /// coordinate system, specifying the font bounding box. This is the smallest rectangle enclosing the shape
        /// that would result if all of the glyphs of the font were placed with their origins coincident. The font
        /// bounding box shall be large enough to enclose any glyph from the font even if the glyph shape extends
        /// beyond the glyph’s advance width.
        /// </summary>
        public RectangleElement EntryFontBBox { get { if (mEntryFontBBox == null) mEntryFontBBox = base.GetElement<RectangleElement>(am.bkh(-420757625), false, null); return mEntryFontBBox; } set { mEntryFontBBox = base.SetElement<RectangleElement>(am.bkh(-420757625), false, null, value); } }
        /// <summary>
        /// Required[PDF1.0]. (Required; shall be indirect in a PDF 1.0 file) The angle, expressed in degrees
        /// counterclockwise from the vertical, of the dominant vertical strokes of the font. (For example, the 9-o’clock
        /// position is 90 degrees, and the 3-o’clock position is –90 degrees.)
        /// The value shall be negative for fonts that slope to the right, as almost all italic fonts do.
        /// </summary>
        public double? EntryItalicAngle { get { return this.GetReal(am.bkh(-420796360)); } set { SetReal(am.bkh(-420796360), value); } }
        /// <summary>
        /// Required unless the font is a Type 3 font[PDF1.0]. (Required, except for Type 3 fonts; shall be indirect in a
        /// PDF 1.0 file; optional otherwise) The maximum height above the baseline reached by glyphs in this font,
        /// excluding the height of glyphs for accented characters.
        /// </summary>
        public double? EntryAscent { get { return this.GetReal(am.bkh(-420757546)); } set { SetReal(am.bkh(-420757546), value); } }
        /// <summary>
        /// Required unless the font is a Type 3 font[PDF1.0]. (Required, except for Type 3 fonts; shall be indirect in a
        /// PDF 1.0 file; optional otherwise) The maximum depth below the baseline reached by glyphs in this font,
        /// excluding the depth of glyphs for accented characters or glyphs for characters such as Q and y that have
        /// exceptional descenders. The value is a negative number.
        /// </summary>
        public double? EntryDescent { get { return this.GetReal(am.bkh(-420757565)); } set { SetReal(am.bkh(-420757565), value); } }
        /// <summary>
        /// Not used[PDF1.0]. (Optional; shall be indirect in a PDF 1.0 file) The spacing between baselines of
        /// consecutive lines of text.
        /// Default value: 0.
        /// </summary>
        public double? EntryLeading { get { return this.GetReal(am.bkh(-420796016)); } set { SetReal(am.bkh(-420796016), value); } }
        /// <summary>
        /// Required unless the font is a Type 3 font[PDF1.0]. (Required for fonts that have Latin characters,
        /// except for Type 3 fonts; shall be indirect in a PDF 1.0 file) The vertical coordinate of the top of flat
        /// capital letters, measured from the baseline.
        /// </summary>
        public double? EntryCapHeight { get { return this.GetReal(am.bkh(-420796370)); } set { SetReal(am.bkh(-420796370), value); } }
        /// <summary>
        /// Optional[PDF1.0]. (Optional; shall be indirect in a PDF 1.0 file) The
        /// font’s x height: the vertical coordinate of the top of flat nonascending lowercase letters (like the x in
        /// Times-Roman)
        /// measured from the baseline.
        /// </summary>
        public double? EntryXHeight { get { return this.GetReal(am.bkh(-420796030)); } set { SetReal(am.bkh(-420796030), value); } }
        /// <summary>
        /// Required unless the font is a Type 3 font[PDF1.0]. (Required, except for Type 3 fonts; shall be indirect
        /// in a PDF 1.0 file) The thickness, measured horizontally, of the dominant
        /// vertical stems of glyphs in the font. Value of zero shall mean that glyphs are drawn without vertical
        /// stems.
        /// </summary>
        public double? EntryStemV { get { return this.GetReal(am.bkh(-420796386)); } set { SetReal(am.bkh(-420796386), value); } }
        /// <summary>
        /// Not used[PDF1.0]. (Optional; shall be indirect in a PDF 1.0 file) The thickness, measured vertically, of the
        /// dominant horizontal stems of glyphs in the font.
        /// Default value: 0.
        /// </summary>
        public double? EntryStemH { get { return this.GetReal(am.bkh(-420795989)); } set { SetReal(am.bkh(-420795989), value); } }
        /// <summary>
        /// Not used[PDF1.0]. (Optional; shall be indirect in a PDF 1.0 file) The average width of glyphs in the font.
        /// </summary>
        public double? EntryAvgWidth { get { return this.GetReal(am.bkh(-420796406)); } set { SetReal(am.bkh(-420796406), value); } }
        /// <summary>
        /// Not used[PDF1.0]. (Optional; shall be indirect in a PDF 1.0 file) The maximum width of glyphs
        /// in the font.
        /// </summary>
        public double? EntryMaxWidth { get { return this.GetReal(am.bkh(-420796411)); } set { SetReal(am.bkh(-420796411), value); } }
        /// <summary>
        /// Not used[PDF1.0]. (Optional; shall be indirect in a PDF 1.0 file) The width to use for character codes
        /// whose widths are not specified in a font dictionary’s Widths array. This shall have a predictable effect
        /// only if all such codes map to glyphs whose actual width are the same as the value of the MissingWidth
        /// entry. (This is particularly useful for monospaced fonts and for certain Type 3 fonts that have no
        /// Widths array.)
        /// Default value: 0.
        /// </summary>
        public double? EntryMissingWidth { get { return this.GetReal(am.bkh(-420795924)); } set { SetReal(am.bkh(-420795924), value); } }
        /// <summary>
        /// Optional[PDF1.0]. (Optional) A stream containing a Type 1 font program (see 9.9).
        /// </summary>
        public EmbeddedFontStreamElement EntryFontFile { get { if (mEntryFontFile == null) mEntryFontFile = base.GetElement<EmbeddedFontStreamElement>(am.bkh(-420796300), true, null); return mEntryFontFile; } set { mEntryFontFile = base.SetElement<EmbeddedFontStreamElement>(am.bkh(-420796300), true, null, value); } }
        /// <summary>
        /// Optional[PDF1.1]. (Optional; PDF 1.1) A stream containing a TrueType font program (see 9.9).
        /// </summary>
        public EmbeddedFontStreamElement EntryFontFile2 { get { if (mEntryFontFile2 == null) mEntryFontFile2 = base.GetElement<EmbeddedFontStreamElement>(am.bkh(-420795908), true, null); return mEntryFontFile2; } set { mEntryFontFile2 = base.SetElement<EmbeddedFontStreamElement>(am.bkh(-420795908), true, null, value); } }
        /// <summary>
        /// Optional[PDF1.2]. (Optional) A stream containing a font program (see 9.9) whose format is specified by the
        /// Subtype entry in the stream dictionary (see Table 126).
        /// </summary>
        public EmbeddedFontStreamElement EntryFontFile3 { get { if (mEntryFontFile3 == null) mEntryFontFile3 = base.GetElement<EmbeddedFontStreamElement>(am.bkh(-420772667), true, null); return mEntryFontFile3; } set { mEntryFontFile3 = base.SetElement<EmbeddedFontStreamElement>(am.bkh(-420772667), true, null, value); } }
        /// <summary>
        /// Optional[PDF1.1]. (Optional; PDF 1.1; strongly recommended for embedded fonts; shall be an indirect
        /// object in a PDF 1.0 file) A string listing the character names defined in a font subset. The names in
        /// this string shall be in PDF syntax—that is, each name preceded by a slash (/). The names may appear
        /// in any order. The name .notdef shall be omitted (see 9.6.6.1, "General").
        /// </summary>
        public string EntryCharSet { get { return this.GetString(am.bkh(-420772424)); } set { this.SetString(am.bkh(-420772424), value); } }
        /// <summary>
        /// Optional[PDF1.0]. (Optional) A dictionary containing entries that describe the style of the glyphs in
        /// the font (see 9.8.3, "Style").
        /// </summary>
        public Element EntryStyle { get { if (mEntryStyle == null) mEntryStyle = base.GetElement<Element>(am.bkh(-420805351), false, null); return mEntryStyle; } set { mEntryStyle = base.SetElement<Element>(am.bkh(-420805351), false, null, value); } }
        /// <summary>
        /// Optional[PDF1.5]. (Optional) A name specifying the language of the font, which may be used for glyph
        /// selection (see 9.10.3, "Glyph Selection in OpenType Fonts").
        /// </summary>
        public string EntryLang { get { return this.GetName(am.bkh(-420743847)); } set { this.SetName(am.bkh(-420743847), value); } }
        /// <summary>
        /// Optional[PDF1.0]. (Optional; CIDFonts only) A dictionary whose keys identify classes of glyphs in a
        /// CIDFont and whose values are dictionaries overriding the corresponding entries of this font descriptor
        /// for that class of glyphs.
        /// </summary>
        public Element EntryFD { get { if (mEntryFD == null) mEntryFD = base.GetElement<Element>(am.bkh(-420795949), false, null); return mEntryFD; } set { mEntryFD = base.SetElement<Element>(am.bkh(-420795949), false, null, value); } }
        /// <summary>
        /// Optional[PDF1.0; deprecated in PDF 2.0]. (Optional; CIDFonts only; shall be an indirect object) A
        /// stream identifying which CIDs are present in the embedded font file.
        /// </summary>
        public StreamElement EntryCIDSet { get { if (mEntryCIDSet == null) mEntryCIDSet = base.GetElement<StreamElement>(am.bkh(-420795993), true, null); return mEntryCIDSet; } set { mEntryCIDSet = base.SetElement<StreamElement>(am.bkh(-420795993), true, null, value); } }
        #endregion

        #region ** Cached Entries
        /// <summary>
        /// Internal.Clears the underlying element's cache.
        /// </summary>
        public override void ClearCache()
        {
            // The base cache is cleared first, then every lazily cached sub-element. This forces
            // the next getter call to re-read from the underlying dictionary.
            base.ClearCache();
            this.mEntryFontBBox = null;
            this.mEntryFontFile = null;
            this.mEntryFontFile2 = null;
            this.mEntryFontFile3 = null;
            this.mEntryStyle = null;
            this.mEntryFD = null;
            this.mEntryCIDSet = null;
        }
        #endregion
    }
}
