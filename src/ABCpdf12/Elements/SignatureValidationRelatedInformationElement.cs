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
    /// A SignatureValidationRelatedInformationElement is a structure containing information about a PDF signature.
    /// As defined in PDF 2.0 (ISO 32000-2:2020) section 12.8.4.3.
    /// </summary>
    public class SignatureValidationRelatedInformationElement : Element
    {
        /// <summary>
        /// Creates an unconfigured SignatureValidationRelatedInformationElement.
        /// </summary>
        public SignatureValidationRelatedInformationElement() : base() { }

        /// <summary>
        /// Creates a SignatureValidationRelatedInformationElement from an atom.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        public SignatureValidationRelatedInformationElement(Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
        {
            // Assign fails when the base rejects the atom or the atom is not a dictionary, so a
            // wrapper is never left holding a non-dictionary.
            if (!Assign(atom, host))
                throw new System.ArgumentException("Can't create \"SignatureValidationRelatedInformationElement\" using supplied data.");
        }

        /// <summary>
        /// Creates a SignatureValidationRelatedInformationElement from an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object.</param>
        public SignatureValidationRelatedInformationElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
        {
            // The indirect object is checked through Assign, so an object whose value is not a
            // dictionary makes construction throw.
            if (!Assign(obj))
                throw new System.ArgumentException("Can't create \"SignatureValidationRelatedInformationElement\" using supplied data.");
        }

        /// <summary>
        /// Creates a new SignatureValidationRelatedInformationElement from another Element.
        /// </summary>
        /// <param name="relation">The parent being created for.</param>
        /// <param name="options">The options.</param>
        public SignatureValidationRelatedInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default sets neither branch and keeps whatever Indirect the parameterless
            // constructor left, so only the explicit options force a direct or indirect object.
            if (options == WebAlvetor.ABCpdf12.Elements.Element.CreationOptions.Indirect) Indirect = true;
            if (options == WebAlvetor.ABCpdf12.Elements.Element.CreationOptions.Direct) Indirect = false;
            // The new dictionary is created in the relation's host, not attached to the relation
            // itself; linking it into a parent entry is up to the caller.
            Create(relation.Host);
        }

        #region Element Override(s)

        /// <summary>
        /// Configures this SignatureValidationRelatedInformationElement using supplied atom.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The master PDF object.</param>
        /// <returns>Returns true on success.</returns>
        public override bool Assign(Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
        {
            // The short-circuit means the type check only runs after the base has stored the atom,
            // and a false result still leaves that atom assigned.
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
            return Clone<SignatureValidationRelatedInformationElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // CRL and OCSP are listed as required here even though Validate treats both as
            // optional and never reports them missing.
            entries.AddRange(new string[] { "CRL", "OCSP" });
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
            // Entries known to the base take priority, so the table below only answers for names
            // the base reports as None.
            if (version != PDFVersion.None) return version;
            switch (entry)
            {
                case "Type":
                    return PDFVersion.PDF20;
                case "TS":
                    return PDFVersion.PDF20;
                case "CRL":
                    return PDFVersion.PDF20;
                case "Cert":
                    return PDFVersion.PDF20;
                case "TU":
                    return PDFVersion.PDF20;
                case "OCSP":
                    return PDFVersion.PDF20;
            }
            // Any name not in the table returns None, the value that came from the base.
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
                // Start returning false means this element is not to be validated in this pass, so
                // nothing is reported and the finally block still calls Finish.
                if (!validation.Start(this)) return;

                base.Validate(validation);
                // Set after the base validation so the base runs without this context; the finally
                // block clears it so no stale context survives an exception.
                this.ValidationContext = validation;

                validation.Start("Type");
                // (Optional) The type of PDF object that this dictionary describes; if present, shall be VRI
                switch (EntryType)
                {
                    case "VRI":
                    // An absent Type is accepted, and the only value allowed when present is VRI.
                    case null:
                        break;
                    default: validation.ReportIncorrectEntryValue(EntryType);
                        break;
                }

                validation.Start("Cert");
                // (Optional) An array of streams, each stream containing a X.509v3 certificate
                ArrayElement<StreamElement> entry1 = EntryCert;
                if (entry1 != null)
                {
                    int count = entry1.Count;
                    try
                    {
                        // The context is pushed onto the cached array field, which the EntryCert
                        // getter just filled; it is cleared in finally even if an item throws.
                        this.mEntryCert.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                        {
                            // (Optional) An array of streams, each stream containing a X.509v3 certificate
                            StreamElement entry = entry1[index];
                            // Null items are skipped without any report, so an array with
                            // unresolvable members still validates.
                            if (entry != null)
                            {
                                entry.Validate(validation);
                            }
                        }
                    }
                    finally
                    { this.mEntryCert.ValidationContext = null; }

                }

                validation.Start("CRL");
                // (Optional; deprecated in PDF 2.0) An array of streams, each stream containing a CRL
                ArrayElement<StreamElement> entry2 = EntryCRL;
                if (entry2 != null)
                {
                    int count = entry2.Count;
                    try
                    {
                        // EntryCRL resolves with its first flag set, unlike Cert, so its items are
                        // read differently from the Cert entry.
                        this.mEntryCRL.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                        {
                            // (Optional; deprecated in PDF 2.0) An array of streams, each stream containing a CRL
                            StreamElement entry = entry2[index];
                            if (entry != null)
                            {
                                entry.Validate(validation);
                            }
                        }
                    }
                    finally
                    { this.mEntryCRL.ValidationContext = null; }

                }

                validation.Start("OCSP");
                // (Optional; deprecated in PDF 2.0) An array of streams, each stream containing an OCSP response
                ArrayElement<StreamElement> entry3 = EntryOCSP;
                if (entry3 != null)
                {
                    int count = entry3.Count;
                    try
                    {
                        this.mEntryOCSP.ValidationContext = ValidationContext;
                        for (int index = 0; index < count; index++)
                        {
                            // (Optional; deprecated in PDF 2.0) An array of streams, each stream containing an OCSP response
                            StreamElement entry = entry3[index];
                            if (entry != null)
                            {
                                entry.Validate(validation);
                            }
                        }
                    }
                    finally
                    { this.mEntryOCSP.ValidationContext = null; }

                }

                validation.Start("TU");
                // (Optional; PDF 2.0) A time (URI) of validation information
                _ = EntryTU;

                validation.Start("TS");
                // (Optional; PDF 2.0) If Type is DocumentTimeStamp or OfflintDocumentTimestampthen this shall be a timestamp token
                StreamElement entry4 = EntryTS;
                if (entry4 != null)
                {
                    // TS must be an indirect reference; a direct stream is reported but still
                    // validated.
                    if (entry4.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entry4.Validate(validation);
                }

            }
            catch (System.Exception ex)
            {
                // Any exception becomes a report against this element instead of escaping, so one
                // malformed entry stops the remaining checks but not the caller.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared before Finish, so Finish and anything after it never see
                // this element as the active one.
                ValidationContext = null;

                validation.Finish(this);
            }
        }
        	#endregion Element Override(s)

        /// <summary>
        /// Gets or sets the Type entry in this element.
        ///  Type: Name
        ///  Required: No
        ///  Version: PDF20
        /// </summary>
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }

        /// <summary>
        /// Gets or sets the Cert entry in this element.
        ///  Type: Array
        ///  Required: No
        ///  Version: PDF20
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<StreamElement> mEntryCert;
        public ArrayElement<StreamElement> EntryCert
        {
            get
            {
                // The wrapper is cached on first read; ClearCache must reset the field, or edits
                // to the underlying dictionary stay hidden behind the old wrapper.
                if (mEntryCert == null)
                    mEntryCert = GetArrayElement<StreamElement>("Cert", false, false, false, null);
                return mEntryCert;
            }
            // The setter stores the returned wrapper so the cache matches what was written.
            set { mEntryCert = SetArrayElement<StreamElement>("Cert", false, false, false, null, value); }
        }

        /// <summary>
        /// Gets or sets the CRL entry in this element.
        ///  Type: Array
        ///  Required: No
        ///  Version: PDF20
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<StreamElement> mEntryCRL;
        public ArrayElement<StreamElement> EntryCRL
        {
            get
            {
                if (mEntryCRL == null)
                    mEntryCRL = GetArrayElement<StreamElement>("CRL", true, false, false, null);
                return mEntryCRL;
            }
            set { mEntryCRL = SetArrayElement<StreamElement>("CRL", true, false, false, null, value); }
        }

        /// <summary>
        /// Gets or sets the OCSP entry in this element.
        ///  Type: Array
        ///  Required: No
        ///  Version: PDF20
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<StreamElement> mEntryOCSP;
        public ArrayElement<StreamElement> EntryOCSP
        {
            get
            {
                if (mEntryOCSP == null)
                    mEntryOCSP = GetArrayElement<StreamElement>("OCSP", true, false, false, null);
                return mEntryOCSP;
            }
            set { mEntryOCSP = SetArrayElement<StreamElement>("OCSP", true, false, false, null, value); }
        }

        /// <summary>
        /// Gets or sets the TU entry in this element.
        ///  Type: String
        ///  Required: No
        ///  Version: PDF20
        /// </summary>
        public string EntryTU
        {
            get { return GetString("TU"); }
            set { SetString("TU", value); }
        }

        /// <summary>
        /// Gets or sets the TS entry in this element.
        ///  Type: Stream
        ///  Required: No
        ///  Version: PDF20
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected StreamElement mEntryTS;
        public StreamElement EntryTS
        {
            get
            {
                // Resolved with the same flag as CRL and OCSP and no factory, so the default
                // StreamElement type is used.
                if (mEntryTS == null)
                    mEntryTS = GetElement<StreamElement>("TS", true, null);
                return mEntryTS;
            }
            set { mEntryTS = SetElement<StreamElement>("TS", true, null, value); }
        }

        /// <summary>
        /// Reset all internal caches.
        /// </summary>
        [SuppressMessage("Performance", "CA1806:Do not ignore method results", Justification = "Stores result within Element that calls it")]
        public override void ClearCache()
        {
            base.ClearCache();

            mEntryCert = null;
            mEntryCRL = null;
            mEntryOCSP = null;
            // Every cached wrapper field must be reset here; a field missed would keep serving
            // data from before the reset.
            mEntryTS = null;
        }

    }
}
