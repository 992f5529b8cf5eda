namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;

    /// <summary>
    /// Represents a 'CMapStream' dictionary or stream, entries of which are defined in the PDF reference.
    /// </summary>
    /// <remarks>
    /// The data may come either from a stream or from an external source, as explained below. CMaps are divided into two classes: embedded CMaps and predefined ones.
    /// An embedded CMap shall be a stream containing the CMap.The beginning of the data can be located by means of the <see cref="StreamElement.GetFilteredBuffer"/> method. The CMap is represented in a standard format.
    /// A predefined CMap is identified by name. It can be accessed directly by the conforming reader if it is not embedded in the PDF file. The CMap is embedded in the PDF file either if the stream containing the CMap is embedded in the file or if there is a stream containing the CMap embedded in the file and the CMap name is an indirect reference to that stream.The data may come from an external source only if the CMap is not embedded.
    /// </remarks>
    public class CMapStreamElement : Element
    {
        #region Internal

        /// <summary>
        /// Create an empty <see cref="CMapStreamElement"/>.
        /// </summary>
        public CMapStreamElement()
        {
            // A CMap must be a stream, and this element defaults to being written as an indirect
            // object.
            this.Indirect = true;
        }

        /// <summary>
        /// Create a <see cref="CMapStreamElement"/> given an atom a host (mandatory).
        /// </summary>
        /// <param name="atom">An atom to assign from.</param>
        /// <param name="host">The host document.</param>
        public CMapStreamElement(Atom atom, IndirectObject host) : this()
        {
            if (!this.Assign(atom, host))
                throw new ArgumentException(kAssignFromDifferentType);
        }

        /// <summary>
        /// Create a <see cref="CMapStreamElement"/> from an indirect object.
        /// </summary>
        /// <param name="obj">The source indirect object.</param>
        public CMapStreamElement(IndirectObject obj) : this()
        {
            if (!this.Assign(obj))
                throw new ArgumentException(kAssignFromObjectOfDiffType);
        }

        /// <summary>
        /// Create a <see cref="CMapStreamElement"/> from a relationship.
        /// </summary>
        /// <param name="relation">An existing element in a hierarchy on which to base the new instance.</param>
        /// <param name="options">Control how the new item is created.</param>
        /// <remarks>Use options to control whether the created instance has a direct or indirect relationship to the given element. The default is indirect.</remarks>
        public CMapStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default options keep the indirect flag set by the parameterless constructor.
            if (options == CreationOptions.Indirect)
                this.Indirect = true;
            if (options == CreationOptions.Direct)
                this.Indirect = false;
            this.Create(relation.Host);
        }

        /// <summary>
        /// Create the atom from scratch (use when element is empty).
        /// </summary>
        /// <param name="host">The host document.</param>
        protected override void Create(IndirectObject host)
        {
            // A new CMap starts as an empty stream object in the host's object soup, not as a
            // plain dictionary.
            this.Assign(new StreamObject(host.Soup));
        }

        /// <summary>
        /// Assign the Element from an atom in some host document.
        /// </summary>
        /// <param name="atom">The atom (of the correct type) that represents the element on file.</param>
        /// <param name="host">Then host document to which the atom belongs.</param>
        /// <returns>True if assignment was successful.</returns>
        /// <remarks>
        /// <paramref name="atom">atom</paramref> is passed to a substantiator to build the element hierarchy from.  If the element hierarchy can be successfully initialised from the atom, then the assignment is successful. This method will never throw an exception if passed bad data, instead it will return false. Only pass atoms that are present in the host, do not attempt to insert atoms from some other context - if you want to do that you will have to import the atom first.
        /// </remarks>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Assignment succeeds only when the underlying object is a stream, so a bare
            // dictionary is rejected.
            return base.Assign(atom, host)
                && this.Object is StreamObject;
        }

        /// <summary>
        /// Copy an element and everything it contains. 
        /// </summary>
        /// <remarks>This is as 'Deep' a clone as you can get. The new element is not tied to any parent.</remarks>
        public override object Clone()
        {
            return Element.Clone<CMapStreamElement>(this, this.Indirect);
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
            entries.AddRange(new string[] { @"Type", @"CMapName", @"CIDSystemInfo" });
        }

        /// <summary>
        /// Find the PDF version in which an entry was introduced.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.PDF00)
                return result;

            // Stream keys such as Length or Filter are looked up through the stream element before
            // the CMap-specific table.
            StreamElement eStreamElement = this.StreamElement;
            if (eStreamElement != null)
            {
                result = eStreamElement.GetEntryVersion(entry);
                if (result != PDFVersion.PDF00)
                    return result;
            }

            switch (entry ?? string.Empty)
            {
                case @"Type": return PDFVersion.PDF10;
                case @"CMapName": return PDFVersion.PDF10;
                case @"CIDSystemInfo": return PDFVersion.PDF10;
                case @"WMode": return PDFVersion.PDF10;
                case @"UseCMap": return PDFVersion.PDF10;
            }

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
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;

                // The stream is checked before any entry Start, so a missing stream is reported
                // against the element itself.
                StreamElement eStreamElement = this.StreamElement;
                if (eStreamElement != null)
                    eStreamElement.Validate(validation);
                else
                    validation.ReportMissingRequiredEntry();

                validation.Start(@"Type");
                {
                    string entryType = this.EntryType;
                    if (entryType == null)
                        validation.ReportMissingRequiredEntry();
                    else if (entryType == @"CMap")
                    {
                    }
                    else
                        validation.ReportIncorrectEntryValue(entryType);
                }

                validation.Start(@"CMapName");
                {
                    string entryCMapName = this.EntryCMapName;
                    if (entryCMapName == null)
                        validation.ReportMissingRequiredEntry();
                }

                validation.Start(@"CIDSystemInfo");
                {
                    // CIDSystemInfo is read as a plain Element, not as a CIDSystemInfoElement, so
                    // validation dispatches through whatever type GetElement returns.
                    Element entryCIDSystemInfo = this.EntryCIDSystemInfo;
                    if (entryCIDSystemInfo == null)
                        validation.ReportMissingRequiredEntry();
                    if (entryCIDSystemInfo != null)
                        entryCIDSystemInfo.Validate(validation);
                }

                validation.Start(@"WMode");
                {
                    // WMode is read but not range-checked against 0 or 1.
                    int? entryWMode = this.EntryWMode;
                }

                validation.Start(@"UseCMap");
                {
                    Element entryUseCMap = this.EntryUseCMap;
                    // A predefined CMap name is read but not compared against any list; only a
                    // stream value is validated further.
                    if (entryUseCMap != null && entryUseCMap.Atom is NameAtom)
                    {
                        string eUseCMapValue = ((NameAtom)entryUseCMap.Atom).Text;
                    }
                    if (entryUseCMap != null && entryUseCMap is IValidatable)
                        ((IValidatable)entryUseCMap).Validate(validation);
                }

            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion

        #region Element Entries

        /// <summary>
        /// Document's <see cref="StreamElement"/>.
        /// </summary>
        public StreamElement StreamElement
        {
            // GetStreamElement is called on every access; the stream wrapper is not cached in a
            // field.
            get { return this.GetStreamElement(); }
        }

        /// <summary>
        /// Entry 'Type'.
        /// </summary>
        /// <remarks>
        /// (OPTIONAL, see below) The type of PDF object that this dictionary describes; if present, shall be 'CMap' for a <see cref="CMapStreamElement"/> and if present in a CMap stream elsewhere than the CMap dictionary, it shall be 'CMapStream'.
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public string EntryType
        {
            get { return this.GetName(@"Type"); }
            set { this.SetName(@"Type", value); }
        }

        /// <summary>
        /// Entry 'CMapName'.
        /// </summary>
        /// <remarks>
        /// (REQUIRED) A name specifying the PostScript name of the CMap. In the case of a predefined CMap, this name shall abide by the CMap file name conventions specified in Adobe Technical Note #5014, "Character Encoding and CMap Mapping Resources in Font Binaries". In the case of a CMap embedded in a CID-keyed font program, the name may be found in the program itself. See 5.6.4, "CMaps for CID-Keyed Fonts".
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public string EntryCMapName
        {
            get { return this.GetName(@"CMapName"); }
            set { this.SetName(@"CMapName", value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryCIDSystemInfo;

        /// <summary>
        /// Entry 'CIDSystemInfo'.
        /// </summary>
        /// <remarks>
        /// (REQUIRED) A dictionary containing entries that define the character collection of the CIDFont. See Table 116.
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public Element EntryCIDSystemInfo
        {
            get
            {
                // The value is cached after the first lookup; ClearCache resets it.
                if (this.mEntryCIDSystemInfo == null)
                    this.mEntryCIDSystemInfo = this.GetElement<Element>(
                        @"CIDSystemInfo",
                        false,
                        null);
                return this.mEntryCIDSystemInfo;
            }
            set
            {
                this.mEntryCIDSystemInfo = this.SetElement<Element>(
                    @"CIDSystemInfo",
                    false,
                    null,
                    value);
            }
        }

        /// <summary>
        /// Entry 'WMode'.
        /// </summary>
        /// <remarks>
        /// (OPTIONAL) A code for whether to use horizontal or vertical writing. When the value is 0, the CMap shall be used for horizontal writing; when it is 1, the CMap shall be used for vertical writing. WMode is deprecated and the writing mode shall be specified using the 'WMode' entry in the Identity-H/V CMap font encoding.
        /// Default value: 0.
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public int? EntryWMode
        {
            get { return this.GetNum(@"WMode"); }
            set { this.SetNum(@"WMode", value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryUseCMap;

        /// <summary>
        /// Entry 'UseCMap'.
        /// </summary>
        /// <remarks>
        /// (OPTIONAL) A stream whose contents shall be used as the CMap, or a name specifying the name of a predefined CMap whose contents shall be used. For any entries that are present in both CMap streams the one in this CMap supersedes the one in the CMap specified in the UseCMap entry. The CMap dictionary whose Type entry is 'CMap' shall be referred to by UseCMap. See 5.6.5, "Embedding CMap Files".
        /// 
        /// <para>PDF versions: 1.0-2.0.</para>
        /// </remarks>
        public Element EntryUseCMap
        {
            get
            {
                if (this.mEntryUseCMap == null)
                {
                    // UseCMap may be a name or a stream, so the atom is resolved to tell an
                    // indirect stream reference apart from a name.
                    Atom valueAtom = this.DictAtom[@"UseCMap"];
                    Atom resolved = this.Host.Resolve(valueAtom);
                    if (resolved != null)
                    {
                        if (resolved is NameAtom)
                        {
                            // Names are wrapped around the original atom; streams are loaded as
                            // indirect StreamElements.
                            this.mEntryUseCMap = new Element(valueAtom, this.Host);
                        }
                        else
                        {
                            this.mEntryUseCMap = this.GetElement<StreamElement>(
                                @"UseCMap",
                                true,
                                null);
                        }
                    }
                }
                return this.mEntryUseCMap;
            }
            set
            {
                // Branch order matters: a name must be checked before the stream test so that it
                // is stored directly.
                if (value != null && value.Atom is NameAtom)
                {
                    this.mEntryUseCMap = this.SetElement<Element>(
                        @"UseCMap",
                        false,
                        ElementFactories.AutodetectFactory,
                        value);
                }
                else if (value is StreamElement)
                {
                    this.mEntryUseCMap = this.SetElement<StreamElement>(
                        @"UseCMap",
                        true,
                        null,
                        value as StreamElement);
                }
                else if (value != null)
                {
                    this.mEntryUseCMap = this.SetElement<Element>(
                        @"UseCMap",
                        true,
                        ElementFactories.AutodetectFactory,
                        value);
                }
                else
                {
                    this.mEntryUseCMap = this.SetElement<Element>(
                        @"UseCMap",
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
            base.ClearCache();
            // These are the only lazily cached entry fields in this class.
            this.mEntryCIDSystemInfo = null;
            this.mEntryUseCMap = null;
        }
        #endregion
    }
}
