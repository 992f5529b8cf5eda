using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A SoftwareIdentifierElement is a wrapper for a Software Identifier dictionary.
    /// As defined in PDF 2.0 (ISO 32000-2:2020) section 14.3.7.
    /// </summary>
    public class SoftwareIdentifierElement : Element
    {
        /// <summary>
        /// Creates an unconfigured SoftwareIdentifierElement.
        /// </summary>
        public SoftwareIdentifierElement() : base() { }

        /// <summary>
        /// Creates a SoftwareIdentifierElement from an atom.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        public SoftwareIdentifierElement(Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
        {
            // Assign rejects a non-dictionary atom, and this constructor turns that into an
            // exception.
            if (!Assign(atom, host))
                throw new System.ArgumentException("Can't create \"SoftwareIdentifierElement\" using supplied data.");
        }

        /// <summary>
        /// Creates a SoftwareIdentifierElement from an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object.</param>
        public SoftwareIdentifierElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException("Can't create \"SoftwareIdentifierElement\" using supplied data.");
        }

        /// <summary>
        /// Creates a new SoftwareIdentifierElement from another Element.
        /// </summary>
        /// <param name="relation">The parent being created for.</param>
        /// <param name="options">The options.</param>
        public SoftwareIdentifierElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves Indirect as set by the parameterless constructor.
            if (options == WebAlvetor.ABCpdf12.Elements.Element.CreationOptions.Indirect) Indirect = true;
            if (options == WebAlvetor.ABCpdf12.Elements.Element.CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #region Element Override(s)

        /// <summary>
        /// Configures this SoftwareIdentifierElement using supplied atom.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The master PDF object.</param>
        /// <returns>Returns true on success.</returns>
        public override bool Assign(Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
        {
            return base.Assign(atom, host)
                && Atom is DictAtom;
        }

        /// <summary>
        /// Creates a copy of this element.
        /// The copy will share no linked elements but any elements that this element links to will be shared with the original.
        /// </summary>
        /// <returns>The clone.</returns>
        public override object Clone()
        {
            return Clone<SoftwareIdentifierElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // U is the only required entry, and Validate checks it only for presence.
            entries.AddRange(new string[] { "U" });
        }

        /// <summary>
        /// Gets the PDF specification version describing when the given entry
        /// was added to the PDF specification.
        /// </summary>
        /// <param name="entry">Entry to seek.</param>
        /// <returns>PDF specification version where entry was added.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Base versions take priority; this table answers only for names the base reports as
            // None.
            if (version != PDFVersion.None) return version;
            switch (entry)
            {
                case "Type":
                    return PDFVersion.PDF10;
                case "L":
                    return PDFVersion.PDF10;
                case "LI":
                    return PDFVersion.PDF10;
                case "H":
                    return PDFVersion.PDF10;
                case "HI":
                    return PDFVersion.PDF10;
                case "U":
                    return PDFVersion.PDF10;
                case "OS":
                    return PDFVersion.PDF10;
            }
            return version;
        }

        /// <summary>
        /// Performs PDF compliance validation on this element.
        /// </summary>
        /// <param name="validation">The validation.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false nothing is checked, but Finish still runs.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                this.ValidationContext = validation;

                validation.Start("Type");
                // (Optional) The type of PDF object that this dictionary describes; if present shall be SWID
                switch (EntryType)
                {
                    // An absent Type is accepted, and the only value allowed when present is SWID.
                    case "SWID":
                    case null:
                        break;
                    default: validation.ReportIncorrectEntryValue(EntryType);
                        break;
                }

                validation.Start("U");
                // (Required) The SoftwareProvider’s unique ID for this software component.
                if (EntryU == null) validation.ReportMissingRequiredEntry();

                validation.Start("L");
                // (Optional) An array of software ID strings of languages. See SWID specification for details.
                IList<int> entry1 = EntryL;
                if (entry1 != null)
                {
                    int count = entry1.Count;
                    try
                    {
                        // The context is set on the cached array wrapper so conversion problems in
                        // its items are reported; it is cleared in finally.
                        this.mEntryL.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                        {
                            // (Optional) An array of software ID strings of languages. See SWID specification for details.
                            int entry0 = entry1[index];
                            // L is read as integers, and each negative value is reported
                            // separately, so a list holding -1 and -2 gives two reports.
                            if (entry0 < 0) validation.ReportIncorrectEntryValue(entry0.ToString());
                        }
                    }
                    finally
                    { this.mEntryL.ValidationContext = null; }

                }

                validation.Start("LI");
                // (Optional) True if the SWID L entry is inherited from the processing-level entry, false if it is overridden by this entry, or rJSON Object if it is a composition of the processing-level entry with this entry.
                _ = EntryLI;

                validation.Start("H");
                // (Optional; deprecated in PDF 2.0) An array of software ID hash strings, uniquely identifying the variants of this component in a method described in the SWID issuerspecification. See SWID specification for details.
                IList<int> entry2 = EntryH;
                if (entry2 != null)
                {
                    int count = entry2.Count;
                    try
                    {
                        this.mEntryH.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                        {
                            // (Optional; deprecated in PDF 2.0) An array of software ID hash strings, uniquely identifying the variants of this component in a method described in the SWID issuerspecification. See SWID specification for details.
                            int entry0 = entry2[index];
                            // H follows the same rule as L: each negative item gets its own
                            // incorrect-value report.
                            if (entry0 < 0) validation.ReportIncorrectEntryValue(entry0.ToString());
                        }
                    }
                    finally
                    { this.mEntryH.ValidationContext = null; }

                }

                validation.Start("HI");
                // (Optional; deprecated in PDF 2.0) True if the SWID H entry is inherited from the processing-level entry, false if it is overridden by this entry, or ar JSON object if it is a composition of the processing-level entry with this entry."
                _ = EntryHI;

                validation.Start("OS");
                // (Optional; PDF 2.0) Array of software ID strings of operating systems on which this component is installed. See SWID specification for details. If the entry is absent at both the processing and discovery levels, the OS is unspecified.
                IList<string> entry3 = EntryOS;
                if (entry3 != null)
                {
                    int count = entry3.Count;
                    try
                    {
                        this.mEntryOS.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                        {
                            // (Optional; PDF 2.0) Array of software ID strings of operating systems on which this component is installed. See SWID specification for details. If the entry is absent at both the processing and discovery levels, the OS is unspecified.
                            _ = entry3[index];
                        }
                    }
                    finally
                    { this.mEntryOS.ValidationContext = null; }

                }

            }
            catch (System.Exception ex)
            {
                // Exceptions are reported against this element, so one bad entry stops the
                // remaining checks without propagating.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish, so Finish never sees this element as
                // active.
                ValidationContext = null;

                validation.Finish(this);
            }
        }
        	#endregion Element Override(s)

        /// <summary>
        /// Gets or sets the Type entry in this element.
        ///  Type: Name
        ///  Required: No
        ///  Version: PDF10
        /// </summary>
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        /// <summary>
        /// Gets or sets the U entry in this element.
        ///  Type: String
        ///  Required: Yes
        ///  Version: PDF10
        /// </summary>
        public string EntryU
        {
            get { return GetString("U"); }
            set { SetString("U", value); }
        }

        /// <summary>
        /// Gets or sets the L entry in this element.
        ///  Type: Array
        ///  Required: No
        ///  Version: PDF10
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryL;
        public IList<int> EntryL
        {
            get
            {
                if (mEntryL == null)
                    mEntryL = GetAtomicArrayElement<int>("L", false, AtomicTypes.Numbers);
                return mEntryL;
            }
            // The existing cached wrapper is handed to the setter along with the new values.
            set { mEntryL = SetAtomicArrayElement<int>("L", AtomicTypes.Numbers, mEntryL, value); }
        }

        /// <summary>
        /// Gets or sets the LI entry in this element.
        ///  Type: Bool
        ///  Required: No
        ///  Version: PDF10
        /// </summary>
        public bool? EntryLI
        {
            // Null means the key is absent, which Validate accepts.
            get { return GetBool("LI"); }
            set { SetBool("LI", value); }
        }

        /// <summary>
        /// Gets or sets the H entry in this element.
        ///  Type: Array
        ///  Required: No
        ///  Version: PDF10
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryH;
        public IList<int> EntryH
        {
            get
            {
                if (mEntryH == null)
                    mEntryH = GetAtomicArrayElement<int>("H", false, AtomicTypes.Numbers);
                return mEntryH;
            }
            set { mEntryH = SetAtomicArrayElement<int>("H", AtomicTypes.Numbers, mEntryH, value); }
        }

        /// <summary>
        /// Gets or sets the HI entry in this element.
        ///  Type: Bool
        ///  Required: No
        ///  Version: PDF10
        /// </summary>
        public bool? EntryHI
        {
            get { return GetBool("HI"); }
            set { SetBool("HI", value); }
        }

        /// <summary>
        /// Gets or sets the OS entry in this element.
        ///  Type: StringArray
        ///  Required: No
        ///  Version: PDF10
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryOS;
        public IList<string> EntryOS
        {
            get
            {
                // OS uses the string atomic type, unlike L and H, which are read as numbers.
                if (mEntryOS == null)
                    mEntryOS = GetAtomicArrayElement<string>("OS", false, AtomicTypes.Strings);
                return mEntryOS;
            }
            set { mEntryOS = SetAtomicArrayElement<string>("OS", AtomicTypes.Strings, mEntryOS, value); }
        }

        /// <summary>
        /// Reset all internal caches.
        /// </summary>
        [SuppressMessage("Performance", "CA1806:Do not ignore method results", Justification = "Stores result within Element that calls it")]
        public override void ClearCache()
        {
            base.ClearCache();

            mEntryL = null;
            mEntryH = null;
            // Every array wrapper cached by a getter is reset here; U, LI and HI are read fresh
            // each time and need no reset.
            mEntryOS = null;
        }

    }
}
