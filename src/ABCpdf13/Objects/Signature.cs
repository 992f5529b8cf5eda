namespace WebAlvetor.ABCpdf13.Objects
{
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using WebAlvetor.ABCpdf14;
    using WebAlvetor.ABCpdf14.Internal;
    using WebAlvetor.ABCpdf.Crypto;
    using WebAlvetor.ABCpdf13.Operations;
    using WebAlvetor.ABCpdf13.Elements;
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Atoms.Utils;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Security;
    using System;
    using System.IO;
    using System.Text;
    using System.Linq;
    using System.Collections;
    using static WebAlvetor.ABCpdf14.Internal.X509;

    /// <summary>
    /// A digital Signature Field.
    /// </summary>
    [Category("Component"), Description("A digital Signature Field.")]
    public class Signature : Field, IEquatable<Signature>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SignatureHelper SignatureHelper;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();

        internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mIsModified = true;
        /// <summary>
        /// True if the PDF was modified after signing.
        /// </summary>
        [Category("Settings"), Description("True if the PDF was modified after signing.")]
        public bool IsModified
        {
            get { return mIsModified; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mIsTrusted;
        /// <summary>
        /// True if the signature's certificate is trusted according to ValidationPolicy.
        /// </summary>
        [Category("Settings"), Description("True if the signature's certificate is trusted according to ValidationPolicy.")]
        public bool IsTrusted
        {
            get { return mIsTrusted; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mIsTimeValid;
        /// <summary>
        /// True if the signature's certificate was time-valid when the document was signed.
        /// </summary>
        [Category("Settings"), Description("True if the signature's certificate was time-valid when the document was signed.")]
        public bool IsTimeValid
        {
            get { return mIsTimeValid; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mIsSecure;
        /// <summary>
        /// True if the signature and document look well formed and well applied.
        /// </summary>
        [Category("Settings"), Description("True if the signature and document look well formed and well applied.")]
        public bool IsSecure
        {
            get { return mIsSecure; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Oid mHashOid = null;
        /// <summary>
        /// The type of hash algorithm used in the signature.
        /// </summary>
        [Category("Settings"), Description("The type of hash algorithm used in the signature.")]
        public Oid Algorithm
        {
            get { return mHashOid; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Oid mTimestampHashAlgorithm = new Oid(ABCOID.OID_SHA256);
        /// <summary>
        /// The hash algorithm to be used to compute the digest for the timestamp server request.
        /// Defaults to the Oid for SHA256.
        /// </summary>
        [Category("Settings"), Description("The hash algorithm to be used to compute the digest for the timestamp server request. Defaults to the Oid for SHA256."),]
        public Oid TimestampHashAlgorithm
        {
            get { return mTimestampHashAlgorithm; }
            set { mTimestampHashAlgorithm = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RevocationPolicy mPolicy = RevocationPolicy.OcspThenCrl;
        public RevocationPolicy DSSPolicy
        {
            get { return mPolicy; }
            set { mPolicy = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PartialChainPolicy mPartialChain = PartialChainPolicy.Error;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal PartialChainPolicy VRIPolicy
        {
            get { return mPartialChain; }
            set { mPartialChain = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICollection<X509Certificate2> mReferenceCertificates = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mSigningLTVData = false;

        /// <summary>
        /// The type of data which will be passed to and returned from the custom signing delegate.
        /// </summary>
        [Category("Settings"), Description("The type of data which will be passed to and returned from the custom signing delegate.")]
        [Flags]
        public enum DataType
        {
            /// <summary>
            /// When signing the callback will be provided with a PKCS9 ASN.1 encoded 
            /// byte array containing the digest of the PDF content and attributes to be authenticated.
            /// </summary>
            [Category("Settings"), Description("When signing the callback will be provided with a PKCS9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated.")]
            Pkcs9Digest = 0,
            /// <summary>
            /// When signing the callback will be provided with a hashed digest of the document data.
            /// </summary>
            [Category("Settings"), Description("When signing the callback will be provided with a hashed digest of the document data.")]
            RawDigest = 1,
            /// <summary>
            /// When time stamping provide the callback with a hashed digest, the time stamp message imprint, 
            /// rather than an RFC 3161 time stamp request.
            /// </summary>
            [Category("Settings"), Description("When time stamping provide the callback with a hashed digest, the time stamp message imprint, rather than an RFC 3161 time stamp request.")]
            TimeStampDigest = 2,
            /// <summary>
            /// When time stamping the callback will return a time stamp token rather than an RFC 3161 
            /// time stamp response.
            /// </summary>
            [Category("Settings"), Description("When time stamping the callback will return a time stamp token rather than an RFC 3161 time stamp response.")]
            TimeStampToken = 4,
            /// <summary>
            /// Do not use any supplied URL to embed a time stamp.
            /// </summary>
            [Category("Settings"), Description("Do not use any supplied URL to embed a time stamp.")]
            NoEmbeddedTimeStampUrl = 8,
            /// <summary>
            /// Do not use any supplied callback to embed a time stamp.
            /// </summary>
            [Category("Settings"), Description("Do not use any supplied callback to embed a time stamp.")]
            NoEmbeddedTimeStampCustom = 16,
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Uri mTimestampServiceUrl;
        [Category("Settings"), Description("The URL to a timestamping service.")]
        public Uri TimestampServiceUrl
        {
            get { return mTimestampServiceUrl; }
            set { mTimestampServiceUrl = value; }
        }

        /// <summary>
        /// The PAdES digital signature standard the signature should conform to.
        /// </summary>
        [Category("Settings"), Description("The PAdES digital signature standard the signature should conform to.")]
        public enum PadesLevel
        {
            /// <summary>
            /// No electronic digital signature standard.
            /// </summary>
            [Category("Settings"), Description("No electronic digital signature standard.")]
            None,
            /// <summary>
            /// Conforming to ETSI PAdES baseline level B-B.
            /// </summary>
            [Category("Settings"), Description("Conforming to ETSI PAdES baseline level B-B.")]
            PAdES_B_B,
            /// <summary>
            /// Conforming to ETSI PAdES baseline level B-T.
            /// </summary>
            [Category("Settings"), Description("Conforming to ETSI PAdES baseline level B-T.")]
            PAdES_B_T,
            /// <summary>
            /// Conforming to ETSI PAdES baseline level B-LT.
            /// </summary>
            [Category("Settings"), Description("Conforming to ETSI PAdES baseline level B-LT.")]
            PAdES_B_LT,
            /// <summary>
            /// Conforming to ETSI PAdES baseline level B-LTA.
            /// </summary>
            [Category("Settings"), Description("Conforming to ETSI PAdES baseline level B-LTA.")]
            PAdES_B_LTA,
        }

        internal enum PartialChainPolicy
        {
            /// <summary>
            /// Fail if partial chain is encountered
            /// </summary>
            Error,
            /// <summary>
            /// Skip certificate if partial chain is encountered
            /// </summary>
            Skip,
            /// <summary>
            /// Do use partial chain if encountered
            /// </summary>
            Use,
        }

        /// <summary>
        /// The type of document changes which should be permitted by Certification signature.
        /// </summary>
        [Category("Settings"), Description("The type of document changes which should be permitted by Certification signature.")]
        public enum PermittedChanges
        {
            None = 1,
            FormFilling = 2,
            Annotations = 3,
        }

        public enum RevocationPolicy
        {
            None,
            Ocsp,
            Crl,
            OcspThenCrl,
            CrlThenOcsp,
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PadesLevel mPadesLevel = PadesLevel.None;
        [Category("Settings"), Description("The compliance level of the signature.")]
        public PadesLevel CompliancePades
        {
            get { return mPadesLevel; }
            set
            {
                mPadesLevel = value;
                // invalidate any prior validation
                mPadesAutomaticDetectionFromSignatureContentComplete = false;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mIncludeDetailedBuildInfo = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IncludeDetailedBuildInfo
        {
            get { return mIncludeDetailedBuildInfo; }
            set { mIncludeDetailedBuildInfo = value; }
        }

        /// <summary>
        /// The revision at which the signature was signed.
        /// </summary>
        [Category("Settings"), Description("The revision at which the signature was signed.")]
        public virtual int SigningRevision
        {
            get
            {
                // Follow chain from a reference with an object number, to the target.
                // If no such reference, return the revision of this object.
                var targetObj = ResolveObj(Atom.GetItem(Atom, "V"));
                // Without a reference in V, the field's own revision is used. Otherwise the
                // revision comes from the referenced signature dictionary.
                return targetObj == null ? Revision : targetObj.Revision;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValidationPolicyType mSigningPolicy = ValidationPolicyType.EntireChainTrust;
        /// <summary>
        /// The validation policy type for certificates.
        /// </summary>
        [Category("Settings"), Description("The validation policy type for certificates.")]
        public enum ValidationPolicyType
        {
            /// <summary>
            /// Chain must have a trusted root.
            /// </summary>
            [Category("Settings"), Description("Chain must have a trusted root.")]
            EntireChainTrust,
            /// <summary>
            /// Certificate(s) must have been signed with specified public keys.
            /// </summary>
            [Category("Settings"), Description("Certificate(s) must have been signed with specified public keys.")]
            CertificateSignatureOnly,
        }
        /// <summary>
        /// The validation policy for certificates.
        /// </summary>
        [Category("Settings"), Description("The validation policy for certificates.")]
        public ValidationPolicyType ValidationPolicy
        {
            get { return mSigningPolicy; }
            set { mSigningPolicy = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mSigner = null;
        /// <summary>
        /// The name of the person signing.
        /// </summary>
        [Category("Settings"), Description("The name of the person signing.")]
        public string Signer
        {
            get
            {
                // A blank cached name falls back to the value stored in the document, so a
                // whitespace value from a setter is not returned.
                return (string.IsNullOrWhiteSpace(mSigner) ? GetInfo(ABCInfo.INFO_SIGNER) : mSigner);
            }
            set
            {
                mSigner = value;
                SetInfo(ABCInfo.INFO_SIGNER, mSigner);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime mTime = DateTime.MinValue;
        /// <summary>
        /// The time of signing in UTC format.
        /// </summary>
        [Category("Settings"), Description("The time of signing in UTC format.")]
        public DateTime SigningUtcTime
        {
            get
            {
                // The cached time is re-read from the document while unset. A stored time equal to
                // MinValue is therefore read every time.
                if (mTime == DateTime.MinValue || mTime == default(DateTime)) mTime = GetInfoDate(ABCInfo.INFO_TIME);
                // A local time is converted to UTC. Any other value is stamped as UTC without
                // conversion, so it assumes the stored time is already UTC.
                return mTime.Kind == DateTimeKind.Local ? mTime.ToUniversalTime() : DateTime.SpecifyKind(mTime, DateTimeKind.Utc);
            }
            set
            {
                mTime = value;
                // An Unspecified time is treated as UTC. Local times are passed on with their
                // kind.
                SetInfoDate(ABCInfo.INFO_TIME, mTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(mTime, DateTimeKind.Utc) : mTime);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DateTime SigningTime
        {
            get
            {
                // CMSSigner is created at construction, so this returns the time from the signer's
                // last Initialise.
                return CMSSigner == null ? DateTime.MinValue : CMSSigner.SigningTime;
            }
        }

        /// <summary>
        /// A collection of certificates to be used as reference certificates for PADES_B_LT and PADES_B_LTA.
        /// </summary>
        [Category("Settings"), Description("A collection of certificates to be used as reference certificates for PADES_B_LT and PADES_B_LTA.")]
        public ICollection<X509Certificate2> ReferenceCertificates
        {
            get { return mReferenceCertificates; }
            set { mReferenceCertificates = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string Contents
        {
            get
            {
                return GetInfo(ABCInfo.INFO_CONTENT);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string Filter
        {
            get
            {
                return GetInfo(ABCInfo.INFO_FILTER);
            }
            set
            {
                SetInfo(ABCInfo.INFO_FILTER, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string SubFilter
        {
            get
            {
                return GetInfo(ABCInfo.INFO_SUB_FILTER);
            }
            set
            {
                SetInfo(ABCInfo.INFO_SUB_FILTER, value);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool IsDocumentTimeStamp
        {
            get
            {
                return (GetInfo(ABCInfo.INFO_TYPE) == ABCInfo.INFO_DOCUMENT_TIMESTAMP);
            }
        }

        /// <summary>
        /// The location of the signing.
        /// </summary>
        [Category("Settings"), Description("The location of the signing.")]
        public string Location
        {
            get
            {
                return GetInfo(ABCInfo.INFO_LOCATION);
            }
            set
            {
                SetInfo(ABCInfo.INFO_LOCATION, value);
            }
        }

        /// <summary>
        /// The reason for signing.
        /// </summary>
        [Category("Settings"), Description("The reason for signing.")]
        public string Reason
        {
            get
            {
                return GetInfo(ABCInfo.INFO_REASON);
            }
            set
            {
                SetInfo(ABCInfo.INFO_REASON, value);
            }
        }

        /// <summary>
        /// A collection of X509Certificate2 objects.
        /// </summary>
        [Category("Settings"), Description("A collection of X509Certificate2 objects.")]
        public sealed class CertificateCollection
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly CertificateCache CertCache;

            /// <summary>
            /// Constructs an empty collection which can be populated with Add(), 
            /// AddRange(...), Insert(), InsertRange(...) and Import(...).
            /// </summary>
            public CertificateCollection()
            {
                CertCache = new CertificateCache(false);
            }
            /// <summary>
            /// Constructs a copy of a collection.  Note this does not call 
            /// GetCertificates() to build the object - GetCertificates() can
            /// be expensive and make redundant calls to a specified Signature 
            /// field.
            /// </summary>
            /// <param name="certs">The certificate collection.</param>
            public CertificateCollection(CertificateCollection certs)
            {
                if (certs == null) throw new ArgumentNullException(nameof(certs));
                CertCache = new CertificateCache(certs.CertCache);
            }
            /// <summary>
            /// Constructs a collection containing a single certificate.
            /// </summary>
            /// <param name="cert">A certificate.</param>
            public CertificateCollection(X509Certificate2 cert)
            {
                if (cert == null) throw new ArgumentNullException(nameof(cert));
                CertCache = new CertificateCache(cert);
            }
            /// <summary>
            /// Constructs a collection containing a range of certificates.
            /// </summary>
            /// <param name="certs">A range of certificates.</param>
            public CertificateCollection(X509Certificate2[] certs)
            {
                if (certs == null) throw new ArgumentNullException(nameof(certs));
                CertCache = new CertificateCache(false);
                Exception err;
                CertCache.AddRange(certs, WebAlvetor.ABCpdf13.Atoms.Utils.StreamUtils.STREAM_NAME_CERTIFICATE_BY_INDEX, out err);
                if (err != null) throw err;
            }
           
            /// <summary>
            /// The count of certificates in the collection.
            /// </summary>
            public int Count
            {
                get { return CertCache.CertificateCount; }
            }

            /// <summary>
            /// Returns a hashcode based on the current collection contents.
            /// </summary>
            /// <returns>A hashcode.</returns>
            public override int GetHashCode()
            {
                // The hash comes from the underlying list object, so two collections with equal
                // contents can hash differently.
                return CertCache.mCertificates.GetHashCode();
            }

            /// <summary>
            /// Empties the collection.
            /// </summary>
            public void Clear()
            {
                CertCache.Clear();
            }
            /// <summary>
            /// Checks for the existence of a matching certificate in the collection.
            /// </summary>
            /// <param name="cert">The certificate to find.</param>
            /// <returns>True if present.</returns>
            public bool Contains(X509Certificate2 cert)
            {
                if (cert == null) throw new ArgumentNullException(nameof(cert));
                return CertCache.Contains(cert);
            }
            /// <summary>
            /// Locates the matching certificate in collection.
            /// </summary>
            /// <param name="cert">The certificate to find.</param>
            /// <returns>The index into the collection or **-1** if not present.</returns>
            public int IndexOf(X509Certificate2 cert)
            {
                if (cert == null) throw new ArgumentNullException(nameof(cert));
                return CertCache.IndexOf(cert);
            }
            /// <summary>
            /// Adds a certficate to the collection.
            /// </summary>
            /// <param name="cert">The certificate.</param>
            /// <returns>True certificate can be imported successfully.</returns>
            public bool Add(X509Certificate2 cert)
            {
                if (cert == null) throw new ArgumentNullException(nameof(cert));
                return CertCache.Add(cert);
            }
            /// <summary>
            /// Inserts a certficate into the collection at a specified location.
            /// </summary>
            /// <param name="index">The insertion point.</param>
            /// <param name="cert">The certificate.</param>
            /// <returns>True certificate can be imported successfully.</returns>
            public bool Insert(int index, X509Certificate2 cert)
            {
                // An index equal to Count is allowed and appends.
                if (index < 0 || index > CertCache.CertificateCount) throw new ArgumentOutOfRangeException(nameof(index));
                if (cert == null) throw new ArgumentNullException(nameof(cert));
                return CertCache.Insert(index, cert);
            }
            /// <summary>
            /// Add a range of certificates to the collection.
            /// </summary>
            /// <param name="certs">A range of certificates.</param>
            /// <returns>The number of certificates added.</returns>
            public int AddRange(X509Certificate2[] certs)
            {
                if (certs == null) throw new ArgumentNullException(nameof(certs));
                Exception er;
                int added = CertCache.AddRange(certs, StreamUtils.STREAM_NAME_CERTIFICATE_BY_INDEX, out er);
                if (er != null) throw er;
                return added;
            }
            /// <summary>
            /// Appends a collection to the current collection.
            /// </summary>
            /// <param name="certs">A certificate collection.</param>
            /// <returns>The number of certficates added.</returns>
            public int AddRange(CertificateCollection certs)
            {
                // Adding a collection to itself is a no-op that adds nothing.
                if (certs == this) return 0;
                if (certs == null) throw new ArgumentNullException(nameof(certs));
                return CertCache.AddRange(certs.CertCache, 0, certs.Count);
            }
            /// <summary>
            /// Appends a collection range to the current collection.
            /// </summary>
            /// <param name="certs">A certificate collection.</param>
            /// <param name="startIndex">The staring index into p collection to start from.</param>
            /// <param name="count">The quantity of certficates to append.</param>
            /// <returns>The number of certficates added.</returns>
            public int AddRange(CertificateCollection certs, int startIndex, int count)
            {
                // The range is checked before the null check, so a null certs throws
                // NullReferenceException here instead of ArgumentNullException. The count test is
                // written so that startIndex plus count cannot overflow. For example, startIndex 5
                // with count int.MaxValue fails the test before the addition.
                if (startIndex < 0 || count < 0 || count > int.MaxValue - startIndex || startIndex + count > certs.Count)
                    throw new ArgumentOutOfRangeException((startIndex < 0 || startIndex > certs.Count) ? nameof(startIndex) : nameof(count));
                if (certs == this) return 0;
                if (certs == null) throw new ArgumentNullException(nameof(certs));
                return CertCache.AddRange(certs.CertCache, startIndex, count);
            }
            /// <summary>
            /// Inserts a range of certificates into the collection.
            /// </summary>
            /// <param name="index">The insertion point.</param>
            /// <param name="certs">A range of certificates.</param>
            /// <returns>The number of certificates added.</returns>
            public int InsertRange(int index, X509Certificate2[] certs)
            {
                if (certs == null) throw new ArgumentNullException(nameof(certs));
                Exception er;
                int added = CertCache.InsertRange(index, certs, StreamUtils.STREAM_NAME_CERTIFICATE_BY_INDEX, out er);
                if (er != null) throw er;
                return added;
            }
            /// <summary>
            /// Inserts a collection into the collection.
            /// </summary>
            /// <param name="index">The insertion point.</param>
            /// <param name="certs">A range of certificates.</param>
            /// <param name="startIndex">The staring index into the collection to start from.</param>
            /// <param name="count">The quantity of certficates to append.</param>
            /// <returns>The number of certificates added.</returns>
            public int InsertRange(int index, CertificateCollection certs, int startIndex, int count)
            {
                if (index < 0 || index > CertCache.CertificateCount) throw new ArgumentOutOfRangeException(nameof(index));
                if (startIndex < 0 || count < 0 || count > int.MaxValue - startIndex || startIndex + count > certs.Count)
                    throw new ArgumentOutOfRangeException((startIndex < 0 || startIndex > certs.Count) ? nameof(startIndex) : nameof(count));
                if (certs == this) return 0;
                if (certs == null) throw new ArgumentNullException(nameof(certs));
                return CertCache.InsertRange(index, certs.CertCache, startIndex, count);
            }
            /// <summary>
            /// Imports certificates from a path and adds them to the collection.
            /// </summary>
            /// <param name="path">The path containing certificates.</param>
            /// <returns>The number of certificates added.</returns>
            public int Import(string path)
            {
                return CertCache.Import(path);
            }
            /// <summary>
            /// Imports certificates from a path and insert them into the collection.
            /// </summary>
            /// <param name="index">The insertion point.</param>
            /// <param name="path">The path containing certificates.</param>
            /// <returns>The number of certificates added.</returns>
            public int ImportAt(int index, string path)
            {
                if (index < 0 || index > CertCache.CertificateCount) throw new ArgumentOutOfRangeException(nameof(index));
                return CertCache.ImportAt(index, path);
            }
            /// <summary>
            /// Import any X509Certificate2 objects found in a collection.
            /// </summary>
            /// <param name="certs">A collection of certificates eg a string array of file paths.</param>
            /// <returns>The actual number of certificates imported.</returns>
            public int AddOrImportRange(IEnumerable certs)
            {
                Exception ex;
                int imported = CertCache.AddOrImportRange(certs, out ex);
                if (ex != null) throw ex;
                return imported;
            }
            /// <summary>
            /// Removes the specified certificate
            /// </summary>
            /// <param name="index">The index to remove</param>
            public void RemoveAt(int index)
            {
                CertCache.RemoveAt(index);
            }
        }
        
        /// <summary>
        /// The validation properties of a PDF signature.
        /// </summary>
        [Category("Component"), Description("The validation properties of a PDF signature.")]
        public class ValidationInfo
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal WebAlvetor.ABCpdf.Crypto.SignatureProperties mProps;
            internal ValidationInfo(WebAlvetor.ABCpdf.Crypto.SignatureProperties sigProperties)
            {
                mProps = sigProperties;
            }

            /// <summary>
            /// The name of the signer of the signature as specified on the signer's certificate.
            /// </summary>
            [Category("Settings"), Description("The name of the signer of the signature as specified on the signer's certificate.")]
            public string SignerName
            {
                get { return mProps.Name; }
            }

            /// <summary>
            /// The most authoritative UTC signing time for the signature.
            /// </summary>
            [Category("Settings"), Description("The most authoritative UTC signing time for the signature.")]
            public DateTime SigningTime
            {
                get { return mProps.SigningTime; }
            }

            /// <summary>
            /// Whether the SigningTime is an embedded timestamp.
            /// </summary>
            [Category("Settings"), Description("Whether the SigningTime is an embedded timestamp.")]
            public bool SigningTimeIsTrusted
            {
                get { return mProps.SignatureHasTrustedTime; }
            }

            /// <summary>
            /// The time the signature was validated. For signatures with long-term validation
            /// information this may be in the past.
            /// </summary>
            [Category("Settings"), Description("The time the signature was validated. For signatures with long-term validation information this may be in the past.")]
            public DateTime? RevocationCheckingTime
            {
                get { return mProps.GetValidationTime(); }
            }

            /// <summary>
            /// Whether the signature has long-term validation information
            /// </summary>
            [Category("Settings"), Description("Whether the signature has long-term validation information")]
            public bool SignatureIsLTVEnabled
            {
                get { return mProps.HasValidLTVData; }
            }

            /// <summary>
            /// The document revision the signature applies to.
            /// </summary>
            [Category("Settings"), Description("The document revision the signature applies to.")]
            public int DocumentRevision
            {
                get { return mProps.Revision; }
            } 

            /// <summary>
            /// The X509 certificate used to sign the PKCS#7 signature.
            /// </summary>
            [Category("Settings"), Description("The X509 certificate used to sign the PKCS#7 signature.")]
            public X509Certificate2 SigningCertificate
            {
                get
                {
                    return mProps.SigningCertificate;
                }
            }

            /// <summary>
            /// The X509Chain as used to validate the signature.
            /// </summary>
            [Category("Settings"), Description("The X509Chain as used to validate the signature.")]
            public X509Chain CertificateChain
            {
                get { return mProps.CertificateChain; }
            }

            /// <summary>
            /// True if the signature integrity properties hold.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal bool IsOK
            {
                // The four flags are combined, so a signature only counts as OK when all of them
                // hold.
                get { return !mProps.IsModified && mProps.IsTrusted && mProps.IsTimeValid && !mProps.IsCorrupted; }
            }
        }

        /// <summary>
        /// The delegate type called to perform a custom signing of the PDF content digest and signed attributes.
        /// </summary>
        [Category("Settings"), Description("The delegate type called to perform a custom signing of the PDF content digest and signed attributes.")]
        [Obsolete("Use SigningDelegate2")]
        public delegate byte[] SigningDelegate(byte[] data);

        public delegate byte[] SigningDelegate2(byte[] data, State state);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SigningDelegate mSigningDelegate = null;
        /// <summary>
        /// The delegate called to perform a custom signing of the PDF content digest and signed attributes.
        /// </summary>
        [Category("Settings"), Description("The delegate called to perform a custom signing of the PDF content digest and signed attributes.")]
        [Obsolete("Use CustomSigner2", false)]
        public virtual SigningDelegate CustomSigner
        {
            get { return mSigningDelegate; }
            set { mSigningDelegate = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SigningDelegate2 mSigningDelegate2 = null;
        /// <summary>
        /// The delegate called to perform a custom signing and timestamping of the PDF content digest and signed attributes.
        /// </summary>
        [Category("Settings"), Description("The delegate called to perform a custom signing and timestamping of the PDF content digest and signed attributes.")]
        public virtual SigningDelegate2 CustomSigner2
        {
            get { return mSigningDelegate2; }
            set { mSigningDelegate2 = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DataType mSigningDelegateArgDataType = DataType.Pkcs9Digest;
        public virtual DataType CustomSignerArgumentType
        {
            get { return mSigningDelegateArgDataType; }
            set { mSigningDelegateArgDataType = value; }
        }

        [Flags]
        public enum State
        {
            None = 0,
            Signing = 1,
            Timestamping = 2,
        }

        internal sealed class SD
        {
            private SigningDelegate signingDelegate;
            private SigningDelegate2 signingDelegate2;

            public SD(Signature s) 
            {
                signingDelegate = s.CustomSigner;
                signingDelegate2 = s.CustomSigner2;
            }
            public SD(SigningDelegate s1, SigningDelegate2 s2)
            {
                signingDelegate = s1;
                signingDelegate2 = s2;
            }
            public bool Exists { get { return signingDelegate != null || signingDelegate2 != null; } }
            /// <summary>
            /// Returns null when no delegate is set, so the signer falls back to the certificate's
            /// own key.
            /// </summary>
            public Func<byte[], int, byte[]> Signer { get { return !Exists ? null : (Func<byte[], int, byte[]>)CustomSign; } }
            
            public byte[] CustomSign(byte[] data, int state)
            {
                // CustomSigner2 takes precedence. The older delegate is used only when
                // CustomSigner2 is null, and it receives no state.
                if (signingDelegate2 != null) return signingDelegate2(data, (State)state);
                if (signingDelegate != null) return signingDelegate(data);
                throw new Exception(ExSR.GetString(ExMsg.NoSigningDelegateProvided));
            }
        }

        /// <summary>
        /// Test whether the two Signatures are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two Signatures are the same.")]
        public bool Equals(Signature other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Return binary X509 certificate(s) data.
        /// </summary>
        [Category("Operation"), Description("Return binary X509 certificate(s) data.")]
        public IEnumerable<byte[]> GetCertificates()
        {
            int count;
            return GetCertificates(out count);
        }

        /// <summary>
        /// Return binary X509 certificate(s) data.
        /// </summary>
        [Category("Operation"), Description("Return binary X509 certificate(s) data.")]
        public IEnumerable<byte[]> GetCertificates(out int outCount)
        {
            Doc doc = Doc;
            return X509.GetCertificates(AbstractDoc.Create(doc, doc.mCertCache), ID, SubFilter, out outCount);
        }

        public void LockFields()
        {
            var sig = new SignatureFieldElement(this);
            // A field lock covering all fields. It is added to the object soup so it can be
            // referenced indirectly.
            var fieldMdp = IndirectObject.FromString("<</Action/All/Type/SigFieldLock>>");
            sig.Host.Soup.Add(fieldMdp);
            var mdp = new SignatureFieldLockElement(fieldMdp);
            sig.EntryLock = mdp;
            // Field locking needs PDF 1.5 or later, so the object's version is raised to 15.
            sig.Object.Version = 15;
        }

        public void Certify()
        {
            Certify(PermittedChanges.FormFilling);
        }

        public void Certify(PermittedChanges changes)
        {
            var catalog = new CatalogElement(Doc.ObjectSoup.Catalog);
            // A document can carry only one DocMDP certification signature, so a second Certify
            // call throws.
            if (catalog.EntryPerms != null && catalog.EntryPerms.EntryDocMDP != null)
            {
                throw new Exception("Document is already certified");
            }

            var sigElement = new SignatureFieldElement(this);
            var mdpElement = (SignatureElement)sigElement.EntryV;

            // must be indirect so need to create a new signature object instead of simply changing the value in the existing one
            if (mdpElement == null)
            {
                // A placeholder signature dictionary is created when V is empty. The DocMDP entry
                // in Perms must reference it indirectly.
                var idx = Doc.AddObject("<</Type/Sig/Filter/Adobe.PPKLite/SubFilter/adbe.pkcs7.detached>>");
                mdpElement = new SignatureElement(Doc.ObjectSoup[idx]);
                sigElement.EntryV = mdpElement;
            }
            // DocMDP needs PDF 1.6 or later, so the object's version is raised to 16.
            mdpElement.Object.Version = 16;
            // P takes the PermittedChanges value: 1 allows no changes, 2 form filling, and 3 form
            // filling plus annotations.
            var refIdx = Doc.AddObject(string.Format("<</TransformMethod/DocMDP/TransformParams<</P {0}/V/1.2/Type/TransformParams>>/Type/SigRef>>", (int)changes));
            var refElement = new SignatureReferenceElement(Doc.ObjectSoup[refIdx]);
            // Any existing Reference array is replaced, not extended.
            mdpElement.EntryReference = new ArrayElement<SignatureReferenceElement>(mdpElement);
            mdpElement.EntryReference.Add(refElement);
            if (catalog.EntryPerms == null)
            {
                catalog.EntryPerms = new PermissionsElement(catalog);
            }
            catalog.EntryPerms.EntryDocMDP = mdpElement;
            if (catalog.EntryDSS == null)
            {
                // An empty DSS is added up front so that later validation data has somewhere to
                // go.
                catalog.EntryDSS = new DocumentSecurityStoreElement(catalog, CreationOptions.Indirect);
                catalog.EntryDSS.EntryType = "/DSS";
            }
        }

        public bool IsCertification
        {
            get
            {
                var sigElement = new SignatureFieldElement(this);
                var mdpElement = (SignatureElement)sigElement.EntryV;
                if (mdpElement != null && mdpElement.EntryReference != null)
                {
                    foreach (var item in mdpElement.EntryReference)
                    {
                        if (item != null)
                        {
                            // Any DocMDP reference marks a certification signature. Other
                            // transform methods, such as FieldMDP, are ignored.
                            if (item.EntryTransformMethod == "/DocMDP")
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Sign a signature using a private key and password.
        /// </summary>
        [Category("Settings"), Description("Sign a signature using a private key and password.")]
        public void Sign(string path, string password)
        {
            if (!File.Exists(path))
            {
                throw PDFException.Create(AtomMessages.Find(ExMsg.FileWasNotFound));
            }
            using (FileStream fs = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read))
            {
                Sign(fs, password, null);
            }
        }

        /// <summary>
        /// Sign a signature using a CustomSigner signing delegate.
        /// </summary>
        [Category("Settings"), Description("Sign a signature using a CustomSigner signing delegate.")]
        public void Sign(Oid oid, DataType dataType, int sizeEstimate, X509Certificate2 cert)
        {
            // Fewer than 32 bytes cannot hold a signature, so such a reserve is rejected with the
            // minimum in the message.
            if (sizeEstimate < 32) throw PDFException.Create(ExSR.GetString(ExMsg.ReservedSpaceInvalid) + 32);
            MaxSignatureLength = sizeEstimate;
            CustomSignerArgumentType = dataType;
            // The delegate check runs after the size and type settings are stored, so a failed
            // call still changes those properties.
            if (CustomSigner == null && CustomSigner2 == null) throw PDFException.Create(ExSR.GetString(ExMsg.NoSigningDelegateProvided));
            Sign(cert, null, oid);
        }
        /// <summary>
        /// Sign a signature using a CustomSigner signing delegate.
        /// </summary>
        [Category("Settings"), Description("Sign a signature using a CustomSigner signing delegate.")]
        public void Sign(Oid oid, DataType dataType, int sizeEstimate)
        {
            Sign(oid, dataType, sizeEstimate, null);
        }

        /// <summary>
        /// Sign a signature using a private key and password.
        /// </summary>
        [Category("Settings"), Description("Sign a signature using a private key and password.")]
        public void Sign(byte[] data, string password)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                Sign(ms, password, null);
            }
        }
        /// <summary>
        /// Sign a signature using a private key and password.
        /// </summary>
        [Category("Settings"), Description("Sign a signature using a private key and password.")]
        public void Sign(Stream stream, string password)
        {
            Sign(stream, password, null);
        }
        /// <summary>
        /// Sign a signature using a private key and password.
        /// </summary>
        [Category("Settings"), Description("Sign a signature using a private key and password.")]
        public void Sign(Stream stream, string password, Oid oid)
        {
            X509Certificate2 cert = WebAlvetor.ABCpdf14.Internal.CMS.SigningCertificate.GetExportableCertFromStream(stream, password);
            Sign(cert, true, oid, null);
        }

        /// <summary>
        /// Sign a signature using a private key.
        /// </summary>
        [Category("Settings"), Description("Sign a signature using a private key.")]
        public void Sign(X509Certificate2 cert, bool silent)
        {
            // With a PAdES level set, the silent flag is ignored and SHA-256 is always used,
            // through the SecureString overload.
            if(CompliancePades != PadesLevel.None) 
            {
                Sign(cert, null, new Oid(CryptoConfig.MapNameToOID(ABCOID.OID_SHA256)));
            } 
            else 
            {
                Sign(cert, silent, null, null);
            }
        }

        /// <summary>
        /// Sign a signature using a private key.
        /// </summary>
        [Category("Settings"), Description("Sign a signature using a private key.")]
        public void Sign(X509Certificate2 cert, bool silent, Oid oid, X509IncludeOption? option)
        {
            var signingOid = oid ?? new Oid(CryptoConfig.MapNameToOID(ABCOID.OID_SHA256));
            // PAdES signing goes through the SecureString overload, which adds the whole chain and
            // detailed build info. The silent flag and the include option are dropped.
            if (CompliancePades != PadesLevel.None)
            {
                Sign(cert, null, signingOid);
                return;
            }
            // Cleared first, so a failed Initialise leaves no helper. FindSignatureToSign then
            // skips this field.
            SignatureHelper = null;
            try
            {
                // An internal document setting scales the space reserved for the signature
                // contents.
                CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, "$Internal.SignatureSizeMultiplier"); 
                CMSSigner.TimestampServiceUrl = mTimestampServiceUrl;
                CMSSigner.TimestampHashAlgorithm = mTimestampHashAlgorithm;
                CMSSigner.ExternalSigningDelegate = new SD(this).Signer;
                CMSSigner.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
                CMSSigner.MaxSignatureLength = MaxSignatureLength;
                CMSSigner.Compliance = (SignatureCompliance)CompliancePades;
                // The original oid is passed here, not signingOid, so a null oid reaches
                // Initialise unchanged.
                CMSSigner.Initialise(cert, null, oid, silent, option);
                // The name and time come from the certificate and signer, and they overwrite any
                // Signer or SigningUtcTime set earlier.
                SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);
                SignatureHelper = new SignatureHelper(CMSSigner);
                // Registration comes last, so only a fully initialised signature is queued for
                // signing on commit.
                RegisterSelf();
            }
            catch (PDFException) { throw; }
            catch (Exception e) { throw PDFException.Transcode(e, false); }
        }

        /// <summary>
        /// Sign a signature using a private key - supports Hardware Security Modules
        /// </summary>
        [Category("Settings"), Description("Sign a signature using a private key - supports Hardware Security Modules")]
        public void Sign(X509Certificate2 cert, SecureString password, Oid oid)
        {
            SignatureHelper = null;
            try
            {
                CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, "$Internal.SignatureSizeMultiplier");
                CMSSigner.TimestampServiceUrl = mTimestampServiceUrl;
                CMSSigner.TimestampHashAlgorithm = mTimestampHashAlgorithm;
                CMSSigner.ExternalSigningDelegate = new SD(this).Signer;
                CMSSigner.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
                CMSSigner.MaxSignatureLength = MaxSignatureLength;
                CMSSigner.Compliance = (SignatureCompliance)CompliancePades;
                CMSSigner.IncludeDetailedBuildInfo = IncludeDetailedBuildInfo;
                // A non-null password is passed as the silent flag. The whole certificate chain is
                // always included here.
                CMSSigner.Initialise(cert, password, oid, password != null, X509IncludeOption.WholeChain);
                SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);
                SignatureHelper = new SignatureHelper(CMSSigner);
                RegisterSelf();
            }
            catch (PDFException) { throw; }
            catch (Exception e) { throw PDFException.Transcode(e, false); }
        }

        internal void SetSignerNameAndDate(string pkSigner, DateTime time)
        {
            if (!string.IsNullOrWhiteSpace(pkSigner))
                Signer = pkSigner;
            if (time != default(DateTime))
                SigningUtcTime = time.ToUniversalTime();
        }

        public void Timestamp(Oid oid, int reserve)
        {
            Timestamp(oid, CustomSignerArgumentType, reserve);
        }

        public void Timestamp(Oid oid, DataType dataType, int reserve)
        {
            var Log = XSettings.Log ?? new StringBuilder();
            Log.AppendLine($"***SigLog: Initiating timestamp attempt of sig '{Name}' in Signature.cs");
            // The value labelled dataType in the log is actually the reserve size.
            Log.AppendLine($"...Oid: '{ABCOID.GetOidName(oid)}'; dataType '{reserve}'");
            if (TimestampServiceUrl != null)
            {
                Log.AppendLine($"...Timestamp service URL '{TimestampServiceUrl}'");
            }
            else if (CustomSigner != null || CustomSigner2 != null)
            {
                Log.AppendLine("...No Timestamp service URL but has CustomSigner!");
            }

            // A time stamp needs either a service URL or a delegate. When both exist, both are
            // given to the stamper.
            if (CustomSigner == null && CustomSigner2 == null && TimestampServiceUrl == null)
            {
                throw PDFException.Create(ExSR.GetString(ExMsg.NoSigningDelegateProvided));
            }
            CustomSignerArgumentType = dataType;
            SignatureHelper = null;
            try
            {
                DocTimeStamper signer = new DocTimeStamper();
                signer.TimestampServiceUrl = TimestampServiceUrl;
                signer.TimestampHashAlgorithm = oid;
                if (CustomSigner != null || CustomSigner2 != null)
                {
                    signer.ExternalSigningDelegate = new SD(this).CustomSign;
                    signer.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
                    // The reserve only applies when a delegate produces the token. With a URL
                    // alone, the stamper sizes the space itself.
                    signer.MaxSignatureLength = reserve;
                }
                signer.SignatureSizeMultiplier = Doc.GetInfoInt(0, "$Internal.SignatureSizeMultiplier");
                SignatureHelper helper = new SignatureHelper(signer);
                SignatureHelper = helper;
                RegisterSelf();
            }
            catch (PDFException) { throw; }
            catch (Exception e) { throw PDFException.Transcode(e, false); }
            Log.AppendLine($"***SigLog: Completed timestamp attempt of sig '{Name}' in Signature.cs");
        }

        public void AddLTV(Oid oid)
        {
            var Log = XSettings.Log ?? new StringBuilder();
            Log.AppendLine($"***SigLog: Initiating AddLTV of '{Name}' in Signature.cs");
            Log.AppendLine($"...Oid: '{ABCOID.GetOidName(oid)}'");
            // A new SD reads the delegates as they are at the time of the call.
            new SignatureOperation(Doc) { Log = Log }.AddLongTermValidation(this, TimestampServiceUrl, new SD(this).Signer, (SigningDelegateArgumentType)CustomSignerArgumentType, oid);
            Log.AppendLine($"***SigLog: Completed add LTV for '{Name}' in Signature.cs");
        }

        internal void RegisterSelf()
        {
            // The list is created lazily. Adding the same name twice queues duplicates, and
            // FindSignatureToSign returns the first entry that has a helper.
            if (Doc.mSignaturesToSign == null) Doc.mSignaturesToSign = new List<string>();
            Doc.mSignaturesToSign.Add(Name);
        }

        /// <summary>
        /// Commit a previously signed signature to the document.
        /// </summary>
        [Category("Settings"), Description("Commit a previously signed signature to the document.")]
        public void Commit()
        {
            var Log = XSettings.Log ?? new StringBuilder();
            Log.AppendLine($"***SigLog: Initiating commit of sig '{Name}' in Signature.cs");
            PartialCommit();
            Doc.Commit();
            Log.AppendLine($"***SigLog: Completed commit of sig '{Name}' in Signature.cs");
        }

        internal bool PartialCommit()
        {
            var Log = XSettings.Log ?? new StringBuilder();
            // Returns false without doing anything while LTV data is already being added, below
            // PAdES B-LT, or once Validate has read the level from existing content. The first
            // guard stops the Timestamp and AddLongTermValidation calls below from re-entering
            // this method.
            if (mSigningLTVData || CompliancePades < PadesLevel.PAdES_B_LT || mPadesAutomaticDetectionFromSignatureContentComplete)
                return false;
            Log.AppendLine($"***SigLog: Initiating partial commit of sig '{Name}' in Signature.cs");
            try
            {
                // Set before any work and cleared in the finally block, so a throw part way
                // through cannot leave the signature refusing every later partial commit.
                mSigningLTVData = true;
                string name = Name;
                // For B-LTA the document time stamp field is created before the commit, so it is
                // written in the same revision as this signature. It is signed by the Timestamp
                // call further down.
                string timestampName = CompliancePades == PadesLevel.PAdES_B_LTA ? Doc.Form.AddDocTimestamp().Name : null;
                SignatureOperation.AddDeveloperExtensions(Doc);
                // The pending signature must be written to the file before validation data can be
                // gathered for it, because that data covers the signature bytes as committed.
                Doc.Commit();
                // The pending list is cleared after the commit so this signature is not signed a
                // second time by later commits.
                Doc.mSignaturesToSign = null;
                var ltv = new SignatureOperation(Doc) { Log = Log, ReferenceCertificates = mReferenceCertificates };
                // The field is looked up again by name after the commit rather than using this
                // instance, so the operation works on the committed field. The SD is built from
                // the current delegates.
                ltv.AddLongTermValidation((Signature)Doc.Form.Fields[name], mTimestampServiceUrl, new SD(CustomSigner, CustomSigner2).Signer, (SigningDelegateArgumentType)CustomSignerArgumentType, mTimestampHashAlgorithm);
                if (timestampName != null)
                {
                    ltv.ReferenceCertificates = mReferenceCertificates;
                    Signature timestamp = (Signature)Doc.Form.Fields[timestampName];
                    timestamp.TimestampServiceUrl = mTimestampServiceUrl;
                    timestamp.CustomSigner2 = CustomSigner2;
                    // With no CustomSigner2 the reserve is passed as zero. Timestamp only applies
                    // MaxSignatureLength when a delegate exists.
                    int maxLength = (CustomSigner2 == null) ? 0 : MaxSignatureLength;
                    timestamp.CustomSignerArgumentType = CustomSignerArgumentType;
                    // The time stamp uses the same hash algorithm as the time stamp request, and
                    // it reuses this signature's URL and callback settings.
                    timestamp.Timestamp(mTimestampHashAlgorithm, maxLength);
                }
            }
            finally { mSigningLTVData = false; }
            Log.AppendLine($"***SigLog: Completed partial commit of sig '{Name}' in Signature.cs");
            return true;
        }

        /// <summary>
        /// Check and validate the status of this signature.
        /// </summary>
        [Category("Settings"), Description("Check and validate the status of this signature.")]
        public bool Validate()
        {
            return Validate(true, CertificateCache.NewNull());
        }

        internal bool Validate(bool strict, CertificateCache certCache)
        {
            var Log = XSettings.Log ?? new StringBuilder();
            Log.AppendLine($"***SigLog: Initiating Validate of '{Name}' in Signature.cs");

            // All results are reset to the failing state before validation. When Doc is null or
            // validation throws, the properties therefore report "not valid" rather than keeping
            // stale values.
            mIsModified = true;
            mIsTrusted = false;
            mIsTimeValid = false;
            mIsSecure = false;
            mHashOid = null;
            mPadesLevel = PadesLevel.None;
            Validity = null;

            Doc doc = Doc;
            if (doc != null)
            {
                try
                {
                    // A document time stamp has no signing time of its own, so MinValue is passed.
                    // An ordinary signature passes the time recorded in its dictionary.
                    DateTime predefinitiveValidationTime = IsDocumentTimeStamp ? DateTime.MinValue : GetInfoDate(ABCInfo.INFO_TIME);
                    // Certificates from certCache are used when it holds a value. Otherwise the
                    // document's own certificate cache is used.
                    SignatureValidator sigValidator = new SignatureValidator(AbstractDoc.Create(doc, certCache.GetValueOrDefault(doc.mCertCache)), ID, SubFilter, predefinitiveValidationTime);
                    // The boolean is true only for EntireChainTrust. CertificateSignatureOnly
                    // turns full chain validation off.
                    sigValidator.ChainValidationPolicy =  mSigningPolicy == ValidationPolicyType.EntireChainTrust;
                    WebAlvetor.ABCpdf13.Operations.Crypto.SignatureHelper helper = new WebAlvetor.ABCpdf13.Operations.Crypto.SignatureHelper(this);
                    // The validator reports time stamps by position, and this lambda passes each
                    // one to the helper with "/Doc" as the context.
                    sigValidator.ValidateTimestamp = new Action<int, SignatureProperties>((pos, props) => helper.ValidateTimestamp(new IntPtr(pos), "/Doc", props));
                    WebAlvetor.ABCpdf.Crypto.SignatureProperties result = sigValidator.Validate(strict);
                    Validity = new ValidationInfo(result);

                    mSigner = result.Name;
                    mTime = result.SigningTime;
                    mPadesLevel = (PadesLevel)result.Compliance;
                    // Marks the PAdES level as read from the signature itself. This stops
                    // PartialCommit from adding LTV data a second time, until CompliancePades is
                    // set again.
                    mPadesAutomaticDetectionFromSignatureContentComplete = true;
                    mHashOid = result.DigestAlgorithmOid;
                    mIsModified = result.IsModified;
                    mIsTrusted = result.IsTrusted;
                    mIsTimeValid = result.IsTimeValid;
                    mIsSecure = !result.IsCorrupted;
                }
                catch (PDFException) { throw; }
                catch (Exception e) { throw PDFException.Transcode(e, false); }
            }
            Log.AppendLine($"***SigLog: Completed Validate of '{Name}' in Signature.cs");
            // Validate returns false when the document is missing, meaning Validity stays null.
            // Otherwise it requires unmodified, trusted, time-valid and uncorrupted, as in
            // ValidationInfo.IsOK.
            return Validity != null && Validity.IsOK;
        }

        /// <summary>
        /// Check and validate the status of this signature.
        /// </summary>
        [Category("Settings"), Description("Check and validate the status of this signature.")]
        public bool Validate(IEnumerable certificates)
        {
            return Validate(certificates, true);
        }

        internal bool Validate(IEnumerable certificates, bool strict)
        {
            // A null certificate collection skips the import but still validates against the
            // document cache.
            Doc doc = certificates == null ? null : Doc;
            if (doc != null)
            {
                Exception ex;
                doc.mCertCache.AddOrImportRange(certificates, out ex);
                if (ex != null) throw ex;
            }
            // The certificates were added to the document cache, so an empty cache is passed here
            // and the validator falls back to the document cache.
            return Validate(strict, CertificateCache.NewNull());
        }

        /// <summary>
        /// Check and validate the status of this signature.
        /// </summary>
        [Category("Settings"), Description("Check and validate the status of this signature.")]
        public bool Validate(string[] certificatePaths)
        {
            Doc doc = certificatePaths == null ? null : Doc;
            if (doc != null) doc.mCertCache.ImportRange(certificatePaths);
            return Validate();
        }

        /// <summary>
        /// Check and validate the status of this signature.
        /// </summary>
        [Category("Settings"), Description("Check and validate the status of this signature.")]
        public bool Validate(CertificateCollection certificates)
        {
            if (certificates == null) throw new ArgumentNullException(nameof(certificates));
            // Only the given collection's certificates are used, not the document's cache.
            return Validate(true, certificates.CertCache);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mPadesAutomaticDetectionFromSignatureContentComplete;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mMaxSignatureLength;
        public int MaxSignatureLength
        {
            get { return mMaxSignatureLength; }
            set { mMaxSignatureLength = value; } 
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ValidationInfo mValidityInfo = null;
        /// <summary>
        /// The validation properties of the signature returned by the last call to Validate().
        /// </summary>
        [Category("Settings"), Description("The validation properties of the signature returned by the last call to Validate().")]
        public ValidationInfo Validity
        {
            get { return mValidityInfo; }
            private set { mValidityInfo = value; }
        }

        internal static Signature FindSignatureToSign(Doc doc)
        {
            // Returns the first registered field that still has a SignatureHelper. Fields whose
            // signing setup failed are skipped.
            if (doc.mSignaturesToSign == null) return null;
            foreach (string fieldName in doc.mSignaturesToSign)
            {
                // The "as" cast yields null when the name no longer names a signature field.
                Signature signature = doc.Form[fieldName] as Signature;
                if (signature != null && signature.SignatureHelper != null) return signature;
            }
            return null;
        }
    }
}
