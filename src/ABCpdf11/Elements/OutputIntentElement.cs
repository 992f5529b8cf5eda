using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
namespace WebAlvetor.ABCpdf11.Elements
{
    /**<summary>Encapsulates an output intent element dictionary in a PDF document.</summary>*/
    public class OutputIntentElement : Element
    {
        #region ctors
        /// <summary>
        /// Unlike outline items, output intents keep the base class's default for direct or
        /// indirect storage.
        /// </summary>
        public OutputIntentElement() { }
        /**<summary>Create a typed element of a particular atom.
	        If the atom isn't a dictionary then an ArgumentException is thrown.
	        </summary>
	        <param name="atom">The atom to get the element from.</param>
	        <param name="host">The parent object of atom.</param>
	        */
        public OutputIntentElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            // Assign fails unless the atom resolves to a dictionary.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkh(-420744256));
            }
        }
        /**<summary>Create a typed element of this object.
            If the object isn't a dictionary then an ArgumentException is thrown.
            </summary>
            <param name="obj">The object containing the atom.</param>
            */
        public OutputIntentElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(am.bkh(-420744436));
            }
        }
        /**<summary>Creates a OutputIntentElement relative to an existing element. Note that the new element will not
	        be linked into within the existing structure by default.
	        </summary>
	        <param name="relation">Element within the same document object as the desired new element.</param>
	        */
        public OutputIntentElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With default options, this constructor leaves the base default for direct or
            // indirect storage unchanged.
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            // The new dictionary belongs to the relation's document but is not added to any
            // OutputIntents array.
            Create(relation.Host);
        }
        #endregion
        /**<summary>Assigns a element from a particular atom and a parent object.</summary>
        <param name="atom">The atom to assign from.</param>
        <param name="host">The parent object of atom.</param>
        <returns>True if the assignment was successful, otherwise false.</returns>*/
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // The base assignment sets Atom before it is checked to be a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Element.Clone<OutputIntentElement>(this, Indirect);
        }
        /**<summary>Method generating a list of entries that are required for a object of this element.</summary>
        <param name="entries">List of entries to be added to.</param>
        */
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The required list includes entries that are only conditionally required, such as
            // Info and DestOutputProfile. Validate reports only S and OutputConditionIdentifier as
            // missing.
            entries.AddRange(new string[] { am.bkh(-420750033), am.bkh(-420784024), am.bkh(-420805571), am.bkh(-420784056), am.bkh(-420791754), am.bkh(-420783696) });
        }
        /**<summary>Gets the version of the PDF specification that the given entry began to be supported.</summary>
		<param name="entry">The dictionary entry name.</param>
		<returns>The version of the PDF specification that the given entry began to be supported.</returns>
		*/
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A base-class version wins. DestOutputProfileRef is the one entry here that dates
            // from PDF 2.0, and unknown names return Undefined.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.Undefined) { return ver; }
            if (entry == am.bkh(-420760090)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420750033)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420783705)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420784024)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420783735)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420805571)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420784056)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420783620)) { ver = PDFVersion.PDF20; }
            else if (entry == am.bkh(-420791754)) { ver = PDFVersion.PDF10; }
            else if (entry == am.bkh(-420783696)) { ver = PDFVersion.PDF10; }
            return ver;
        }
        /**<summary>Validates the required entries and values of the object.</summary>*/
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines, the entry checks are skipped, but the finally block still
                // clears the context and calls Finish.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkh(-420760090));
                string EntryType = this.EntryType;
                // A missing Type is allowed, because the default applies. Only a present Type with
                // a different value is reported.
                if (EntryType != am.bkh(-420794234) && EntryType != null) { validation.ReportIncorrectEntryValue(EntryType); }
                validation.Start(am.bkh(-420750033));
                if (EntryS == null) { validation.ReportMissingRequiredEntry(); }
                validation.Start(am.bkh(-420783705));
                {
                    // Optional text entries are read only so that malformed values surface as
                    // exceptions. Their content is not checked.
                    string EntryOutputCondition = this.EntryOutputCondition;
                }
                validation.Start(am.bkh(-420784024));
                if (EntryOutputConditionIdentifier == null) { validation.ReportMissingRequiredEntry(); }
                validation.Start(am.bkh(-420783735));
                {
                    string EntryRegistryName = this.EntryRegistryName;
                }
                validation.Start(am.bkh(-420805571));
                {
                    string EntryInfo = this.EntryInfo;
                }
                validation.Start(am.bkh(-420784056));
                {
                    ICCProfileStreamElement DestOutputProfile = EntryDestOutputProfile;
                    if (DestOutputProfile != null)
                    {
                        // The ICC profile must be an indirect stream reference; a direct one is
                        // reported but still validated.
                        if (DestOutputProfile.Ref == null && ValidationContext != null) { ValidationContext.ReportNotIndirectObject(); }
                        DestOutputProfile.Validate(validation);
                    }
                }
                validation.Start(am.bkh(-420783620));
                {
                    OutputProfilesElement DestOutputProfileRef = EntryDestOutputProfileRef;
                    if (DestOutputProfileRef != null) { DestOutputProfileRef.Validate(validation); }
                }
                validation.Start(am.bkh(-420791754));
                {
                    DeviceNMixingHintsElement MixingHints = EntryMixingHints;
                    if (MixingHints != null) { MixingHints.Validate(validation); }
                }
                validation.Start(am.bkh(-420783696));
                {
                    Element SpectralData = EntrySpectralData;
                    if (SpectralData != null) { SpectralData.Validate(validation); }
                }
            }
            catch (System.Exception ex)
            {
                // An exception ends validation of the remaining entries and is reported against
                // this element.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #region PDFEntries
        /**<summary>The entry Type</summary>
        Optional
        Name
        (If present) Must be OutputIntent for an output intent dictionary. Default value: OutputIntent.*/
        public string EntryType { get { return GetName(am.bkh(-420760090)); } set { SetName(am.bkh(-420760090), value); } }
        /**<summary>The entry S</summary>
        Required
        Name
        The output intent subtype. The following values are valid:

        GTS_PDFX (PDF/X)
        GTS_PDFA1 (PDF/A)
        ISO_PDFE1 (PDF/E)
        PDF/X defines values for communicating requirements to producers and consumers of PDF/X output files. The GTS_PDFX value should be used for a Subtype defined in the PDF/X specification. PDF/A defines additional values used in lieu of those defined by PDF/X.*/
        public string EntryS { get { return GetName(am.bkh(-420750033)); } set { SetName(am.bkh(-420750033), value); } }
        /**<summary>The entry OutputCondition</summary>
        Optional
        text string
        A human-readable description of the intended output device or production condition.*/
        public string EntryOutputCondition { get { return GetString(am.bkh(-420783705)); } set { SetString(am.bkh(-420783705), value); } }
        /**<summary>The entry OutputConditionIdentifier</summary>
        Required
        string
        A SHORT string identifying the intended output device or production condition in human- or machine-readable form. */
        public string EntryOutputConditionIdentifier { get { return GetString(am.bkh(-420784024)); } set { SetString(am.bkh(-420784024), value); } }
        /**<summary>The entry RegistryName</summary>
        Optional
        string
        A URL from which more information about condition referenced by OutputConditionIdentifier may be obtained.*/
        public string EntryRegistryName { get { return GetString(am.bkh(-420783735)); } set { SetString(am.bkh(-420783735), value); } }
        /**<summary>The entry Info</summary>
        Required if OutputConditionIdentifier doesn’t specify a standard production condition.
        text string
        A human-readable description of the output intent.*/
        public string EntryInfo { get { return GetString(am.bkh(-420805571)); } set { SetString(am.bkh(-420805571), value); } }
        /**<summary>The entry DestOutputProfile</summary>
        Required if S is GTS_PDFX or ISO_PDFE1.
        stream
        An ICC profile stream that defines the intended output device.*/
        public ICCProfileStreamElement EntryDestOutputProfile
        {
            get
            {
                // The profile is read as an indirect element and cached until ClearCache.
                if (mEntryDestOutputProfile == null) { mEntryDestOutputProfile = this.GetElement<ICCProfileStreamElement>(am.bkh(-420784056), true); }
                return mEntryDestOutputProfile;
            }
            set
            {
                mEntryDestOutputProfile = SetElement<ICCProfileStreamElement>(am.bkh(-420784056), true, null, value);
            }
        }
        /**<summary>The entry DestOutputProfileRef</summary>
        Optional; PDF 2.0
        dictionary
        An OutputProfiles object containing output device information.*/
        public OutputProfilesElement EntryDestOutputProfileRef
        {
            get
            {
                // The PDF 2.0 profile reference is read as a direct dictionary, not through an
                // indirect reference.
                if (mEntryDestOutputProfileRef == null) { mEntryDestOutputProfileRef = this.GetElement<OutputProfilesElement>(am.bkh(-420783620), false); }
                return mEntryDestOutputProfileRef;
            }
            set
            {
                mEntryDestOutputProfileRef = SetElement<OutputProfilesElement>(am.bkh(-420783620), false, null, value);
            }
        }
        /**<summary>The entry MixingHints</summary>
        Optional
        dictionary
        Printing Hints for devices that support n-colorant printing. */
        public DeviceNMixingHintsElement EntryMixingHints
        {
            get
            {
                if (mEntryMixingHints == null) { mEntryMixingHints = this.GetElement<DeviceNMixingHintsElement>(am.bkh(-420791754), false); }
                return mEntryMixingHints;
            }
            set
            {
                mEntryMixingHints = SetElement<DeviceNMixingHintsElement>(am.bkh(-420791754), false, null, value);
            }
        }
        /**<summary>The entry SpectralData</summary>
        Optional
        stream
        Spectral data for the output condition for high-fidelity devices.*/
        public Element EntrySpectralData
        {
            get
            {
                // Spectral data has no specific element type, so it is read and validated as a
                // generic element.
                if (mEntrySpectralData == null) { mEntrySpectralData = this.GetElement<Element>(am.bkh(-420783696), false); }
                return mEntrySpectralData;
            }
            set
            {
                mEntrySpectralData = SetElement<Element>(am.bkh(-420783696), false, null, value);
            }
        }
        #endregion
        /// <summary>
        /// Only object-valued entries are cached, so the string and name entries need no reset.
        /// </summary>
        public override void ClearCache() {
            base.ClearCache();
            mEntryDestOutputProfile = null;
            mEntryDestOutputProfileRef = null;
            mEntryMixingHints = null;
            mEntrySpectralData = null;
        }
        #region Private members, sub-classes and utility functions.
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ICCProfileStreamElement mEntryDestOutputProfile;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected OutputProfilesElement mEntryDestOutputProfileRef;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DeviceNMixingHintsElement mEntryMixingHints;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntrySpectralData;
        #endregion
    }
}
