namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;

    /// <summary>
    /// Represents a 'CIDFont' dictionary entries of which are defined in the PDF reference.
    /// </summary>
    /// <remarks>
    /// The dictionary represents a font whose glyph selection is based on character identifiers (cid or 'CID'). In contrast to 'Type1Font' and 'MMType1Font', the glyph descriptions in a CIDFont are indexed by CIDs. This allows a font that represents character glyphs in a non-Latin writing system to be organized according to CIDs (or CID-keyed), rather than by a different character code chosen arbitrarily by font developers. CIDs simplify the development of CIDFonts and provide a basis for transformable CIDFonts.
    /// CIDFonts do not contain a built-in encoding. Instead, the association between CIDs and glyph descriptions in the font is defined by a separate <see cref="CMapStreamElement"/> object, which can specify an encoding for a multiple-byte code or a transformation of CIDs.
    /// </remarks>
    public class CIDFontElement : FontElement
    {
        #region Internal

        /// <summary>
        /// Create an empty <see cref="CIDFontElement"/>.
        /// </summary>
        public CIDFontElement()
        {
            // A CIDFont dictionary defaults to being written as an indirect object; the
            // relationship constructor can override this through its options.
            this.Indirect = true;
        }

        /// <summary>
        /// Create a <see cref="CIDFontElement"/> given an atom a host (mandatory).
        /// </summary>
        /// <param name="atom">An atom to assign from.</param>
        /// <param name="host">The host document.</param>
        public CIDFontElement(Atom atom, IndirectObject host) : this()
        {
            // Assign returns false rather than throwing when the atom is of the wrong kind, so the
            // constructor turns that into an exception to avoid handing back a half-built element.
            if (!this.Assign(atom, host))
                throw new ArgumentException(kAssignFromDifferentType);
        }

        /// <summary>
        /// Create a <see cref="CIDFontElement"/> from an indirect object.
        /// </summary>
        /// <param name="obj">The source indirect object.</param>
        public CIDFontElement(IndirectObject obj) : this()
        {
            if (!this.Assign(obj))
                throw new ArgumentException(kAssignFromObjectOfDiffType);
        }

        /// <summary>
        /// Create a <see cref="CIDFontElement"/> from a relationship.
        /// </summary>
        /// <param name="relation">An existing element in a hierarchy on which to base the new instance.</param>
        /// <param name="options">Control how the new item is created.</param>
        /// <remarks>Use options to control whether the created instance has a direct or indirect relationship to the given element. The default is indirect.</remarks>
        public CIDFontElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only explicit Indirect or Direct options change the flag; CreationOptions.Default
            // keeps the indirect setting from the parameterless constructor.
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            // Only the host of the relation is used, so the new dictionary lives in the same
            // document but is not attached to the relation as an entry.
            this.Create(relation.Host);
        }

        /// <summary>
        /// Copy an element and everything it contains. 
        /// </summary>
        /// <remarks>This is as 'Deep' a clone as you can get. The new element is not tied to any parent.</remarks>
        public override object Clone()
        {
            // The clone keeps the current Indirect setting, so a direct font stays direct in the
            // copy.
            return Element.Clone<CIDFontElement>(this, this.Indirect);
        }
        #endregion

        #region Validation

        /// <summary>
        /// Get required entries as indicated by the PDF reference.
        /// </summary>
        /// <param name="entries">The list of required entries (collect them here).</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // These names must match the entries that Validate reports as missing; if a required
            // check is added there, add the name here too.
            entries.AddRange(new string[] { @"Type", @"Subtype", @"BaseFont", @"CIDSystemInfo", @"FontDescriptor" });
        }

        /// <summary>
        /// Find the PDF version in which an entry was introduced.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            // Entries the base class already knows take precedence, so a base version is never
            // overridden by this table.
            if (result != PDFVersion.PDF00)
                return result;

            // A null entry is treated as an empty name, which matches no case and falls through to
            // the base result.
            switch (entry ?? string.Empty)
            {
                case @"Type": return PDFVersion.PDF10;
                case @"Subtype": return PDFVersion.PDF10;
                case @"BaseFont": return PDFVersion.PDF10;
                case @"CIDSystemInfo": return PDFVersion.PDF10;
                case @"FontDescriptor": return PDFVersion.PDF10;
                case @"DW": return PDFVersion.PDF10;
                case @"W": return PDFVersion.PDF10;
                case @"DW2": return PDFVersion.PDF10;
                case @"W2": return PDFVersion.PDF10;
                case @"CIDToGIDMap": return PDFVersion.PDF10;
            }

            // Here result is still PDF00, which marks an entry that neither this class nor its
            // base recognises.
            return result;
        }

        /// <summary>
        /// Validate the element.
        /// </summary>
        /// <param name="validation">Indicate problems here.</param>
        /// <remarks>
        /// This non-static method will check the validity of the element, logging any abnormalities through the `Validation` class.
        /// If any internal elements are invalid, the method will call validation.RegisterFail() to indicate that the element is invalid.  Sub-elements will be validated by calling <see cref="Element.Validate(Validation)"/>.
        /// </remarks>
        /// <seealso cref="Element.Validate(Validation)"/>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be validated again, for example
                // when it was already visited, which guards against reference cycles. Finish in
                // the finally block still runs on this early return.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // ValidationContext is set only after base validation, so checks inside the base
                // class run without it; it is cleared in the finally block.
                this.ValidationContext = validation;

                // Each Start call names the entry that later Report calls are attributed to, so a
                // Report must follow the matching Start and come before the next one.
                validation.Start(@"Type");
                {
                    string entryType = this.EntryType;
                    if (entryType == null)
                        validation.ReportMissingRequiredEntry();
                    else if (entryType == @"Font")
                    {
                    }
                    else
                        validation.ReportIncorrectEntryValue(entryType);
                }

                validation.Start(@"Subtype");
                {
                    // Only the two CID font subtypes are accepted; any other name is reported as
                    // an incorrect value.
                    string entrySubtype = this.EntrySubtype;
                    if (entrySubtype == null)
                        validation.ReportMissingRequiredEntry();
                    else if (entrySubtype == @"CIDFontType0")
                    {
                    }
                    else if (entrySubtype == @"CIDFontType2")
                    {
                    }
                    else
                        validation.ReportIncorrectEntryValue(entrySubtype);
                }

                validation.Start(@"BaseFont");
                {
                    string entryBaseFont = this.EntryBaseFont;
                    if (entryBaseFont == null)
                        validation.ReportMissingRequiredEntry();
                }

                validation.Start(@"CIDSystemInfo");
                {
                    CIDSystemInfoElement entryCIDSystemInfo = this.EntryCIDSystemInfo;
                    if (entryCIDSystemInfo == null)
                        validation.ReportMissingRequiredEntry();
                    // The nested CIDSystemInfo dictionary is validated in the same pass, so its
                    // own reports appear under this font.
                    if (entryCIDSystemInfo != null)
                        entryCIDSystemInfo.Validate(validation);
                }

                validation.Start(@"FontDescriptor");
                {
                    FontDescriptorElement entryFontDescriptor = this.EntryFontDescriptor;
                    if (entryFontDescriptor == null)
                        validation.ReportMissingRequiredEntry();
                    if (entryFontDescriptor != null)
                    {
                        // The font descriptor must be stored as an indirect object; a direct
                        // dictionary is reported but still validated.
                        if (entryFontDescriptor.Ref == null && this.ValidationContext != null)
                            this.ValidationContext.ReportNotIndirectObject();
                        entryFontDescriptor.Validate(validation);
                    }
                }

                validation.Start(@"DW");
                {
                    // DW is read only so that it is parsed; no value range is checked.
                    int? entryDW = this.EntryDW;
                }

                validation.Start(@"W");
                {
                    ArrayElement<Element> entryW = this.EntryW;
                    if (entryW != null)
                    {
                        int sc = entryW.Count;
                        try
                        {
                            // The array borrows this font's context only for the length of the
                            // loop, and the finally block detaches it even if an item throws.
                            this.mEntryW.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < sc; ++i)
                            {
                                Element eEntryW = entryW[i];
                                if (eEntryW != null)
                                    eEntryW.Validate(validation);
                            }
                        }
                        finally
                        {
                            this.mEntryW.ValidationContext = null;
                        }
                    }
                }

                validation.Start(@"DW2");
                {
                    IList<double> entryDW2 = this.EntryDW2;
                    if (entryDW2 != null)
                    {
                        int sc = entryDW2.Count;
                        // DW2 must hold exactly two numbers. A wrong count is reported, but the
                        // loop still reads every value that is present.
                        if (sc != 2)
                            validation.ReportIncorrectNumberOfEntries(2, sc);
                        try
                        {
                            this.mEntryDW2.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < sc; ++i)
                            {
                                double eEntryDW2 = entryDW2[i];
                            }
                        }
                        finally
                        {
                            this.mEntryDW2.ValidationContext = null;
                        }
                    }
                }

                validation.Start(@"W2");
                {
                    ArrayElement<Element> entryW2 = this.EntryW2;
                    if (entryW2 != null)
                    {
                        int sc = entryW2.Count;
                        try
                        {
                            this.mEntryW2.ValidationContext = this.ValidationContext;
                            for (int i = 0; i < sc; ++i)
                            {
                                Element eEntryW2 = entryW2[i];
                                if (eEntryW2 != null)
                                    eEntryW2.Validate(validation);
                            }
                        }
                        finally
                        {
                            this.mEntryW2.ValidationContext = null;
                        }
                    }
                }

                validation.Start(@"CIDToGIDMap");
                {
                    Element entryCIDToGIDMap = this.EntryCIDToGIDMap;
                    // A name value is accepted only if it is Identity; a stream value skips this
                    // check and is validated below.
                    if (entryCIDToGIDMap != null && entryCIDToGIDMap.Atom is NameAtom)
                    {
                        string eCIDToGIDMapValue = ((NameAtom)entryCIDToGIDMap.Atom).Text;
                        if (eCIDToGIDMapValue == @"Identity")
                        {
                        }
                        else if (eCIDToGIDMapValue != null)
                            validation.ReportIncorrectEntryValue(eCIDToGIDMapValue);
                    }
                    // When the value is a name, Element may not be IValidatable, in which case
                    // only the name check above applies.
                    if (entryCIDToGIDMap != null && entryCIDToGIDMap is IValidatable)
                        ((IValidatable)entryCIDToGIDMap).Validate(validation);
                }

            }
            catch (Exception ex)
            {
                // Any exception from an entry getter or a nested validation is logged against this
                // element instead of escaping, and later entries are skipped.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish, so no later call on this element sees a
                // stale validation.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion

        #region Element Entries

        /// <summary>
        /// Entry 'Subtype'.
        /// </summary>
        /// <remarks>
        /// (REQUIRED) A name specifying the type of CIDFont: 'CIDFontType0', which has a CFF font program, or 'CIDFontType2', which has a TrueType font program.
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public string EntrySubtype
        {
            get { return this.GetName(@"Subtype"); }
            set { this.SetName(@"Subtype", value); }
        }

        /// <summary>
        /// Entry 'BaseFont'.
        /// </summary>
        /// <remarks>
        /// (REQUIRED) The PostScript name of the font. For Type 0 fonts, this is often the concatenation of the base font name and a hyphen and the CMap name from 'Encoding'.
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public string EntryBaseFont
        {
            get { return this.GetName(@"BaseFont"); }
            set { this.SetName(@"BaseFont", value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CIDSystemInfoElement mEntryCIDSystemInfo;

        /// <summary>
        /// Entry 'CIDSystemInfo'.
        /// </summary>
        /// <remarks>
        /// (REQUIRED) A dictionary containing entries that define the character collection of the CIDFont. See Table 116.
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public CIDSystemInfoElement EntryCIDSystemInfo
        {
            get
            {
                // The value is resolved once and then cached. ClearCache must reset this field if
                // the underlying dictionary changes outside the model.
                if (this.mEntryCIDSystemInfo == null)
                    this.mEntryCIDSystemInfo = this.GetElement<CIDSystemInfoElement>(
                        @"CIDSystemInfo",
                        false,
                        null);
                return this.mEntryCIDSystemInfo;
            }
            set
            {
                // The setter stores the element that SetElement returns rather than the value
                // passed in, so the cache always matches what was written.
                this.mEntryCIDSystemInfo = this.SetElement<CIDSystemInfoElement>(
                    @"CIDSystemInfo",
                    false,
                    null,
                    value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FontDescriptorElement mEntryFontDescriptor;

        /// <summary>
        /// Entry 'FontDescriptor'.
        /// </summary>
        /// <remarks>
        /// (REQUIRED) A font descriptor describing the CIDFont’s default metrics other than its glyph widths. See 9.8, "Font Descriptors".
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public FontDescriptorElement EntryFontDescriptor
        {
            get
            {
                // The true argument asks for the descriptor as an indirect reference, unlike
                // CIDSystemInfo, which is read as a direct dictionary.
                if (this.mEntryFontDescriptor == null)
                    this.mEntryFontDescriptor = this.GetElement<FontDescriptorElement>(
                        @"FontDescriptor",
                        true,
                        null);
                return this.mEntryFontDescriptor;
            }
            set
            {
                this.mEntryFontDescriptor = this.SetElement<FontDescriptorElement>(
                    @"FontDescriptor",
                    true,
                    null,
                    value);
            }
        }

        /// <summary>
        /// Entry 'DW'.
        /// </summary>
        /// <remarks>
        /// (OPTIONAL) The default width for glyphs in the CIDFont (see 9.7.4.3, "Glyph Metrics in CIDFonts"). Default value: 1000.
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public int? EntryDW
        {
            get { return this.GetNum(@"DW"); }
            set { this.SetNum(@"DW", value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryW;

        /// <summary>
        /// Entry 'W'.
        /// </summary>
        /// <remarks>
        /// (OPTIONAL) A description of the widths for the glyphs in the CIDFont (see 9.7.4.3, "Glyph Metrics in CIDFonts"). The array’s elements have a variable format that can specify individual widths for consecutive CIDs or one width for a range of CIDs (see 9.7.4.3, "Glyph Metrics in CIDFonts").Default value: none (the DW value shall be used for all glyphs).
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public ArrayElement<Element> EntryW
        {
            get
            {
                // The array is built with the autodetect factory because W mixes plain numbers
                // with nested arrays.
                if (this.mEntryW == null)
                    this.mEntryW = this.GetArrayElement<Element>(
                        @"W",
                        false,
                        false,
                        false,
                        ElementFactories.AutodetectFactory);
                return this.mEntryW;
            }
            set
            {
                this.mEntryW = this.SetArrayElement<Element>(
                    @"W",
                    false,
                    false,
                    false,
                    ElementFactories.AutodetectFactory,
                    value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDW2;

        /// <summary>
        /// Entry 'DW2'.
        /// </summary>
        /// <remarks>
        /// (OPTIONAL) (CIDFonts for vertical writing only) An array of two numbers specifying the default metrics for vertical writing (see 9.7.4.3, "Glyph Metrics in CIDFonts"). Default value: [880 −1000].
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public IList<double> EntryDW2
        {
            get
            {
                // An atomic array of numbers: integer and real values are both read as double.
                if (this.mEntryDW2 == null)
                    this.mEntryDW2 = this.GetAtomicArrayElement<double>(
                        @"DW2",
                        false,
                        AtomicTypes.Numbers);
                return this.mEntryDW2;
            }
            set
            {
                // The existing cached wrapper is passed in so that SetAtomicArrayElement can reuse
                // or replace it.
                this.mEntryDW2 = this.SetAtomicArrayElement<double>(
                    @"DW2",
                    AtomicTypes.Numbers,
                    this.mEntryDW2,
                    value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryW2;

        /// <summary>
        /// Entry 'W2'.
        /// </summary>
        /// <remarks>
        /// (OPTIONAL) (CIDFonts for vertical writing only) A description of the metrics for vertical writing for the glyphs in the CIDFont (see 9.7.4.3, "Glyph Metrics in CIDFonts"). The array’s elements have a variable format that can specify individual metrics for consecutive CIDs or the same metrics for a range of CIDs (see 9.7.4.3, "Glyph Metrics in CIDFonts"). Default value: none (the DW2 value shall be used for all glyphs).
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public ArrayElement<Element> EntryW2
        {
            get
            {
                if (this.mEntryW2 == null)
                    this.mEntryW2 = this.GetArrayElement<Element>(
                        @"W2",
                        false,
                        false,
                        false,
                        ElementFactories.AutodetectFactory);
                return this.mEntryW2;
            }
            set
            {
                this.mEntryW2 = this.SetArrayElement<Element>(
                    @"W2",
                    false,
                    false,
                    false,
                    ElementFactories.AutodetectFactory,
                    value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryCIDToGIDMap;

        /// <summary>
        /// Entry 'CIDToGIDMap'.
        /// </summary>
        /// <remarks>
        /// (TrueType CIDFonts only; OPTIONAL) A specification of the mapping from CIDs to glyph indices. If the value is a stream, the bytes in the stream shall contain the mapping from CIDs to glyph indices: the glyph index for a particular CID value c shall be a 2-byte value stored in bytes 2 × c and 2 × c + 1, where the first byte shall be the high-order byte. If the value of CIDToGIDMap is a stream, it shall be filtered using an appropriate filter. The standard filters are discussed in 7.4, "Filters". A stream filter can be specified by using the Filter and DecodeParms entries in the stream dictionary, as discussed in 7.3.8, "Stream Objects". If the value is the name 'Identity', the mapping from CIDs to glyph indices shall be the identity; that is, the glyph index shall be the same as the CID. This entry may appear only in a Type 2 CIDFont whose embedded font program is based on the TrueType font format.
        /// Default value: 'Identity'.
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public Element EntryCIDToGIDMap
        {
            get
            {
                // CIDToGIDMap can be either a name or a stream. It is resolved first so that an
                // indirect reference to a stream is told apart from a name.
                if (this.mEntryCIDToGIDMap == null)
                {
                    Atom valueAtom = this.DictAtom[@"CIDToGIDMap"];
                    Atom resolved = this.Host.Resolve(valueAtom);
                    // When the entry is missing, the field stays null and the lookup runs again on
                    // the next access.
                    if (resolved != null)
                    {
                        if (resolved is NameAtom)
                        {
                            // A name is wrapped around the unresolved atom, so the element keeps
                            // the value as it was stored.
                            this.mEntryCIDToGIDMap = new Element(valueAtom, this.Host);
                        }
                        else
                        {
                            this.mEntryCIDToGIDMap = this.GetElement<StreamElement>(
                                @"CIDToGIDMap",
                                true,
                                null);
                        }
                    }
                }
                return this.mEntryCIDToGIDMap;
            }
            set
            {
                // A name is stored directly; streams, and any other value, are stored indirectly
                // because the true argument requests it.
                if (value != null && value.Atom is NameAtom)
                {
                    this.mEntryCIDToGIDMap = this.SetElement<Element>(
                        @"CIDToGIDMap",
                        false,
                        ElementFactories.AutodetectFactory,
                        value);
                }
                else if (value is StreamElement)
                {
                    this.mEntryCIDToGIDMap = this.SetElement<StreamElement>(
                        @"CIDToGIDMap",
                        true,
                        null,
                        value as StreamElement);
                }
                else if (value != null)
                {
                    this.mEntryCIDToGIDMap = this.SetElement<Element>(
                        @"CIDToGIDMap",
                        true,
                        ElementFactories.AutodetectFactory,
                        value);
                }
                else
                {
                    // Assigning null removes the entry and clears the cached field.
                    this.mEntryCIDToGIDMap = this.SetElement<Element>(
                        @"CIDToGIDMap",
                        false,
                        null,
                        null);
                }
            }
        }
        #endregion

        #region Internal fields and properties

        /// <summary>
        /// Holder for a shared element factory.
        /// </summary>
        private static class FactoryHolder
        {
            /// <summary>
            /// EntryFactory is never assigned or read in this class.
            /// </summary>
            public static Element.Factory EntryFactory;
        }

        /// <summary>
        /// Clear all cached entries.
        /// </summary>
        /// <remarks>
        /// This is an internal method with no public use.  Elements may cache their entries in member fields.  It is only necessary to call ClearCache() if you modify objects in an abnormal way outside of the object model.
        /// Most use of the API are read-only, and will neither require caching, nor any need to call this method.
        /// </remarks>
        public override void ClearCache()
        {
            // Every lazily cached entry field must be reset here; a newly added cached entry left
            // out of this list would return stale data.
            base.ClearCache();
            this.mEntryCIDSystemInfo = null;
            this.mEntryFontDescriptor = null;
            this.mEntryW = null;
            this.mEntryDW2 = null;
            this.mEntryW2 = null;
            this.mEntryCIDToGIDMap = null;
        }
        #endregion
    }
}
