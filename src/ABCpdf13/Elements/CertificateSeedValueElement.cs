using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Element class for PDF 1.5 certificate seed value dictionaries(12.7.4.4 Table 234).
    /// </summary>
    public class CertificateSeedValueElement : Element
    {
        /// <summary>
        /// These fields cache the wrappers built from the array entries; ClearCache resets them so
        /// they are rebuilt from the dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntrySubject;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntrySubjectDN;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryKeyUsage;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryIssuer;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryOID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntrySignaturePolicyCommitmentType;

        #region Constructors
        /// <summary>
        /// Creates the element.
        /// </summary>
        public CertificateSeedValueElement()
        {
        }
        #endregion

        #region Parsing
        /// <summary>
        /// Associates the element with a PDF atom.
        /// </summary>
        /// <param name="atom">An atom associated with <see cref="Object" />.</param>
        /// <param name="host">Construction host.</param>
        /// <returns>Returns <b>true</b> if successful, <b>false</b> otherwise.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only dictionary atoms are accepted; anything else makes Assign return false.
            return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
        }
        #endregion
        #region Creation
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="obj">An indirect object to supply the generation number and document host.</param>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <exception cref="System.ArgumentException">Construction failed.</exception>
        public CertificateSeedValueElement(IndirectObject obj) 
            : this()
        {
            if(!Assign(obj)) throw new ArgumentException(Localize.Mr("--AQN0RYkbRx69+L52rrC/xu6AEcav03kV"));
        }
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="atom">An atom to contain the dictionary.</param>
        /// <param name="host">An object to supply the generation number.</param>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <exception cref="System.ArgumentException">Construction failed.</exception>
        public CertificateSeedValueElement(Atom atom, IndirectObject host) 
            : this()
        {
            if(!Assign(atom, host)) throw new ArgumentException(Localize.Mr("--AQN0RYkb9QFODXIVhtPAesTQ"));
        }
        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="relation">An element to obtain context from.</param>
        /// <param name="options">Creation options.</param>
        /// <exception cref="System.ArgumentException">Construction failed.</exception><para>S.12.7.4.4 Table 234</para>
        public CertificateSeedValueElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only Indirect and Direct override the indirect setting; Default leaves it as it was.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        /// <summary>
        /// Clones the element.
        /// </summary>
        public override object Clone()
        {
            return Clone<CertificateSeedValueElement>(this, Indirect);
        }
        #endregion
        #region Entry lookup
        /// <summary>
        /// Adds the required entries to <paramref name="entries" />.
        /// </summary>
        /// <param name="entries">Required entries.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Nothing is added to the base class's required entries: the four signature-policy
            // entries, like the others, are optional.
        }
        /// <summary>
        /// Returns the PDF version for the element entry.
        /// </summary>
        /// <param name="entry">A dictionary key.</param>
        public override Atoms.PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion retval = base.GetEntryVersion(entry);
            // The base class's version takes priority; this table is used only when the base
            // returns Unknown.
            if (retval != PDFVersion.Unknown) return retval;
            switch (entry)
            {
                case "Type": retval = PDFVersion.PDF10; break;
                case "Ff": retval = PDFVersion.PDF10; break;
                case "Subject": retval = PDFVersion.PDF10; break;
                // SubjectDN, KeyUsage and URLType are the only entries here that report PDF 1.7;
                // the rest report PDF 1.0.
                case "SubjectDN": retval = PDFVersion.PDF17; break;
                case "KeyUsage": retval = PDFVersion.PDF17; break;
                case "Issuer": retval = PDFVersion.PDF10; break;
                case "OID": retval = PDFVersion.PDF10; break;
                case "URL": retval = PDFVersion.PDF10; break;
                case "URLType": retval = PDFVersion.PDF17; break;
                case "SignaturePolicyOID": retval = PDFVersion.PDF10; break;
                case "SignaturePolicyHashValue": retval = PDFVersion.PDF10; break;
                case "SignaturePolicyHashAlgorithm": retval = PDFVersion.PDF10; break;
                case "SignaturePolicyCommitmentType": retval = PDFVersion.PDF10; break;
            }
            // A key missing from the switch is returned as Unknown.
            return retval;
        }
        #endregion
        #region Entries
        /// <summary>
        /// Gets or sets the name of the CertificateSeedValue entry.
        /// Valid values are <c>null</c> (not set), CertificateSeedValue <b>SVType</b>, etc.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <remarks>The default value is <c>"SV"</c>.</remarks>
        public string EntryType
        {
            get
            {
                return GetName("Type");
            }
            set
            {
                SetName("Type", value);
            }
        }
        /// <summary>
        /// Gets or sets the count of an integer value(Ff, optional) entry.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <remarks>The default value is <c>'0'</c>.</remarks>
        public int? EntryFf
        {
            get
            {
                return GetNum("Ff");
            }
            set
            {
                SetNum("Ff", value);
            }
        }
        /// <summary>
        /// Gets or sets the subject entry.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <remarks>The default value is <c>null</c>.</remarks>
        public IList<string> EntrySubject
        {
            get
            {
                // The wrapper is built on first read and cached; later reads return the same list
                // until ClearCache or a set replaces it.
                if(mEntrySubject == null)
                {
                    mEntrySubject = GetAtomicArrayElement<string>("Subject", false, AtomicTypes.Strings);
                }
                return mEntrySubject;
            }
            set
            {
                // The setter stores whatever wrapper SetAtomicArrayElement returns, which keeps
                // the cache tied to the dictionary entry it just wrote.
                mEntrySubject = SetAtomicArrayElement<string>("Subject", AtomicTypes.Strings, mEntrySubject, value);
            }
        }
        /// <summary>
        /// Gets or sets the array of objects(Sets of attributes that a signer shall have) entry.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <remarks>The default value is <c>null</c>.</remarks>
        public ArrayElement<Element> EntrySubjectDN
        {
            get
            {
                if(mEntrySubjectDN == null)
                {
                    // The Autodetect factory picks the element type for each array item.
                    mEntrySubjectDN = GetArrayElement<Element>("SubjectDN", false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntrySubjectDN;
            }
            set
            {
                // The cached wrapper is replaced by the one SetArrayElement returns, so the next
                // read does not build a new one.
                mEntrySubjectDN = SetArrayElement<Element>("SubjectDN", false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        /// <summary>
        /// Gets or sets the keyusage entry.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <remarks>The default value is <c>null</c>.</remarks>
        public IList<string> EntryKeyUsage
        {
            get
            {
                if(mEntryKeyUsage == null)
                {
                    mEntryKeyUsage = GetAtomicArrayElement<string>("KeyUsage", false, AtomicTypes.Strings);
                }
                return mEntryKeyUsage;
            }
            set
            {
                mEntryKeyUsage = SetAtomicArrayElement<string>("KeyUsage", AtomicTypes.Strings, mEntryKeyUsage, value);
            }
        }
        /// <summary>
        /// Gets or sets the issuer entry.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <remarks>The default value is <c>null</c>.</remarks>
        public IList<string> EntryIssuer
        {
            get
            {
                if(mEntryIssuer == null)
                {
                    mEntryIssuer = GetAtomicArrayElement<string>("Issuer", false, AtomicTypes.Strings);
                }
                return mEntryIssuer;
            }
            set
            {
                mEntryIssuer = SetAtomicArrayElement<string>("Issuer", AtomicTypes.Strings, mEntryIssuer, value);
            }
        }
        /// <summary>
        /// Gets or sets the oid entry.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <remarks>The default value is <c>null</c>.</remarks>
        public IList<string> EntryOID
        {
            get
            {
                if(mEntryOID == null)
                {
                    mEntryOID = GetAtomicArrayElement<string>("OID", false, AtomicTypes.Strings);
                }
                return mEntryOID;
            }
            set
            {
                mEntryOID = SetAtomicArrayElement<string>("OID", AtomicTypes.Strings, mEntryOID, value);
            }
        }
        /// <summary>
        /// Gets or sets the PDF object string of the UTF-8 encoded URI(URL, optional) entry.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <remarks>The default value is <c>null</c>.</remarks>
        public string EntryURL
        {
            get
            {
                return GetString("URL");
            }
            set
            {
                SetString("URL", value);
            }
        }
        /// <summary>
        /// Gets or sets the name of the URLType (optional) entry.
        /// Valid values are <c>null</c> (not set), URLType <b>Browser</b>, etc.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <remarks>The default value is <c>"Browser"</c>.</remarks>
        public string EntryURLType
        {
            get
            {
                return GetName("URLType");
            }
            set
            {
                SetName("URLType", value);
            }
        }
        /// <summary>
        /// Gets or sets the PDF object string of the signpolicyoid (optional) entry.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <para>S.12.8.5 Table 255</para>
        public string EntrySignaturePolicyOID
        {
            get
            {
                return GetString("SignaturePolicyOID");
            }
            set
            {
                SetString("SignaturePolicyOID", value);
            }
        }
        /// <summary>
        /// Gets or sets the PDF object string of the signpolicyhashvalue (optional) entry.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <para>S.12.8.5 Table 255</para>
        public string EntrySignaturePolicyHashValue
        {
            get
            {
                return GetString("SignaturePolicyHashValue");
            }
            set
            {
                SetString("SignaturePolicyHashValue", value);
            }
        }
        /// <summary>
        /// Gets or sets the name of the signpolicyhashalgo (optional) entry.
        /// Valid values are <c>null</c> (not set), signpolicyhashalgo <b>SHA1</b>, <b>SHA256</b>, <b>SHA384</b> and <b>SHA512</b>.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <para>S.12.8.5 Table 255</para>
        /// <remarks>The default value is <c>"SHA256"</c>.</remarks>
        public string EntrySignaturePolicyHashAlgorithm
        {
            get
            {
                return GetName("SignaturePolicyHashAlgorithm");
            }
            set
            {
                SetName("SignaturePolicyHashAlgorithm", value);
            }
        }
        /// <summary>
        /// Gets or sets the signpolicycommitmenttype entry.
        /// </summary>
        /// <para>S.12.7.4.4 Table 234</para>
        /// <para>S.12.8.5 Table 255</para>
        public IList<string> EntrySignaturePolicyCommitmentType
        {
            get
            {
                if(mEntrySignaturePolicyCommitmentType == null)
                {
                    mEntrySignaturePolicyCommitmentType = GetAtomicArrayElement<string>("SignaturePolicyCommitmentType", false, AtomicTypes.Strings);
                }
                return mEntrySignaturePolicyCommitmentType;
            }
            set
            {
                mEntrySignaturePolicyCommitmentType = SetAtomicArrayElement<string>("SignaturePolicyCommitmentType", AtomicTypes.Strings, mEntrySignaturePolicyCommitmentType, value);
            }
        }
        #endregion
        #region Validation
        #region VerifyGeneral
        /// <summary>
        /// Validates the element.
        /// </summary>
        /// <param name="validation">Validation results.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);

                ValidationContext = validation;

                validation.Start("Type");
                string __EntryType = EntryType;//Name
                // A missing Type is allowed; only a present value other than SVType is reported.
                if (__EntryType != Names.V_SVType && __EntryType != null)
                {
                    validation.ReportIncorrectEntryValue(__EntryType);
                }

                validation.Start("Ff");
                // Ff is only read here; no range is checked.
                int? __EntryFf = EntryFf;//Num

                validation.Start("Subject");
                IList<string> __EntrySubject = EntrySubject;
                // A null list means the entry is absent, so its loop and its context handling are
                // skipped.
                if (__EntrySubject != null)
                {
                    int __n1__EntrySubject = __EntrySubject.Count;
                    try
                    {
                        // The field is used here rather than the local; the getter above has just
                        // filled it, so both refer to the same wrapper.
                        mEntrySubject.ValidationContext = ValidationContext;
                        // Reading every item brings access problems to light under the Subject
                        // entry; the strings themselves are not checked.
                        for (int i__EntrySubject = 0; i__EntrySubject < __n1__EntrySubject; i__EntrySubject += 1)
                        {
                            var val__EntrySubject = __EntrySubject[i__EntrySubject];
                        }
                    }
                    finally
                    {
                        // The array's context is reset in finally so it is not left attached if
                        // reading an item throws.
                        mEntrySubject.ValidationContext = null;
                    }
                }

                validation.Start("SubjectDN");
                ArrayElement<Element> __EntrySubjectDN = EntrySubjectDN;// Read to obtain validation information
                if (__EntrySubjectDN != null)
                {
                    Element val__EntrySubjectDN;
                    int __n2__EntrySubjectDN = __EntrySubjectDN.Count;
                    try
                    {
                        // While the loop runs, reads through the array report into the same
                        // validation.
                        mEntrySubjectDN.ValidationContext = ValidationContext;
                        for (int i__EntrySubjectDN = 0; i__EntrySubjectDN < __n2__EntrySubjectDN; i__EntrySubjectDN += 1)
                        {
                            val__EntrySubjectDN = __EntrySubjectDN[i__EntrySubjectDN];
                            // Null items are skipped; every other item is validated on its own.
                            if (val__EntrySubjectDN != null) val__EntrySubjectDN.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntrySubjectDN.ValidationContext = null;
                    }
                }

                validation.Start("KeyUsage");
                IList<string> __EntryKeyUsage = EntryKeyUsage;
                if (__EntryKeyUsage != null)
                {
                    int __n3__EntryKeyUsage = __EntryKeyUsage.Count;
                    try
                    {
                        // Each item is read only to trigger array-level reporting; the values are
                        // not tested.
                        mEntryKeyUsage.ValidationContext = ValidationContext;
                        for (int i__EntryKeyUsage = 0; i__EntryKeyUsage < __n3__EntryKeyUsage; i__EntryKeyUsage += 1)
                        {
                            var val__EntryKeyUsage = __EntryKeyUsage[i__EntryKeyUsage];
                        }
                    }
                    finally
                    {
                        mEntryKeyUsage.ValidationContext = null;
                    }
                }

                validation.Start("Issuer");
                IList<string> __EntryIssuer = EntryIssuer;
                if (__EntryIssuer != null)
                {
                    int __n4__EntryIssuer = __EntryIssuer.Count;
                    try
                    {
                        mEntryIssuer.ValidationContext = ValidationContext;
                        for (int i__EntryIssuer = 0; i__EntryIssuer < __n4__EntryIssuer; i__EntryIssuer += 1)
                        {
                            var val__EntryIssuer = __EntryIssuer[i__EntryIssuer];
                        }
                    }
                    finally
                    {
                        mEntryIssuer.ValidationContext = null;
                    }
                }

                validation.Start("OID");
                IList<string> __EntryOID = EntryOID;
                if (__EntryOID != null)
                {
                    int __n5__EntryOID = __EntryOID.Count;
                    try
                    {
                        mEntryOID.ValidationContext = ValidationContext;
                        for (int i__EntryOID = 0; i__EntryOID < __n5__EntryOID; i__EntryOID += 1)
                        {
                            var val__EntryOID = __EntryOID[i__EntryOID];
                        }
                    }
                    finally
                    {
                        mEntryOID.ValidationContext = null;
                    }
                }

                validation.Start("URL");
                string __EntryURL = EntryURL;//Stringopt

                validation.Start("URLType");
                string __EntryURLType = EntryURLType;//Name

                validation.Start("SignaturePolicyOID");
                // The entry is optional, so a missing value is not reported.
                string __EntrySignaturePolicyOID = EntrySignaturePolicyOID;//String

                validation.Start("SignaturePolicyHashValue");
                string __EntrySignaturePolicyHashValue = EntrySignaturePolicyHashValue;//String

                validation.Start("SignaturePolicyHashAlgorithm");
                // The hash algorithm name is read but not compared with the listed values.
                string __EntrySignaturePolicyHashAlgorithm = EntrySignaturePolicyHashAlgorithm;//Name

                validation.Start("SignaturePolicyCommitmentType");
                IList<string> __EntrySignaturePolicyCommitmentType = EntrySignaturePolicyCommitmentType;
                if (__EntrySignaturePolicyCommitmentType != null)
                {
                    int __n6__EntrySignaturePolicyCommitmentType = __EntrySignaturePolicyCommitmentType.Count;
                    try
                    {
                        // The field shares the context only for the length of the loop; the
                        // finally block detaches it again.
                        mEntrySignaturePolicyCommitmentType.ValidationContext = ValidationContext;
                        for (int i__EntrySignaturePolicyCommitmentType = 0; i__EntrySignaturePolicyCommitmentType < __n6__EntrySignaturePolicyCommitmentType; i__EntrySignaturePolicyCommitmentType += 1)
                        {
                            var val__EntrySignaturePolicyCommitmentType = __EntrySignaturePolicyCommitmentType[i__EntrySignaturePolicyCommitmentType];
                        }
                    }
                    finally
                    {
                        mEntrySignaturePolicyCommitmentType.ValidationContext = null;
                    }
                }

            }
            catch (Exception x)
            {
                // An exception from any entry is recorded against this element and ends the check
                // of the remaining entries.
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                // Finish is paired with Start on every path, including the early return.
                validation.Finish(this);
            }
        }
        #endregion
        #endregion
        #region Clear Cache
        /// <summary>
        /// Clears cached elements and arrays.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the cached wrappers makes the next read rebuild them from the current
            // dictionary.
            mEntrySubject = null;
            mEntrySubjectDN = null;
            mEntryKeyUsage = null;
            mEntryIssuer = null;
            mEntryOID = null;
            mEntrySignaturePolicyCommitmentType = null;
        }
        #endregion
    }
}
