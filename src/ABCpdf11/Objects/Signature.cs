using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.X509;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf14.Internal.CMS;
using WebAlvetor.ABCpdf.Crypto;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf11.Objects
{
    /// <summary>
    /// A digital Signature Field.
    /// </summary>
    [Category("Component")]
    [Description("A digital Signature Field.")]
    public class Signature : Field, IEquatable<Signature>
    {
        #region Events

        #region CustomSigner

        /// <summary>
        /// The delegate type called to perform a custom signing of the PDF content digest and signed attributes.
        /// </summary>
        /// <param name="data">The data to be signed, defined by this object's argumentType.</param>
        [Category("Settings")]
        [Description("The delegate type called to perform a custom signing of the PDF content digest and signed attributes.")]
        public delegate byte[] SigningDelegate(byte[] data);

        /// <summary>
        /// The type of data which will be passed to the custom signing delegate.
        /// </summary>
        [Category("Settings")]
        [Description("The type of data which will be passed to the custom signing delegate.")]
        public enum DataType
        {
            /// <summary>
            /// A Pkcs9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated.
            /// </summary>
            [Category("Settings")]
            [Description("A Pkcs9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated.")]
            Pkcs9Digest,

            /// <summary>
            /// A hashed digest of the document data.
            /// </summary>
            [Category("Settings")]
            [Description("A hashed digest of the document data.")]
            RawDigest,
        }

        /// <summary>
        /// The delegate called to perform a custom signing of the PDF content digest and signed attributes.
        /// </summary>
        [Category("Settings")]
        [Description("The delegate called to perform a custom signing of the PDF content digest and signed attributes.")]
        public virtual SigningDelegate CustomSigner
        {
            get { return mExternalSigner; }
            set { mExternalSigner = value; }
        }

        internal SigningDelegate mExternalSigner;
        internal DataType mExternalSignerArgumentType;
        internal int mMaxSignatureBytes;

        #endregion

        #region SigningRevision

        /// <summary>
        /// The revision at which the signature was signed.
        /// </summary>
        [Category("Settings")]
        [Description("The revision at which the signature was signed.")]
        public virtual int SigningRevision
        {
            get
            {
                // V points to the signed value dictionary. Its revision shows where the signature
                // was applied. When there is no value, this falls back to the field's own
                // revision.
                var signed = ResolveObj(Atom.GetItem(Atom, "V"));
                return signed == null ? Revision : signed.Revision;
            }
        }

        #endregion

        #endregion

        #region Constructors

        internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        #endregion

        #region Properties

        internal RevocationPolicy DSSPolicy
        {
            get { return mDSSPolicy; }
            set { mDSSPolicy = value; }
        }

        
        /// <summary>
        /// Test whether the two Signatures are the same.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        [Category("Settings")]
        [Description("Test whether the two Signatures are the same.")]
        public bool Equals(Signature other) { return base.Equals(other); }

        #region CompliancePades
            
        /// <summary>
        /// The compliance level of the signature.
        /// </summary>
        [Category("Settings")]
        [Description("The compliance level of the signature.")]
        public PadesLevel CompliancePades { get { return mCompliancePAdES; } set { mCompliancePAdES = value; mIsValidated = false; } }
        #endregion

        #region ValidationPolicy

        /// <summary>
        /// The validation policy type for certificates.
        /// </summary>
        [Category("Settings")]
        [Description("The validation policy type for certificates.")]
        public enum ValidationPolicyType
        {
            /// <summary>
            /// Chain must have a trusted root.
            /// </summary>
            [Category("Settings")]
            [Description("Chain must have a trusted root.")]
            EntireChainTrust,

            /// <summary>
            /// Certificate(s) must have been signed with specified public keys.
            /// </summary>
            [Category("Settings")]
            [Description("Certificate(s) must have been signed with specified public keys.")]
            CertificateSignatureOnly,
        }

        /// <summary>
        /// The validation policy for certificates.
        /// </summary>
        [Category("Settings")]
        [Description("The validation policy for certificates.")]
        public ValidationPolicyType ValidationPolicy
        {
            get { return mValidationPolicy; }
            set { mValidationPolicy = value; }
        }
        #endregion

        #region Validity

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ValidationInfo mValidity;
        internal ValidationInfo Validity { get { return mValidity; } }
        void Validity_set(ValidationInfo info) { mValidity = info;}

        /// <summary>
        /// The signature validation properties of a PDF signature.
        /// </summary>
        [Category("Component")]
        [Description("The validation properties of a PDF signature.")]
        internal class ValidationInfo
        {
            #region Variables

            [DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal SignatureProperties mProps;

            #endregion

            #region Constructors

            internal ValidationInfo(SignatureProperties sigProperties) => mProps = sigProperties;

            #endregion

            #region Properties

            #region SignerName

            /// <summary>
            /// The name of the signer of the signature as specified on the signer's certificate.
            /// </summary>
            [Category("Settings")]
            [Description("The name of the signer of the signature as specified on the signer's certificate.")]
            public String SignerName => mProps.Name;

            #endregion

            #region SigningTime

            /// <summary>
            /// The most authoritative UTC signing time for the signature.
            /// </summary>
            [Category("Settings")]
            [Description("The most authoritative UTC signing time for the signature.")]
            public DateTime SigningTime => mProps.SigningTime;

            #endregion

            #region SigningTimeIsTrusted

            /// <summary>
            /// Whether the SigningTime is an embedded timestamp.
            /// </summary>
            [Category("Settings")]
            [Description("Whether the SigningTime is an embedded timestamp.")]
            public bool SigningTimeIsTrusted => mProps.SignatureHasTrustedTime;

            #endregion

            #region RevocationCheckingTime

            /// <summary>
            /// The time the signature was validated. For signatures with long-term validation information this may be in the past.
            /// </summary>
            [Category("Settings")]
            [Description("The time the signature was validated. For signatures with long-term validation information this may be in the past.")]
            public DateTime? RevocationCheckingTime => mProps.GetValidationTime();
            #endregion

            #region SignatureIsLTVEnabled

            /// <summary>
            /// Whether the signature has long-term validation information
            /// </summary>
            [Category("Settings")]
            [Description("Whether the signature has long-term validation information")]
            public bool SignatureIsLTVEnabled => mProps.HasValidLTVData;

            #endregion

            #region DocumentRevision

            /// <summary>
            /// The document revision the signature applies to.
            /// </summary>
            [Category("Settings")]
            [Description("The document revision the signature applies to.")]
            public int DocumentRevision => mProps.Revision;

            #endregion

            #region CertificateChain
            /// <summary>
            /// The X509Chain as used to validate the signature.
            /// </summary>
            [Category("Settings")]
            [Description("The X509Chain as used to validate the signature.")]
            public X509Chain CertificateChain => mProps.CertificateChain;

            #endregion

            #region IsOK

            [DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            internal bool IsOK => !mProps.IsModified && mProps.IsTrusted && mProps.IsTimeValid && !mProps.IsCorrupted;

            #endregion

            #endregion
        }
        #endregion

        #region PadesLevel

        /// <summary>
        /// The PAdES digital signature standard the signature should conform to.
        /// </summary>
        [Category("Settings")]
        [Description("The PAdES digital signature standard the signature should conform to.")]
        public enum PadesLevel
        {
            /// <summary>
            /// No electronic digital signature standard.
            /// </summary>
            [Category("Settings")]
            [Description("No electronic digital signature standard.")]
            None,

            /// <summary>
            /// Conforming to ETSI PAdES baseline level B-B.
            /// </summary>
            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-B.")]
            PAdES_B_B,

            /// <summary>
            /// Conforming to ETSI PAdES baseline level B-T.
            /// </summary>
            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-T.")]
            PAdES_B_T,

            /// <summary>
            /// Conforming to ETSI PAdES baseline level B-LT.
            /// </summary>
            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-LT.")]
            PAdES_B_LT,

            /// <summary>
            /// Conforming to ETSI PAdES baseline level B-LTA.
            /// </summary>
            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-LTA.")]
            PAdES_B_LTA
        } 
        #endregion

        internal enum RevocationPolicy
        {
            /// <summary>
            /// Only fetch OCSP.
            /// </summary>
            Ocsp = 1,
            /// <summary>
            /// Only fetch CRL.
            /// </summary>
            Crl = 2,
            /// <summary>
            /// Fetch OCSP then failover to CRL if needed.
            /// </summary>
            OcspThenCrl = 3,
            /// <summary>
            /// Fetch CRL then failover to OCSP if needed.
            /// </summary>
            CrlThenOcsp = 4
        }
        #endregion

        #region Methods

        #region GetCertificates

        /// <summary>
        /// Return binary X509 certificate(s) data.
        /// </summary>
        [Category("Operation")]
        [Description("Return binary X509 certificate(s) data.")]
        public IEnumerable< byte[] > GetCertificates() => GetCertificates( out _ );

        /// <summary>
        /// Return binary X509 certificate(s) data.
        /// </summary>
        [Category("Operation")]
        [Description("Return binary X509 certificate(s) data.")]
        public IEnumerable<byte[]> GetCertificates(out int outCount)
        {
            // SubFilter picks how the certificates are pulled from the signature contents.
            return X509.GetCertificates(AbstractDoc.Create(Doc), ID, SubFilter, out outCount);
        }

        #endregion

        #region Sign
        ///<summary>
        /// Sign a signature using a private key and password.
        ///</summary>
        /// <param name="path">The path to the file holding the private key.</param>
        /// <param name="password">The password for the private key.</param>
        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(String path, String password)
        {
            if (!File.Exists(path)) { throw PDFException.Create(am.bkh(-420762842)); };
            using (var fileStream = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read)) { Sign(fileStream, password, null); }
        }

        ///<summary>
        /// Sign a signature using a CustomSigner signing delegate.
        ///</summary>
        /// <param name="oid">OID of the digest algorithm to use.</param>
        /// <param name="dataType">The type of data which will be passed to the custom signing delegate.</param>
        /// <param name="sizeEstimate">An estimate of the signature size when the output is serialized to an ASN.1 DER structure.</param>
        [Category("Settings")]
        [Description("Sign a signature using a CustomSigner signing delegate.")]
        public void Sign(Oid oid, DataType dataType, int sizeEstimate)
        {
            // The estimate sets the space reserved in the file for the signature that the delegate
            // returns. Any value below 32 bytes is rejected before any state is changed.
            if (sizeEstimate < 32) { throw PDFException.Create(am.bkh(-420788607) + 32.ToString()); }
            mMaxSignatureBytes = sizeEstimate;
            mExternalSignerArgumentType = dataType;
            // The size and the data type are stored before this check. If the check throws, those
            // two fields keep the new values even though no signing took place.
            if (CustomSigner == null) { throw PDFException.Create(am.bkh(-420788521)); }
            // A null certificate and password make the helper rely on the CustomSigner delegate
            // for the signature bytes. The oid picks the digest algorithm.
            Sign(default(X509Certificate2), default(SecureString), oid);
        }

        ///<summary>
        /// Sign a signature using a private key and password.
        ///</summary>
        /// <param name="data">The Pkcs12 formatted X509 private key used for signing the document.</param>
        /// <param name="password">The password for the private key.</param>
        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(byte[] data, String password)
        {
            using (var ms = new MemoryStream(data)) { Sign(ms, password, null); }
        }

        ///<summary>
        /// Sign a signature using a private key and password.
        ///</summary>
        /// <param name="stream">A Pkcs12 formatted X509 private key stream used for signing the document.</param>
        /// <param name="password">The password for the private key.</param>
        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(Stream stream, String password) { Sign(stream, password, null); }

        ///<summary>
        /// Sign a signature using a private key and password.
        ///</summary>
        /// <param name="stream">A Pkcs12 formatted X509 private key stream used for signing the document.</param>
        /// <param name="password">The password for the private key.</param>
        /// <param name="oid">The OID of the digest algorithm to use to hash the PDF document.</param>
        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(Stream stream, String password, Oid oid)
        {
            var cert = SigningCertificate.GetExportableCertFromStream(stream, password);
            Sign(cert, true, oid, null);
        }

        ///<summary>
        /// Sign a signature using a private key.
        ///</summary>
        /// <param name="cert">The X509 certificate with a private key to sign with.</param>
        /// <param name="silent">Do not show a private key selection dialog if true.</param>
        [Category("Settings")]
        [Description("Sign a signature using a private key.")]
        public void Sign(X509Certificate2 cert, bool silent)
        {
            // With any PAdES level set, the silent flag is ignored. The HSM-capable overload is
            // called with a fixed SHA-256 digest.
            if (CompliancePades != PadesLevel.None)
            {
                Sign(cert, default(SecureString), new Oid(CryptoConfig.MapNameToOID("SHA256")));
                return;
            }
            Sign(cert, silent, null, null);
        }

        ///<summary>
        /// Sign a signature using a private key.
        ///</summary>
        /// <param name="cert">The X509 certificate with a private key to sign with.</param>
        /// <param name="silent">Do not show a private key selection dialog if true.</param>
        /// <param name="oid">The OID of the digest algorithm to use to hash the PDF document.</param>
        /// <param name="option">How to include chaining certificates.</param>
        [Category("Settings")]
        [Description("Sign a signature using a private key.")]
        public void Sign(X509Certificate2 cert, bool silent, Oid oid, X509IncludeOption? option)
        {
            // When no oid is given, SHA-256 is used on the PAdES path. The non-PAdES path below
            // still passes the original oid, which may be null, to Initialise.
            var digestOid = oid ?? new Oid(CryptoConfig.MapNameToOID("SHA256"));

            // PAdES signing always goes through the SecureString overload. That overload includes
            // the whole chain no matter what option was given, and its silent flag is worked out
            // from the password.
            if (CompliancePades != PadesLevel.None)
            {
                Sign(cert, default(SecureString), digestOid);
                return;
            }
            // The old helper is dropped first, so that if initialisation fails,
            // FindSignatureToSign does not pick up a stale signer.
            SignatureHelper = null;
            try
            {
                var helper = CMSSigner;
                // The size multiplier comes from the document's info settings and scales the
                // reserved space for the signature contents.
                helper.SignatureSizeMultiplier = Doc.GetInfoInt(0, am.bkh(-420762879));
                helper.TimestampServiceUrl = TimestampServiceUrl;
                helper.TimestampHashAlgorithm = mTimestampHashAlgorithm;
                // This is null when no CustomSigner is set. The helper then signs with the
                // certificate's own private key.
                helper.ExternalSigningDelegate = new SD(this).Signer;
                helper.ExternalSignerArgumentType = (SigningDelegateArgumentType)mExternalSignerArgumentType;
                helper.MaxSignatureLength = mMaxSignatureBytes;
                // This cast relies on PadesLevel and SignatureCompliance having matching
                // underlying values.
                helper.Compliance = (ABCpdf.Crypto.SignatureCompliance)mCompliancePAdES;
                helper.Initialise(cert, null, oid, silent, option);
                // The signer name and time from the certificate are written to the field, but only
                // when they are non-empty. See SetSignerNameAndDate.
                this.SetSignerNameAndDate(helper.SignerName, helper.SigningTime);
                this.SignatureHelper = new SignatureHelper(helper);
                // The field is queued by name, and the actual signing happens when the document is
                // committed.
                RegisterSelf();
            }
            catch (PDFException) { throw; }
            catch (Exception e) { throw PDFException.Transcode(e, false); }
        }

        ///<summary>
        /// Sign a signature using a private key - supports Hardware Security Modules
        ///</summary>
        /// <param name="cert">The X509 certificate with a private key to sign with. The private key can reside in a HSM.</param>
        /// <param name="password">Provided if the private key is protected by a password.</param>
        /// <param name="oid">The OID of the digest algorithm to use to hash the PDF document.</param>
        [Category("Settings")]
        [Description("Sign a signature using a private key - supports Hardware Security Modules")]
        public void Sign(X509Certificate2 cert, SecureString password, Oid oid)
        {
            SignatureHelper = null;
            try
            {
                var helper = CMSSigner;
                helper.SignatureSizeMultiplier = Doc.GetInfoInt(0, am.bkh(-420762879));
                helper.TimestampServiceUrl = TimestampServiceUrl;
                helper.TimestampHashAlgorithm = mTimestampHashAlgorithm;
                helper.ExternalSigningDelegate = new SD(this).Signer;
                helper.ExternalSignerArgumentType = (SigningDelegateArgumentType)mExternalSignerArgumentType;
                helper.MaxSignatureLength = mMaxSignatureBytes;
                helper.Compliance = (ABCpdf.Crypto.SignatureCompliance)mCompliancePAdES;
                // A non-null password is taken to mean silent operation with no key-selection
                // dialog. The whole certificate chain is always embedded.
                helper.Initialise(cert, password, oid, password != null, X509IncludeOption.WholeChain);
                this.SetSignerNameAndDate(helper.SignerName, helper.SigningTime);
                this.SignatureHelper = new SignatureHelper(helper);
                RegisterSelf();
            }
            catch (PDFException) { throw; }
            catch (Exception e) { throw PDFException.Transcode(e, false); }
        }

        /// <summary>
        /// This wraps the CustomSigner delegate that exists at the moment of construction. Setting
        /// CustomSigner later does not affect a helper that is already set up.
        /// </summary>
        internal sealed class SD
        {
            SigningDelegate mCustomSigningDelegate;

            public SD(Signature s) => mCustomSigningDelegate = s.CustomSigner;

            public bool Exists => mCustomSigningDelegate != null;

            /// <summary>
            /// Null signals that there is no external signer, so the callers fall back to key-based
            /// signing.
            /// </summary>
            public Func<byte[], int, byte[]> Signer => (!this.Exists) ? null : new Func<byte[], int, byte[]>(CustomSign);

            /// <summary>
            /// The state argument is ignored. The user delegate only takes the data bytes.
            /// </summary>
            public byte[] CustomSign(byte[] data, int state)
            {
                if (mCustomSigningDelegate != null)
                    return mCustomSigningDelegate(data);

                throw new Exception(am.bkh(-420788581));
            }
        }

        #endregion

        #region SetSignerNameAndDate

        internal void SetSignerNameAndDate(string pkSigner, DateTime time)
        {
            // A blank name or a default time keeps the existing field values, so they are never
            // cleared here.
            if (!String.IsNullOrWhiteSpace(pkSigner)) { Signer = pkSigner; }
            if (time != default(DateTime)) { SigningUtcTime = time; }
        }

        #endregion

        #region Timestamp

        internal void Timestamp(Oid oid, int reserve)
        {
            // Exactly one source has to be configured. Either a custom delegate produces the
            // timestamp token, or a timestamp service URL is used. Setting both or neither throws.
            if (CustomSigner != null && TimestampServiceUrl != null)
            {
                throw PDFException.Create(am.bkh(-420788711));
            }
            else if (CustomSigner == null && TimestampServiceUrl == null)
            {
                throw PDFException.Create(am.bkh(-420788301));
            }

            SignatureHelper = null;
            try
            {
                var ts = new DocTimeStamper();
                ts.TimestampServiceUrl = TimestampServiceUrl;
                ts.TimestampHashAlgorithm = oid;
                if (CustomSigner != null)
                {
                    ts.ExternalSigningDelegate = new SD(this).Signer;
                    // The reserve is used as the maximum token length only for a custom signer.
                    // With a URL, the service response decides the size.
                    ts.MaxSignatureLength = reserve;
                }
                ts.SignatureSizeMultiplier = Doc.GetInfoInt(0, am.bkh(-420762879));
                SignatureHelper = new SignatureHelper(ts);
                RegisterSelf();
            }
            catch (PDFException) { throw; }
            catch (Exception e) { throw PDFException.Transcode(e, false); }
        }
        #endregion

        #region AddLTV
        internal void AddLTV(Oid oid)
        {
            var op = new SignatureOperation(Doc);
            op.AddLongTermValidation(this, TimestampServiceUrl, oid);
        }
        #endregion

        #region RegisterSelf

        internal void RegisterSelf()
        {
            // The list is created lazily. Adding the same name twice puts it on the list twice.
            if (Doc.mSignaturesToSign == null) { Doc.mSignaturesToSign = new List<string>(); }
            Doc.mSignaturesToSign.Add(Name);
        }

        #endregion

        #region Commit

        ///<summary>
        /// Commit a previously signed signature to the document.
        ///</summary>
        [Category("Settings")]
        [Description("Commit a previously signed signature to the document.")]
        public void Commit()
        {
            PartialCommit();
            Doc.Commit();
        }

        internal bool PartialCommit()
        {
            // Only PAdES B-LT and above need work after the first signing, so lower levels return
            // false at once. The re-entry guard stops Doc.Commit from calling back into this
            // method. Validate leaves mIsValidated true and so also blocks this path, which keeps
            // a signature that was loaded and checked from having LTV data added again.
            if (mCommitting || CompliancePades < PadesLevel.PAdES_B_LT || mIsValidated) { return false; }
            try
            {
                mCommitting = true;

                var sigName = Name;
                // The document timestamp field has to be created before the commit, so that the
                // same incremental save writes it alongside the signature. Its name is kept
                // because the field objects are looked up again after the commit.
                string docTimestamp = CompliancePades == PadesLevel.PAdES_B_LTA ? Doc.Form.AddDocTimestamp().Name : null;
                // The commit writes the signature itself. LTV data can only be gathered once the
                // signed bytes exist in the document.
                Doc.Commit();
 
                // The pending-sign list is cleared so the next commit does not sign the same
                // fields again. Those fields were handled by the commit above.
                Doc.mSignaturesToSign = null;
                var op = new SignatureOperation(Doc);
                op.ReferenceCertificates = mCertificateReferences;
                // The field is fetched again by name instead of using this, because the commit may
                // have replaced the form objects. The DSS data built here covers the signature
                // that was just written.
                op.AddLongTermValidation((Signature)Doc.Form.Fields[sigName], TimestampServiceUrl, mTimestampHashAlgorithm);

                if (docTimestamp != null)
                {
                    op.ReferenceCertificates = mCertificateReferences;
                    var ts = (Signature)Doc.Form.Fields[docTimestamp];
                    ts.TimestampServiceUrl = TimestampServiceUrl;
                    // The document timestamp is applied last. It then covers the DSS data added
                    // above, which is what B-LTA needs. A reserve of 0 leaves the size to the
                    // timestamper's own estimate.
                    ts.Timestamp(TimestampHashAlgorithm, 0);
                }
            }
            finally { mCommitting = false; }
            // True tells the caller that a further commit has already been done here.
            return true;
        }

        #endregion

        #region Variables
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SignatureHelper SignatureHelper;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mIsModified = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mIsTrusted;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mIsTimeValid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mIsSecure;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Oid mDigestAlgorithmOid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Uri mTimestampServiceUrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Oid mTimestampHashAlgorithm = new Oid("SHA256");
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PadesLevel mCompliancePAdES;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mIsValidated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ICollection<X509Certificate2> mCertificateReferences;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mCommitting;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string mSigner;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime mSigningTime;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        RevocationPolicy mDSSPolicy = RevocationPolicy.OcspThenCrl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ValidationPolicyType mValidationPolicy = ValidationPolicyType.EntireChainTrust;


        [DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DateTime SigningTime
        {
            get
            {
                // This returns MinValue as a sentinel when there is no signer.
                if (CMSSigner == null) { return DateTime.MinValue; }
                return CMSSigner.SigningTime;
            }
        }
        #endregion


        #region Contents

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string Contents { get { return GetInfo("Contents"); } }

        #endregion

        #region Filter

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string Filter { get => GetInfo("Filter"); set => SetInfo("Filter", value); }
        #endregion

        #region SubFilter

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string SubFilter { get => GetInfo("SubFilter"); set => SetInfo("SubFilter", value); }
        #endregion

        #region IsDocumentTimeStamp

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool IsDocumentTimeStamp => GetInfo("Type") == "DocTimeStamp";
        #endregion

        #region Location

        /// <summary>
        /// The location of the signing.
        /// </summary>
        [Category("Settings")]
        [Description("The location of the signing.")]
        public string Location { get => GetInfo("Location"); set => SetInfo("Location", value); }
        #endregion

        #region Reason

        /// <summary>
        /// The reason for signing.
        /// </summary>
        [Category("Settings")]
        [Description("The reason for signing.")]
        public string Reason { get => GetInfo("Reason"); set => SetInfo("Reason", value); }
        #endregion

        #region Signer

        /// <summary>
        /// The name of the person signing.
        /// </summary>
        [Category("Settings")]
        [Description("The name of the person signing.")]
        public string Signer
        {
            // The name cached from signing or validation takes precedence over the stored Name
            // entry. Setting the name updates both.
            get { if (!String.IsNullOrWhiteSpace(mSigner)) { return mSigner; } else { return GetInfo("Name"); } }
            set { mSigner = value; SetInfo("Name", mSigner); }
        }
        #endregion

        #region TimestampServiceUrl

        /// <summary>
        /// The URL to a timestamping service.
        /// </summary>
        [Category("Settings")]
        [Description("The URL to a timestamping service.")]
        public Uri TimestampServiceUrl { get { return mTimestampServiceUrl; } set { mTimestampServiceUrl = value; } }
        #endregion

        #region TimestampHashAlgorithm

        /// <summary>
        /// The hash algorithm to be used to compute the digest for the timestamp server request. Defaults to the Oid for SHA256.
        /// </summary>
        [Category("Settings")]
        [Description("The hash algorithm to be used to compute the digest for the timestamp server request. Defaults to the Oid for SHA256.")]
        public Oid TimestampHashAlgorithm { get { return mTimestampHashAlgorithm; } set { mTimestampHashAlgorithm = value; } }
        #endregion

        #region ReferenceCertificates

        /// <summary>
        /// Certificates referenced when adding long-term validation information.
        /// </summary>
        [Category("Settings")]
        [Description("The URL to a timestamping service.")]
        public ICollection<X509Certificate2> ReferenceCertificates
        {
            get { return mCertificateReferences; }
            set { mCertificateReferences = value; }
        }
        #endregion

        #region SigningUtcTime

        /// <summary>
        /// The time of signing in UTC format.
        /// </summary>
        [Category("Settings")]
        [Description("The time of signing in UTC format.")]
        public DateTime SigningUtcTime {
            get
            {
                // This lazily reads the M date from the field when no time is cached yet.
                if (mSigningTime == default || mSigningTime == DateTime.MinValue) { mSigningTime = GetInfoDate("M"); }
                return DateTime.SpecifyKind(mSigningTime, DateTimeKind.Utc);
            }
            set
            {
                mSigningTime = value;
                // A time of Unspecified kind is treated as UTC, with no conversion. Local and Utc
                // values are stored as they are.
                SetInfoDate("M", mSigningTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(mSigningTime, DateTimeKind.Utc) : mSigningTime);
            }
        }
        #endregion

        #region IsModified

        /// <summary>
        /// True if the PDF was modified after signing.
        /// </summary>
        [Category("Settings")]
        [Description("True if the PDF was modified after signing.")]
        public bool IsModified { get { return mIsModified; } }
        #endregion

        #region IsTrusted

        /// <summary>
        /// True if the signature's certificate is trusted according to ValidationPolicy.
        /// </summary>
        [Category("Settings")]
        [Description("True if the signature's certificate is trusted according to ValidationPolicy.")]
        public bool IsTrusted { get { return mIsTrusted; } }
        #endregion

        #region IsTimeValid

        /// <summary>
        /// True if the signature's certificate was time-valid when the document was signed.
        /// </summary>
        [Category("Settings")]
        [Description("True if the signature's certificate was time-valid when the document was signed.")]
        public bool IsTimeValid { get { return mIsTimeValid; } }
        #endregion

        #region IsSecure

        /// <summary>
        /// True if the signature and document look well formed and well applied.
        /// </summary>
        [Category("Settings")]
        [Description("True if the signature and document look well formed and well applied.")]
        public bool IsSecure { get { return mIsSecure; } }
        #endregion

        #region Algorithm
        /// <summary>
        /// The type of hash algorithm used in the signature.
        /// </summary>
        [Category("Settings")]
        [Description("The type of hash algorithm used in the signature.")]
        public Oid Algorithm { get { return mDigestAlgorithmOid; } }
        #endregion

        #region Validate

        ///<summary>
        /// Check and validate the status of this signature.
        ///</summary>
        [Category("Settings")]
        [Description("Check and validate the status of this signature.")]
        public bool Validate()
        {
            // The fields start out pessimistic, meaning modified, untrusted and not time-valid, so
            // a failure before the end leaves the signature reported as bad. Setting mIsValidated
            // stops PartialCommit from adding LTV data later.
            mIsModified = true;
            mIsTrusted = false;
            mIsTimeValid = false;
            mIsSecure = true;
            mDigestAlgorithmOid = null;
            mCompliancePAdES = PadesLevel.None;
            mIsValidated = true;
            Validity_set(null);

            var doc = Doc;
            // With no document, Validity stays null and the method returns false.
            if (doc != null)
            {
                try
                {
                    // Document timestamps have no claimed signing time. MinValue lets the
                    // validator use the timestamp token alone.
                    var claimedSigningTime = IsDocumentTimeStamp
                        ? DateTime.MinValue
                        : GetInfoDate("M");

                    // The compliance level is raised to reflect an embedded timestamp only if the
                    // timestamp token itself validates.
                    void ValidateTimestamp(int v, SignatureProperties vctx)
                    {
                        if (TimestampValidator.Validate(doc, v, vctx.Contents, vctx.Data, vctx.Cotext.PdfAuthority, false, vctx.Cotext.Context))
                            vctx.Compliance = PdfSignatureCompliance.IsSignatureTimestamped(doc, vctx.Revision, vctx.Contents);
                    }

                    SignatureProperties properties = new SignatureValidator(AbstractDoc.Create(doc), ID, SubFilter, claimedSigningTime)
                    {
                        ChainValidationPolicy = mValidationPolicy == ValidationPolicyType.EntireChainTrust,
                        ValidateTimestamp = ValidateTimestamp
                    }.Validate(true);
                    Validity_set(new ValidationInfo(properties));

                    mSigner = properties.Name;

                    mSigningTime = properties.SigningTime;
                    mCompliancePAdES = (PadesLevel)properties.Compliance;
                    mDigestAlgorithmOid = properties.DigestAlgorithmOid;
                    mIsModified = properties.IsModified;
                    mIsTrusted = properties.IsTrusted;
                    mIsTimeValid = properties.IsTimeValid;
                    mIsSecure = !properties.IsCorrupted;
                }
                catch (PDFException) { throw; }
                catch (Exception e) { throw PDFException.Transcode(e, false); }
            }
            // This is true only when the document is unmodified, trusted, time-valid and not
            // corrupted.
            return Validity != null && Validity.IsOK;
        }
        ///<summary>
        /// Check and validate the status of this signature.
        ///</summary>
        ///<param name="certificates">A collection of certificate objects to use in the validation process.</param>
        ///<returns>True if the signature and document look well formed and well applied.</returns>
        [Category("Settings")]
        [Description("Check and validate the status of this signature.")]
        public bool Validate(IEnumerable certificates)
        {
            // A null collection skips the import, and the method then acts like the no-argument
            // Validate. Imported certificates stay in the document's cache for later validations.
            var doc = certificates == null ? null : Doc;
            // An error collected during the import is thrown only after the import is tried, and
            // before any validation runs.
            if (doc != null) { doc.mCertCache.AddOrImportRange(certificates, out var e); if (e != null) { throw e; } }
            return Validate();
        }
        ///<summary>
        /// Check and validate the status of this signature.
        ///</summary>
        ///<param name="certificatePaths">An array of absolute paths to external certificate objects to use in the validation process.</param>
        ///<returns>True if the signature and document look well formed and well applied.</returns>
        [Category("Settings")]
        [Description("Check and validate the status of this signature.")]
        public bool Validate(string[] certificatePaths)
        {
            var doc = certificatePaths == null ? null : Doc;
            if (doc != null) { doc.mCertCache.ImportRange(certificatePaths); }
            return Validate();
        }
        #endregion

        #region FindSignatureToSign

        internal static Signature FindSignatureToSign(Doc doc)
        {
            if (doc.mSignaturesToSign == null) { return null; }
            // This returns the first queued field that still has a signing helper. Fields whose
            // helper was cleared, for example by a failed Sign call, are skipped.
            foreach (var sigfieldname in doc.mSignaturesToSign)
            {
                var sigField = doc.Form[sigfieldname] as Signature;
                if (sigField != null && sigField.SignatureHelper != null) { return sigField; }
            }
            return null;
        }
        #endregion
        #endregion
    }
}
