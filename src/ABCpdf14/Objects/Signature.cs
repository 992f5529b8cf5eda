/*
 * Represents a PDF signature form field and carries every step of its life: signing with a
 * certificate or a caller's delegate, document timestamping, adding long-term validation data,
 * certifying, and checking an existing signature. The Sign and Timestamp overloads do not write
 * signature bytes. Each one copies the current settings into a CMS signer or a timestamper, wraps
 * it in a SignatureHelper, and adds the field's name to the document's mSignaturesToSign list;
 * FindSignatureToSign later picks the first listed field that has a helper. Commit runs
 * PartialCommit first, which for PAdES B-LT and B-LTA commits the document, adds validation data
 * and may add an archive timestamp. Validate resets the result flags and then fills them from an
 * X509.SignatureValidator run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// A digital Signature <see cref="Field"/>.
    /// </summary>
    [Guid("A08A32BC-38A0-4732-B94E-526EAA0C0EF1")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(Internal.IField))]
    [ProgId("ABCpdf14.XSignature")]
    [Category("Component")]
    [Description("A digital Signature Field.")]
    public partial class Signature :
        // General base classes
        Field,

        // Interfaces
        IField, IEquatable<Signature>
    {
        /// <summary>
        /// Set to null at the start of every Sign and Timestamp call and assigned only after the
        /// signer or stamper has been set up, so a call that throws leaves it null.
        /// FindSignatureToSign skips any listed field whose helper is null.
        /// </summary>
        internal WebAlvetor.ABCpdf14.Internal.X509.SignatureHelper SignatureHelper = null;

        /// <summary>
        /// One CMS signer per field, reused and reconfigured by each certificate-based Sign call;
        /// the internal SigningTime property reads its time from here.
        /// </summary>
        internal CryptographicMessageSigner CMSSigner = new CryptographicMessageSigner();

        /// <summary>
        /// Guards PartialCommit against re-entry: set for the length of its body and cleared in a
        /// finally block, so a PartialCommit call made while one is running returns false straight
        /// away.
        /// </summary>
        private bool mOnCommit;

        /// <summary>
        /// Set to true by a successful Validate and to false by the CompliancePades setter.
        /// PartialCommit does nothing while it is true, so a validated signature gets no new
        /// long-term data unless CompliancePades is assigned again.
        /// </summary>
        private bool mLongTermValidationData;

        /// <summary>
        /// Backing store for CompliancePades. Validate also writes it: it first resets it to None,
        /// then sets the level read from the signature.
        /// </summary>
        private PadesLevel mPadesLevel;

        internal Signature(NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
        }

        /// <summary>
        /// Older callback form that receives only the bytes to sign. It cannot tell signing apart
        /// from timestamping.
        /// </summary>
        [Category("Settings")]
        [Description("The delegate type called to perform a custom signing of the PDF content digest and signed attributes.")]
        [Obsolete("Use SigningDelegate2")]
        public delegate byte[] SigningDelegate(
            byte[] data);

        /// <summary>
        /// When both this and CustomSigner2 are set, SD.CustomSign calls CustomSigner2 and never
        /// reaches this one.
        /// </summary>
        [Category("Settings")]
        [Description("The delegate called to perform a custom signing of the PDF content digest and signed attributes.")]
        [Obsolete("Use CustomSigner2")]
        public virtual SigningDelegate CustomSigner
        {
            get
            {
                return mCustomSigner;
            }
            set
            {
                mCustomSigner = value;
            }
        }
        private SigningDelegate mCustomSigner = null;

        /// <summary>
        /// The State argument lets a single callback serve both the signing request and the
        /// timestamp request.
        /// </summary>
        public delegate byte[] SigningDelegate2(
            byte[] data, 
            State state);

        /// <summary>
        /// Flag values that arrive as a plain int from the signing layer and are cast to this type
        /// in SD.CustomSign.
        /// </summary>
        [Flags]
        public enum State
        {
            None = 0,
            Signing = 1,
            Timestamping = 2
        }

        [Category("Settings")]
        [Description("The delegate called to perform a custom signing and timestamping of the PDF content digest and signed attributes.")]
        public virtual SigningDelegate2 CustomSigner2
        {
            get
            {
                return mCustomSigner2;
            }
            set
            {
                mCustomSigner2 = value;
            }
        }
        private SigningDelegate2 mCustomSigner2 = null;

        /// <summary>
        /// Flags that are combined bitwise. Pkcs9Digest is zero, so it is what applies when no bit
        /// is set; for example RawDigest | TimeStampDigest is 3. The value is cast numerically to
        /// SigningDelegateArgumentType before it reaches the signer or stamper.
        /// </summary>
        [Category("Settings")]
        [Description("The type of data which will be passed to and returned from the custom signing delegate.")]
        [Flags]
        public enum DataType
        {
            [Category("Settings")]
            [Description("When signing the callback will be provided with a PKCS9 ASN.1 encoded byte array containing the digest of the PDF content and attributes to be authenticated.")]
            Pkcs9Digest = 0,

            [Category("Settings")]
            [Description("When signing the callback will be provided with a hashed digest of the document data.")]
            RawDigest = 1 << 0,

            [Category("Settings")]
            [Description("When time stamping provide the callback with a hashed digest, the time stamp message imprint, rather than an RFC 3161 time stamp request.")]
            TimeStampDigest = 1 << 1,

            [Category("Settings")]
            [Description("When time stamping the callback will return a time stamp token rather than an RFC 3161 time stamp response.")]
            TimeStampToken = 1 << 2,

            [Category("Settings")]
            [Description("Do not use any supplied URL to embed a time stamp.")]
            NoEmbeddedTimeStampUrl = 1 << 3,

            [Category("Settings")]
            [Description("Do not use any supplied callback to embed a time stamp.")]
            NoEmbeddedTimeStampCustom = 1 << 4,
        }

        /// <summary>
        /// COM view of ValidationPolicy as an int, converted by cast using enum order: 0 is
        /// EntireChainTrust and 1 is CertificateSignatureOnly.
        /// </summary>
        int IField.ValidationPolicy
        {
            get
            {
                return (int)ValidationPolicy;
            }
            set
            {
                ValidationPolicy = (ValidationPolicyType)value;
            }
        }

        /// <summary>
        /// COM string form of the timestamp URL. A null or empty string clears it; any other value
        /// goes through the Uri constructor, so it must parse as an absolute URI.
        /// </summary>
        string IField.TimestampServiceUrl
        {
            get
            {
                return mTimestampServiceUrl != null ? mTimestampServiceUrl.ToString() : null;
            }
            set
            {
                mTimestampServiceUrl = string.IsNullOrEmpty(value) ? null : new Uri(value);
            }
        }

        /// <summary>
        /// COM validation entry point. A missing or null argument skips importing; otherwise it
        /// must be an array whose items are each either raw certificate bytes or something
        /// ComToString turns into a string. The items go into the document's certificate cache,
        /// where they stay for later validations, and then the parameterless Validate runs.
        /// </summary>
        bool IField.Validate(object certificates)
        {
            // Doc is fetched only when certificates were supplied, so a null doc here means there
            // is nothing to import.
            var doc = ((certificates == Type.Missing || certificates == null) ? null : Doc);

            if (doc != null)
            {
                var certs = certificates as System.Array;

                if (!(certificates is System.Array))
                {
                    throw PDFException.Create(kSignatureDataException);
                }

                foreach (var cert in certs)
                {
                    var bytes = cert as byte[];

                    if (bytes != null)
                    {
                        doc.mCertCache.Import(bytes);
                    }
                    else
                    {
                        var str = Utilities.ComToString(cert);

                        if (str != null)
                        {
                            doc.mCertCache.Import(str);
                        }
                        else
                        {
                            throw PDFException.Create(kSignatureDataException);
                        }
                    }
                }
            }

            return Validate();
        }

        /// <summary>
        /// COM signing entry point. A byte array is treated as certificate data and sent to the
        /// byte overload; anything ComToString can convert is treated as a file path; any other
        /// input throws the signature data exception.
        /// </summary>
        void IField.Sign(
            object pathOrData,
            string  password)
        {
            var data = pathOrData as byte[];

            if (data != null)
            {
                Sign(data, password);

                return;
            }

            var path = Utilities.ComToString(pathOrData);

            if (path != null)
            {
                Sign(path, password);

                return;
            }

            throw PDFException.Create(kSignatureDataException);
        }

        /// <summary>
        /// Converts the enumerable of certificate byte arrays into an object array of the reported
        /// count for COM callers.
        /// </summary>
        object IField.GetCertificates()
        {
            int count_out;

            return Utilities.ToObjectArray(GetCertificates(out count_out), count_out);
        }
        
        /// <summary>
        /// Validate passes ChainValidationPolicy as true only for EntireChainTrust; any other value
        /// turns chain validation off.
        /// </summary>
        [Category("Settings")]
        [Description("The validation policy type for certificates.")]
        public enum ValidationPolicyType
        {
            [Category("Settings")]
            [Description("Chain must have a trusted root.")]
            EntireChainTrust,

            [Category("Settings")]
            [Description("Certificate(s) must have been signed with specified public keys.")]
            CertificateSignatureOnly
        }

        /// <summary>
        /// Read-only snapshot of the SignatureProperties produced by the last Validate call; every
        /// property reads straight from mProps.
        /// </summary>
        [Category("Component")]
        [Description("The validation properties of a PDF signature.")]
        public class ValidationInfo
        {
            internal SignatureProperties mProps;

            internal ValidationInfo(SignatureProperties sigProperties)
            {
                mProps = sigProperties;
            }

            [Category("Settings")]
            [Description("The name of the signer of the signature as specified on the signer's certificate.")]
            public string SignerName
            {
                get
                {
                    return mProps.Name;
                }
            }

            [Category("Settings")]
            [Description("The most authoritative UTC signing time for the signature.")]
            public DateTime SigningTime
            {
                get
                {
                    return mProps.SigningTime;
                }
            }

            [Category("Settings")]
            [Description("Whether the SigningTime is an embedded timestamp.")]
            public bool SigningTimeIsTrusted
            {
                get
                {
                    return mProps.SignatureHasTrustedTime;
                }
            }

            [Category("Settings")]
            [Description("The time the signature was validated. For signatures with long-term validation information this may be in the past.")]
            public DateTime? RevocationCheckingTime
            {
                get
                {
                    // Returns null when the properties report no validation time.
                    return mProps.GetValidationTime();
                }
            }

            [Category("Settings")]
            [Description("Whether the signature has long-term validation information")]
            public bool SignatureIsLTVEnabled
            {
                get
                {
                    return mProps.HasValidLTVData;
                }
            }

            [Category("Settings")]
            [Description("The document revision the signature applies to.")]
            public int DocumentRevision
            {
                get
                {
                    return mProps.Revision;
                }
            }

            [Category("Settings")]
            [Description("The X509 certificate used to sign the PKCS#7 signature.")]
            public X509Certificate2 SigningCertificate
            {
                get
                {
                    return mProps.SigningCertificate;
                }
            }

            [Category("Settings")]
            [Description("The X509Chain as used to validate the signature.")]
            public X509Chain CertificateChain
            {
                get
                {
                    return mProps.CertificateChain;
                }
            }

            /// <summary>
            /// All four conditions must hold. For example, a signature that is trusted, time-valid
            /// and unmodified but flagged as corrupted gives false. Validate returns this value.
            /// </summary>
            internal bool IsOK
            {
                get
                {
                    return !mProps.IsModified && mProps.IsTrusted && mProps.IsTimeValid && !mProps.IsCorrupted;
                }
            }
        }

        /// <summary>
        /// Certificate set backed by a CertificateCache built with false.
        /// Validate(CertificateCollection) hands this cache to the validator in place of the null
        /// placeholder the other overloads pass.
        /// </summary>
        [Category("Settings")]
        [Description("A collection of X509Certificate2 objects.")]
        public sealed class CertificateCollection
        {
            internal readonly CertificateCache CertCache;

            public CertificateCollection()
            {
                CertCache = new CertificateCache(false);
            }

            /// <summary>
            /// Builds a separate cache from the source collection's cache, so later changes to one
            /// collection do not go through this wrapper into the other.
            /// </summary>
            public CertificateCollection(CertificateCollection certs)
            {
                if (certs == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Certs);
                }

                CertCache = new CertificateCache(certs.CertCache);
            }

            public CertificateCollection(X509Certificate2 cert)
            {
                if (cert == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Cert);
                }

                CertCache = new CertificateCache(cert);
            }

            /// <summary>
            /// CertificateCache.AddRange reports a failure through its out parameter instead of
            /// throwing, using kSignatureArgumentNull_CertItem as the message for null items; the
            /// exception is rethrown here.
            /// </summary>
            public CertificateCollection(X509Certificate2[] certs)
            {
                if (certs == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Certs);
                }

                CertCache = new CertificateCache(false);

                Exception ex;

                CertCache.AddRange(certs, kSignatureArgumentNull_CertItem, out ex);

                if (ex != null)
                {
                    throw ex;
                }
            }

            public int Count
            {
                get
                {
                    return CertCache.CertificateCount;
                }
            }

            /// <summary>
            /// Hash code comes from the inner certificate list. Equals is not overridden, so
            /// equality stays reference equality.
            /// </summary>
            public override int GetHashCode()
            {
                return CertCache.mCertificates.GetHashCode();
            }

            public void Clear()
            {
                CertCache.Clear();
            }

            public bool Contains(X509Certificate2 cert)
            {
                if (cert == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Cert);
                }

                return CertCache.Contains(cert);
            }

            public int IndexOf(X509Certificate2 cert)
            {
                if (cert == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Item);
                }

                return CertCache.IndexOf(cert);
            }

            public bool Add(X509Certificate2 cert)
            {
                if (cert == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Item);
                }

                return CertCache.Add(cert);
            }

            /// <summary>
            /// The index may equal Count, which appends. With three certificates, index 3 is
            /// accepted and index 4 throws.
            /// </summary>
            public bool Insert(int index, X509Certificate2 cert)
            {
                if (index < 0 || index > CertCache.CertificateCount)
                {
                    throw new ArgumentOutOfRangeException(kSignatureArgumentNull_Index);
                }

                if (cert == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Cert);
                }

                return CertCache.Insert(index, cert);
            }

            /// <summary>
            /// Returns the count reported by the cache; a failure that the cache reports through
            /// its out parameter is thrown here.
            /// </summary>
            public int AddRange(X509Certificate2[] certs)
            {
                if (certs == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Certs);
                }

                Exception error;

                var result = CertCache.AddRange(certs, kSignatureArgumentNull_CertItem, out error);

                if (error != null)
                {
                    throw error;
                }

                return result;
            }

            /// <summary>
            /// Adding a collection to itself returns 0 and changes nothing; this test runs before
            /// the null check.
            /// </summary>
            public int AddRange(CertificateCollection certs)
            {
                if (certs == this)
                {
                    return 0;
                }

                if (certs == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Certs);
                }

                return CertCache.AddRange(certs.CertCache, 0, certs.Count);
            }

            /// <summary>
            /// The test count &gt; int.MaxValue - startIndex rejects inputs whose sum startIndex +
            /// count would overflow. The message is the index one when startIndex is negative or
            /// past certs.Count, otherwise the count one. For example, with certs.Count 4,
            /// startIndex 2 and count 3, the sum 5 exceeds 4 and the count message is used.
            /// </summary>
            public int AddRange(CertificateCollection certs, int startIndex, int count)
            {
                if (startIndex < 0 || count < 0 || count > int.MaxValue - startIndex || startIndex + count > certs.Count)
                {
                    throw new ArgumentOutOfRangeException(startIndex < 0 || startIndex > certs.Count ? kSignatureArgumentNull_Index : kSignatureArgumentNull_Count);
                }

                if (certs == this)
                {
                    return 0;
                }

                if (certs == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Certs);
                }

                return CertCache.AddRange(certs.CertCache, startIndex, count);
            }

            /// <summary>
            /// Passes index and items to the cache unchanged; the cache reports bad input through
            /// the out exception, which is rethrown.
            /// </summary>
            public int InsertRange(int index, X509Certificate2[] certs)
            {
                if (certs == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Certs);
                }

                Exception error;

                var result = CertCache.InsertRange(index, certs, kSignatureArgumentNull_CertItem, out error);

                if (error != null)
                {
                    throw error;
                }

                return result;
            }

            /// <summary>
            /// Checks the destination index against this collection first, then the source range
            /// against certs, using the same overflow and message rules as AddRange.
            /// </summary>
            public int InsertRange(int index, CertificateCollection certs, int startIndex, int count)
            {
                if (index < 0 || index > CertCache.CertificateCount)
                {
                    throw new ArgumentOutOfRangeException(kSignatureArgumentNull_Index);
                }

                if (startIndex < 0 || count < 0 || count > int.MaxValue - startIndex || startIndex + count > certs.Count)
                {
                    throw new ArgumentOutOfRangeException(startIndex < 0 || startIndex > certs.Count ? kSignatureArgumentNull_Index : kSignatureArgumentNull_Count);
                }

                if (certs == this)
                {
                    return 0;
                }

                if (certs == null)
                {
                    throw new ArgumentNullException(kSignatureArgumentNull_Certs);
                }

                return CertCache.InsertRange(index, certs.CertCache, startIndex, count);
            }

            /// <summary>
            /// Loads certificates from a file into the cache and returns the cache's result.
            /// </summary>
            public int Import(string path)
            {
                return CertCache.Import(path);
            }

            /// <summary>
            /// Same as Import but places the loaded certificates at index, which may equal Count.
            /// </summary>
            public int ImportAt(int index, string path)
            {
                if (index < 0 || index > CertCache.CertificateCount)
                {
                    throw new ArgumentOutOfRangeException(kSignatureArgumentNull_Index);
                }

                return CertCache.ImportAt(index, path);
            }

            /// <summary>
            /// Accepts a mixed enumerable; the cache decides per item whether to add it as a
            /// certificate or import it, and reports failure through the out exception.
            /// </summary>
            public int AddOrImportRange(IEnumerable certs)
            {
                Exception error;

                var result = CertCache.AddOrImportRange(certs, out error);

                if (error != null)
                {
                    throw error;
                }

                return result;
            }

            public void RemoveAt(int index)
            {
                CertCache.RemoveAt(index);
            }
        }

        /// <summary>
        /// Copies the two delegates when constructed, so assigning CustomSigner or CustomSigner2
        /// afterwards does not affect an SD that already exists.
        /// </summary>
        internal sealed class SD
        {
            private SigningDelegate mSigner;
            private SigningDelegate2 mSigner2;

            public SD(Signature s)
            {
                mSigner = s.CustomSigner;
                mSigner2 = s.CustomSigner2;
            }

            public SD(SigningDelegate s1, SigningDelegate2 s2)
            {
                mSigner = s1;
                mSigner2 = s2;
            }

            public bool Exists
            {
                get
                {
                    return mSigner != null || mSigner2 != null;
                }
            }

            /// <summary>
            /// Null when no delegate is set, which tells the signer or stamper receiving it that no
            /// custom signing applies; otherwise it is the CustomSign method.
            /// </summary>
            public Func<byte[], int, byte[]> Signer
            {
                get
                {
                    if (!Exists)
                    {
                        return null;
                    }

                    return CustomSign;
                }
            }

            /// <summary>
            /// Prefers mSigner2, passing state cast to State; falls back to the one-argument
            /// delegate; throws when neither is set.
            /// </summary>
            public byte[] CustomSign(byte[] data, int state)
            {
                if (mSigner2 != null)
                {
                    return mSigner2(data, (State)state);
                }

                if (mSigner != null)
                {
                    return mSigner(data);
                }

                throw new Exception(kSigningDelegateMissing);
            }
        }

        /// <summary>
        /// Null until a Validate call finishes, and reset to null at the start of every Validate,
        /// so a validation that throws leaves it null.
        /// </summary>
        [Category("Settings")]
        [Description("The validation properties of the signature returned by the last call to Validate().")]
        public ValidationInfo Validity
        {
            get
            {
                return mValidity;
            }

            private set
            {
                mValidity = value;
            }
        }
        private ValidationInfo mValidity = null;

        [Category("Settings")]
        [Description("The validation policy for certificates.")]
        public ValidationPolicyType ValidationPolicy
        {
            get
            {
                return mPolicy;
            }
            set
            {
                mPolicy = value;
            }
        }
        private ValidationPolicyType mPolicy = ValidationPolicyType.EntireChainTrust;

        /// <summary>
        /// Assigning any level, including the current one, clears mLongTermValidationData so that
        /// PartialCommit will add long-term data again.
        /// </summary>
        [Category("Settings")]
        [Description("The compliance level of the signature.")]
        public PadesLevel CompliancePades
        {
            get
            {
                return mPadesLevel;
            }
            set
            {
                mPadesLevel = value;

                mLongTermValidationData = false;
            }
        }

        /// <summary>
        /// Defaults to true. Of the signing paths, only the SecureString Sign overload copies it to
        /// the CMS signer.
        /// </summary>
        [Category("Settings")]
        [Description("Whether detailed information on the OS and crypto environment is included in the signature.")]
        public bool IncludeDetailedBuildInfo
        {
            get;
            set;
        } = true;

        [Category("Operation")]
        [Description("Return binary X509 certificate(s) data.")]
        public IEnumerable<byte[]> GetCertificates()
        {
            int count_out;

            return GetCertificates(out count_out);
        }

        /// <summary>
        /// Wraps the document together with its certificate cache, then extracts the certificates
        /// stored in this field's signature object, using its ID and SubFilter to read them.
        /// </summary>
        [Category("Operation")]
        [Description("Return binary X509 certificate(s) data.")]
        public IEnumerable<byte[]> GetCertificates(out int outCount)
        {
            var doc = Doc;

            return X509.GetCertificates(AbstractDoc.Create(doc, doc.mCertCache), ID, SubFilter, out outCount);
        }

        /// <summary>
        /// Checking that the file exists first gives a PDFException instead of an IO error; the
        /// using block closes the stream even when signing throws.
        /// </summary>
        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(
            string path,
            string password)
        {
            if (!System.IO.File.Exists(path))
            {
                throw PDFException.Create(kSelectCertificateException_FileNotFound);
            }

            using (var stream = FileUtils.CreateFileStream(path, FileMode.Open, FileAccess.Read))
            {
                Sign(stream, password);
            }
        }

        /// <summary>
        /// sizeEstimate becomes MaxSignatureLength, the space reserved for the signature, and must
        /// be at least 32. Both properties are assigned before the delegate check, so they keep
        /// their new values even if it throws. Signing then goes through the SecureString overload
        /// with a null password.
        /// </summary>
        [Category("Settings")]
        [Description("Sign a signature using a CustomSigner signing delegate.")]
        public void Sign(
            Oid oid,
            DataType dataType,
            int sizeEstimate,
            X509Certificate2 templateCert)
        {
            if (sizeEstimate < 32)
            {
                throw PDFException.Create(kSignatureSizeBelowMinimum + 32);
            }

            MaxSignatureLength = sizeEstimate;

            CustomSignerArgumentType = dataType;
            
            if (CustomSigner == null && CustomSigner2 == null)
            {
                throw PDFException.Create(kSigningDelegateArgumentNull);
            }

            Sign(templateCert, null, oid);
        }

        [Category("Settings")]
        [Description("Sign a signature using a CustomSigner signing delegate.")]
        public void Sign(Oid oid, DataType dataType, int sizeEstimate)
        {
            Sign(oid, dataType, sizeEstimate, null);
        }

        /// <summary>
        /// The MemoryStream is disposed in finally whether or not signing succeeds.
        /// </summary>
        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(
            byte[] data,
            string password)
        {
            var stream = new MemoryStream(data);

            try
            {
                Sign(stream, password);
            }
            finally
            {
                stream.Dispose();
            }
        }

        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(
            Stream  stream,
            string  password)
        {
            Sign(stream, password, null);
        }

        /// <summary>
        /// Loads an exportable certificate from the stream with the password, then signs silently
        /// with no chain-inclusion option.
        /// </summary>
        [Category("Settings")]
        [Description("Sign a signature using a private key and password.")]
        public void Sign(
            Stream  stream,
            string  password,
            Oid     oid)
        {
            var cert = SigningCertificate.GetExportableCertFromStream(stream, password);
                
            Sign(cert, true, oid, null);
        }

        /// <summary>
        /// With a PAdES level set, this goes to the SecureString overload with a null password and
        /// the default digest OID, and the silent flag is not used.
        /// </summary>
        [Category("Settings")]
        [Description("Sign a signature using a private key.")]
        public void Sign(
            X509Certificate2 cert,
            bool silent)
        {
            if (CompliancePades > PadesLevel.None)
            {
                var pades = new Oid(CryptoConfig.MapNameToOID(kCryptoConfigMapNameToOID));

                Sign(cert, null, pades);

                return;
            }

            Sign(
                cert,
                silent,
                null,
                null);
        }

        /// <summary>
        /// temp supplies the default digest OID but is used only on the PAdES branch, which goes to
        /// the SecureString overload. Otherwise the field's settings are copied into CMSSigner, the
        /// signer is initialised, its name and time are copied back onto the field, and a helper is
        /// built and registered. Exceptions that are not PDFException are converted by
        /// PDFException.Transcode.
        /// </summary>
        [Category("Settings")]
        [Description("Sign a signature using a private key.")]
        public void Sign(
            X509Certificate2        cert,
            bool                    silent,
            Oid                     oid,
            X509IncludeOption?      option)
        {
            var temp = oid ?? new Oid(CryptoConfig.MapNameToOID(kCryptoConfigMapNameToOID));

            if (CompliancePades > PadesLevel.None)
            {
                Sign(cert, null, temp);

                return;
            }

            SignatureHelper = null;

            try
            {
                // The preallocation multiplier is read from the document's info on every call, so
                // changing it between Sign calls takes effect.
                CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, kSigningPreallocationMultiplier);

                // Timestamping Authority (TSA) ... available to all Signatures ...
                CMSSigner.TimestampServiceUrl               = mTimestampServiceUrl;
                CMSSigner.TimestampHashAlgorithm            = mTimestampHashAlgorithm;

                // Evaluates to null when no custom delegate is set, so the signer uses the
                // certificate's own key.
                CMSSigner.ExternalSigningDelegate           = new SD(this).Signer;
                CMSSigner.ExternalSignerArgumentType        = (SigningDelegateArgumentType)CustomSignerArgumentType;
                CMSSigner.MaxSignatureLength                = MaxSignatureLength;
                                                            
                CMSSigner.Compliance                        = (SignatureCompliance)CompliancePades;

                // No password is passed here; the SecureString overload is the path that supplies
                // one.
                CMSSigner.Initialise(cert, null, oid, silent, option);

                // Blank names and default times from the signer are ignored by
                // SetSignerNameAndDate, so existing values stay.
                SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);

                SignatureHelper = new WebAlvetor.ABCpdf14.Internal.X509.SignatureHelper(CMSSigner);

                // Adds the name again on every call, so repeated Sign calls leave duplicates;
                // FindSignatureToSign returns the first match, so they resolve to the same field.
                RegisterSelf();
            }
            catch (PDFException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw PDFException.Transcode(ex, true);
            }
        }

        [Category("Settings")]
        [Description("Sign a signature using a private key - supports Hardware Security Modules")]
        public void Sign(
            X509Certificate2    cert,
            SecureString        password,
            Oid                 oid)
        {
            // Same steps as the certificate overload, but it also forwards
            // IncludeDetailedBuildInfo, always asks for the whole chain, and passes password !=
            // null as the silent flag.
            SignatureHelper = null;

            try
            {
                CMSSigner.SignatureSizeMultiplier = Doc.GetInfoInt(0, kSigningPreallocationMultiplier);

                // Timestamping Authority (TSA) ... available to all Signatures ...
                CMSSigner.TimestampServiceUrl               = mTimestampServiceUrl;
                CMSSigner.TimestampHashAlgorithm            = mTimestampHashAlgorithm;

                CMSSigner.ExternalSigningDelegate           = new SD(this).Signer;
                CMSSigner.ExternalSignerArgumentType        = (SigningDelegateArgumentType)CustomSignerArgumentType;
                CMSSigner.MaxSignatureLength                = MaxSignatureLength;
                                                            
                CMSSigner.Compliance                        = (SignatureCompliance)CompliancePades;
                CMSSigner.IncludeDetailedBuildInfo          = IncludeDetailedBuildInfo;

                CMSSigner.Initialise(
                    cert, 
                    password, 
                    oid, 
                    password != null, 
                    X509IncludeOption.WholeChain);

                SetSignerNameAndDate(CMSSigner.SignerName, CMSSigner.SigningTime);

                SignatureHelper = new WebAlvetor.ABCpdf14.Internal.X509.SignatureHelper(CMSSigner);

                RegisterSelf();
            }
            catch (PDFException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw PDFException.Transcode(ex, true);
            }
        }

        /// <summary>
        /// Blank names and a default DateTime leave the stored values unchanged. Times go through
        /// ToUniversalTime, which treats an Unspecified kind as local time.
        /// </summary>
        internal void SetSignerNameAndDate(
            string pkSigner,
            DateTime time)
        {
            if (!string.IsNullOrWhiteSpace(pkSigner))
            {
                Signer = pkSigner;
            }

            if (time != default(DateTime))
            {
                SigningUtcTime = time.ToUniversalTime();
            }
        }

        /// <summary>
        /// Uses whatever CustomSignerArgumentType is currently set as the data type.
        /// </summary>
        public void Timestamp(Oid oid, int reserve)
        {
            Timestamp(oid, CustomSignerArgumentType, reserve);
        }

        /// <summary>
        /// Prepares a document timestamp on this field. A service URL or a custom delegate is
        /// required. When both are set, both go to the stamper and the log records only the URL.
        /// reserve sets MaxSignatureLength only when a delegate exists. The field is then
        /// registered the same way a signature is.
        /// </summary>
        public void Timestamp(Oid oid, DataType dataType, int reserve)
        {
            // When no shared log is set, a temporary builder receives the entries so the logging
            // calls need no null checks.
            var log = XSettings.Log ?? new System.Text.StringBuilder();
            log.AppendLine(kSignatureTimestamp + Name + kGenericOpenParen);
            log.AppendLine(string.Format(kSignatureTimestampAlgorithm, ABCOID.GetOidName(oid), reserve));

            if (TimestampServiceUrl != null)
            {
                log.AppendLine(string.Format(kSignatureTimestampUrl, TimestampServiceUrl));
            }
            else if (CustomSigner != null || CustomSigner2 != null)
            {
                log.AppendLine(kSignatureTimestampCustom);
            }

            // This check runs after the header lines are logged, so a failed call still leaves its
            // opening entries in the shared log.
            if (CustomSigner == null && CustomSigner2 == null && TimestampServiceUrl == null)
            {
                throw PDFException.Create(kSignatureTimestampNoSource);
            }

            // The data type stays stored on the field after this call, affecting later Sign and
            // AddLTV calls.
            CustomSignerArgumentType = dataType;

            SignatureHelper = null;

            try
            {
                var stamper = new DocTimeStamper();

                stamper.TimestampServiceUrl = TimestampServiceUrl;
                stamper.TimestampHashAlgorithm = oid;

                if (CustomSigner != null || CustomSigner2 != null)
                {
                    // CustomSign is passed directly, not the nullable Signer, because this branch
                    // runs only when a delegate exists.
                    stamper.ExternalSigningDelegate = new SD(this).CustomSign;
                    stamper.ExternalSignerArgumentType = (SigningDelegateArgumentType)CustomSignerArgumentType;
                    stamper.MaxSignatureLength = reserve;
                }

                stamper.SignatureSizeMultiplier = Doc.GetInfoInt(0, kSigningPreallocationMultiplier);

                SignatureHelper = new WebAlvetor.ABCpdf14.Internal.X509.SignatureHelper(stamper);

                RegisterSelf();
            }
            catch (PDFException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw PDFException.Transcode(ex, true);
            }

            log.AppendLine(kSignatureTimestamp + Name + kGenericCloseParen);
        }

        /// <summary>
        /// Adds long-term validation data right away through SignatureOperation, using the current
        /// URL, delegate and data type, instead of waiting for a commit.
        /// </summary>
        public void AddLTV(Oid oid)
        {
            var log = XSettings.Log ?? new System.Text.StringBuilder();
            log.AppendLine(kSignatureAddLTV + Name + kGenericOpenParen);
            log.AppendLine(kSignatureAddLTVAlgorithm + ABCOID.GetOidName(oid));

            new SignatureOperation(Doc)
            {
                Log = log
            }
            .AddLongTermValidation(
                this,
                TimestampServiceUrl,
                new SD(this).Signer,
                (SigningDelegateArgumentType)CustomSignerArgumentType,
                oid);

            log.AppendLine(kSignatureAddLTV + Name + kGenericCloseParen);
        }

        /// <summary>
        /// Creates the pending list on first use. The document holds names, not field objects, so
        /// FindSignatureToSign looks each field up again through Doc.Form.
        /// </summary>
        internal void RegisterSelf()
        {
            if (Doc.mSignaturesToSign == null)
            {
                Doc.mSignaturesToSign = new List<string>();
            }

            Doc.mSignaturesToSign.Add(Name);
        }

        /// <summary>
        /// Revision of the object referenced by the field's kFieldV entry; falls back to the
        /// field's own revision when that entry does not resolve.
        /// </summary>
        [Category("Settings")]
        [Description("The revision at which the signature was signed.")]
        public virtual int SigningRevision
        {
            get
            {
                var resolved = ResolveObj(Atom.GetItem(Atom, kFieldV));

                return resolved != null ? resolved.Revision : Revision;
            }
        }

        /// <summary>
        /// Reports the time held by the CMS signer, which is the one set during the last
        /// certificate-based Sign call.
        /// </summary>
        internal DateTime SigningTime
        {
            get
            {
                return CMSSigner == null ? DateTime.MinValue : CMSSigner.SigningTime;
            }
        }

        internal string Contents
        {
            get
            {
                return GetInfo(kContents);
            }
        }

        internal string Filter
        {
            get
            {
                return GetInfo(kFilter);
            }
            set
            {
                SetInfo(kFilter, value);
            }
        }

        internal string SubFilter
        {
            get
            {
                return GetInfo(kSubFilter);
            }
            set
            {
                SetInfo(kSubFilter, value);
            }
        }

        /// <summary>
        /// Gets whether the current instance is a document time stamp.
        /// </summary>
        internal bool IsDocumentTimeStamp
        {
            get
            {
                return GetInfo(kType) == kDocTimeStamp;
            }
        }

        [Category("Settings")]
        [Description("The location of the signing.")]
        public string Location
        {
            get
            {
                return GetInfo(kLocation);
            }
            set
            {
                SetInfo(kLocation, value);
            }
        }

        [Category("Settings")]
        [Description("The reason for signing.")]
        public string Reason
        {
            get
            {
                return GetInfo(kReason);
            }
            set
            {
                SetInfo(kReason, value);
            }
        }

        /// <summary>
        /// Filled by the Signer setter and by Validate. The getter prefers it when it is not blank
        /// and otherwise reads kName from the field.
        /// </summary>
        private string mSignerName;

        [Category("Settings")]
        [Description("The name of the person signing.")]
        public string Signer
        {
            get
            {
                return !string.IsNullOrWhiteSpace(mSignerName) ? mSignerName : GetInfo(kName);
            }
            set
            {
                mSignerName = value;

                SetInfo(kName, mSignerName);
            }
        }

        /// <summary>
        /// Read lazily: the getter reloads kSigningTime whenever this is still the default value. A
        /// Local value converts to UTC, for example 10:00 local at UTC+2 gives 08:00 UTC; an
        /// Unspecified value is only relabelled as UTC, without any shift.
        /// </summary>
        private DateTime mSigningTime;

        [Category("Settings")]
        [Description("The time of signing in UTC format.")]
        public DateTime SigningUtcTime
        {
            get
            {
                if (mSigningTime == default(DateTime) || mSigningTime == DateTime.MinValue)
                {
                    mSigningTime = GetInfoDate(kSigningTime);
                }

                // A local time is converted to UTC. Any other value is reported as UTC kind as it
                // is.
                return mSigningTime.Kind == DateTimeKind.Local ? mSigningTime.ToUniversalTime() : DateTime.SpecifyKind(mSigningTime, DateTimeKind.Utc);
            }
            set
            {
                // The cached value keeps the kind the caller gave; only the copy written to the
                // field is relabelled.
                mSigningTime = value;

                // Treat a date of unspecified kind as UTC
                SetInfoDate(kSigningTime, mSigningTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(mSigningTime, DateTimeKind.Utc) : mSigningTime);
            }
        }

        private Uri mTimestampServiceUrl = null;

        [Category("Settings")]
        [Description("The URL to a timestamping service.")]
        public Uri TimestampServiceUrl
        {
            get
            {
                return mTimestampServiceUrl;
            }
            set
            {
                mTimestampServiceUrl = value;
            }
        }

        /// <summary>
        /// Digest for timestamp requests. It is copied into CMSSigner by the certificate Sign
        /// overloads and passed to long-term validation and the archive timestamp in PartialCommit.
        /// </summary>
        private Oid mTimestampHashAlgorithm = new Oid(kCryptoConfigMapNameToOID);

        [Category("Settings")]
        [Description("The hash algorithm to be used to compute the digest for the timestamp server request. Defaults to the Oid for SHA256.")]
        public Oid TimestampHashAlgorithm
        {
            get
            {
                return mTimestampHashAlgorithm;
            }
            set
            {
                mTimestampHashAlgorithm = value;
            }
        }
        
        /// <summary>
        /// Passed to SignatureOperation as its reference certificates during PartialCommit.
        /// </summary>
        private ICollection<X509Certificate2> mRefCertificates = null;

        [Category("Settings")]
        [Description("A collection of certificates to be used as reference certificates for PADES_B_LT and PADES_B_LTA.")]
        public ICollection<X509Certificate2> ReferenceCertificates
        {
            get
            {
                return mRefCertificates;
            }
            set
            {
                mRefCertificates = value;
            }
        }

        /// <summary>
        /// Defaults to Pkcs9Digest. Sign(oid, dataType, ...) and Timestamp overwrite it, and it is
        /// cast numerically for the signer and stamper.
        /// </summary>
        public virtual DataType CustomSignerArgumentType
        {
            get
            {
                return mArgType;
            }
            set
            {
                mArgType = value;
            }
        }
        private DataType mArgType = DataType.Pkcs9Digest;

        /// <summary>
        /// Zero unless set; the custom-delegate Sign overload sets it from sizeEstimate.
        /// PartialCommit reuses it as the archive timestamp reserve only when CustomSigner2 is set.
        /// </summary>
        public int MaxSignatureLength
        {
            get
            {
                return mMaxSignatureLength;
            }
            set
            {
                mMaxSignatureLength = value;
            }
        }
        private int mMaxSignatureLength = 0;

        /// <summary>
        /// Defaults to PartialChainPolicy.Error.
        /// </summary>
        public PartialChainPolicy VRIPolicy
        {
            get
            {
                return mPartialChainPolicy;
            }
            set
            {
                mPartialChainPolicy = value;
            }
        }
        private PartialChainPolicy mPartialChainPolicy = PartialChainPolicy.Error;

        /// <summary>
        /// Defaults to RevocationPolicy.OcspThenCrl.
        /// </summary>
        public RevocationPolicy DSSPolicy
        {
            get
            {
                return mRevocationPolicy;
            }
            set
            {
                mRevocationPolicy = value;
            }
        }
        private RevocationPolicy mRevocationPolicy = RevocationPolicy.OcspThenCrl;

        /// <summary>
        /// This and the flags below start out pessimistic, and Validate resets them to these same
        /// values before it checks anything.
        /// </summary>
        [Category("Settings")]
        [Description("True if the PDF was modified after signing.")]
        public bool IsModified
        {
            get
            {
                return mIsModified;
            }
        }
        private bool mIsModified = true;

        [Category("Settings")]
        [Description("True if the signature's certificate is trusted according to ValidationPolicy.")]
        public bool IsTrusted
        {
            get
            {
                return mIsTrusted;
            }
        }
        private bool mIsTrusted = false;

        [Category("Settings")]
        [Description("True if the signature's certificate was time-valid when the document was signed.")]
        public bool IsTimeValid
        {
            get
            {
                return mIsTimeValid;
            }
        }
        private bool mIsTimeValid = false;

        [Category("Settings")]
        [Description("True if the signature and document look well formed and well applied.")]
        public bool IsSecure
        {
            get
            {
                return mIsSecure;
            }
        }
        private bool mIsSecure = false;

        /// <summary>
        /// Null until a successful Validate reads the digest algorithm from the signature.
        /// </summary>
        [Category("Settings")]
        [Description("The type of hash algorithm used in the signature.")]
        public Oid Algorithm => mHashAlgorithm;
        private Oid mHashAlgorithm = null;

        /// <summary>
        /// Strict validation using CertificateCache.NewNull() as the cache argument. The internal
        /// overload resolves that argument against the document's cache through GetValueOrDefault.
        /// </summary>
        [Category("Settings")]
        [Description("Check and validate the status of this signature.")]
        public bool Validate()
        {
            return Validate(true, CertificateCache.NewNull());
        }

        /// <summary>
        /// Resets every result field first, so a validation that throws or finds no document leaves
        /// the pessimistic state and returns false. It then runs the validator and copies its
        /// properties back onto the field. It also sets mLongTermValidationData, which stops a
        /// later PartialCommit from adding long-term data again.
        /// </summary>
        internal bool Validate(
            bool strict,
            CertificateCache certCache)
        {
            // Reset validation result
            var log = XSettings.Log ?? new System.Text.StringBuilder();
            log.AppendLine(kSignatureValidate + Name + kGenericOpenParen);

            mIsModified     = true;
            mIsTrusted      = false;
            mIsTimeValid    = false;
            mIsSecure       = false;
            mHashAlgorithm  = null;
            Validity        = null;
            mPadesLevel     = PadesLevel.None;

            var doc = Doc;

            if (doc != null)
            {
                try
                {
                    // Document timestamps pass DateTime.MinValue instead of the stored
                    // kSigningTime value.
                    DateTime time = IsDocumentTimeStamp ? DateTime.MinValue : GetInfoDate(kSigningTime);

                    // ValidateTimestamp is a callback that lets the validator check embedded
                    // document timestamps against the revision it names, using this field's
                    // certificate cache.
                    var sigProperties = new X509.SignatureValidator(AbstractDoc.Create(doc, certCache.GetValueOrDefault(doc.mCertCache)), ID, SubFilter, time)
                    {
                        ChainValidationPolicy   = mPolicy == ValidationPolicyType.EntireChainTrust,
                        ValidateTimestamp       = (revision, prop) => ValidateDocumentTimeStamp(doc, revision, prop, CertCacheOrNew)
                    }
                    .Validate(strict);

                    Validity                = new ValidationInfo(sigProperties);
                    mSignerName             = sigProperties.Name;
                    mSigningTime            = sigProperties.SigningTime;
                    mPadesLevel             = (PadesLevel)sigProperties.Compliance;
                    mLongTermValidationData = true;
                    mHashAlgorithm          = sigProperties.DigestAlgorithmOid;
                    mIsModified             = sigProperties.IsModified;
                    mIsTrusted              = sigProperties.IsTrusted;
                    mIsTimeValid            = sigProperties.IsTimeValid;
                    mIsSecure               = !sigProperties.IsCorrupted;
                }
                catch (PDFException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw PDFException.Transcode(ex, true);
                }
            }

            log.AppendLine(kSignatureValidate + Name + kGenericCloseParen);

            // Return validation result
            return Validity != null && Validity.IsOK;
        }

        [Category("Settings")]
        [Description("Check and validate the status of this signature.")]
        public bool Validate(
            IEnumerable certificates)
        {
            return Validate(certificates, true);
        }

        /// <summary>
        /// Certificates are imported into the document's own cache and stay there for later
        /// validations. A null enumerable skips the import and validates against the document's
        /// existing cache.
        /// </summary>
        internal bool Validate(
            IEnumerable certificates,
            bool        strict)
        {
            var doc = (certificates == null ? null : Doc);

            if (doc != null)
            {
                Exception ex;

                doc.mCertCache.AddOrImportRange(certificates, out ex);

                if (ex != null)
                {
                    throw ex;
                }
            }

            return Validate(strict, CertificateCache.NewNull());
        }

        /// <summary>
        /// Imports certificate files into the document's cache, then runs a strict validation; a
        /// null array skips the import.
        /// </summary>
        [Category("Settings")]
        [Description("Check and validate the status of this signature.")]
        public bool Validate(
            string[] certificatePaths)
        {
            var doc = (certificatePaths == null ? null : Doc);

            if (doc != null)
            {
                doc.mCertCache.ImportRange(certificatePaths);
            }

            return Validate();
        }

        /// <summary>
        /// Validates against the collection's own cache; the document's cache is not changed.
        /// </summary>
        [Category("Settings")]
        [Description("Check and validate the status of this signature.")]
        public bool Validate(
            CertificateCollection certificates)
        {
            if (certificates == null)
            {
                throw new ArgumentNullException(kSignatureArgumentNull_Certs);
            }

            return Validate(true, certificates.CertCache);
        }


        /// <summary>
        /// Returns the first listed field that resolves to a Signature with a prepared helper.
        /// Names that no longer resolve, or resolve to another field type, are skipped; the result
        /// is null when the list is absent or nothing qualifies.
        /// </summary>
        internal static Signature FindSignatureToSign(
                Doc doc)
        {
            if (doc.mSignaturesToSign == null)
            {
                return null;
            }

            foreach (var name in doc.mSignaturesToSign)
            {
                var sig = doc.Form[name] as Signature;

                if (sig != null && sig.SignatureHelper != null)
                {
                    return sig;
                }
            }

            return null;
        }

        /// <summary>
        /// PartialCommit may itself commit the document and add further fields before this final
        /// commit.
        /// </summary>
        [Category("Settings")]
        [Description("Commit a previously signed signature to the document.")]
        public void Commit()
        {
            var log = XSettings.Log ?? new System.Text.StringBuilder();
            log.AppendLine(kSignatureCommit + Name + kGenericOpenParen);
            PartialCommit();
            Doc.Commit();
            log.AppendLine(kSignatureCommit + Name + kGenericCloseParen);
        }

        /// <summary>
        /// Runs only for PAdES B-LT or B-LTA, when no run is in progress and validation has not
        /// already marked long-term data. For B-LTA it adds a document timestamp field before
        /// committing, then adds developer extensions, commits, clears the pending list, and adds
        /// long-term validation data. For B-LTA it then prepares the archive timestamp. It returns
        /// true when this work ran.
        /// </summary>
        internal bool PartialCommit()
        {
            var log = XSettings.Log ?? new System.Text.StringBuilder();
            // For example, with CompliancePades set to PAdES_B_T the level is below B-LT, so this
            // returns false and Commit only commits the document.
            if (mOnCommit || CompliancePades < PadesLevel.PAdES_B_LT || mLongTermValidationData == true)
            {
                return false;
            }

            log.AppendLine(kPartialCommitOpen + Name + kGenericOpenParen);

            try
            {
                mOnCommit = true;

                var myName = Name;
                // The timestamp field is created before the commit, and only its name is kept so
                // the field can be looked up again afterwards.
                var valName = CompliancePades == PadesLevel.PAdES_B_LTA ? Doc.Form.AddDocTimestamp().Name : null;

                // If PAdES, add the developer extensions.

                SignatureOperation.AddDeveloperExtensions(Doc);

                Doc.Commit();
                // Clearing the list after the commit means FindSignatureToSign returns null for
                // the fields already handled.
                Doc.mSignaturesToSign = null;

                // If PAdES / B-LT do LTV extensions ...

                var operation = new SignatureOperation(Doc)
                {
                    Log = log,
                    ReferenceCertificates = mRefCertificates
                };

                // The field is looked up again by its saved name in Doc.Form.Fields, instead of
                // using this object, to find the target for the long-term data.
                operation.AddLongTermValidation(
                    (Signature)Doc.Form.Fields[myName], 
                    mTimestampServiceUrl, 
                    new SD(CustomSigner, CustomSigner2).Signer, 
                    (SigningDelegateArgumentType)CustomSignerArgumentType,
                    mTimestampHashAlgorithm);

                // If PAdES / B-LTA do an Archive timestamp ... 

                if (valName != null)
                {
                    operation.ReferenceCertificates = mRefCertificates;

                    var sig = (Signature)Doc.Form.Fields[valName];

                    sig.TimestampServiceUrl = mTimestampServiceUrl;
                    sig.CustomSigner2 = CustomSigner2;
                    // Only CustomSigner2 is copied to the timestamp field, so the reserve is
                    // MaxSignatureLength with that delegate and 0 otherwise.
                    var maxsig = CustomSigner2 != null ? MaxSignatureLength : 0;

                    sig.CustomSignerArgumentType = CustomSignerArgumentType;

                    // Timestamp registers the new field for signing, because the pending list was
                    // cleared earlier in this method.
                    sig.Timestamp(mTimestampHashAlgorithm, maxsig);
                }
            }
            finally
            {
                mOnCommit = false;
            }

            log.AppendLine(kPartialCommitOpen + Name + kGenericCloseParen);

            return true;
        }

        /// <summary>
        /// Starts at 1, so FormFilling is 2 and Annotations is 3; Certify writes the numeric value
        /// as /P.
        /// </summary>
        [Category("Settings")]
        [Description("The type of document changes which should be permitted by Certification signature.")]
        public enum PermittedChanges
        {
            None = 1,
            FormFilling,
            Annotations
        }

        public enum RevocationPolicy
        {
            None,        
            Ocsp,
            Crl,
            OcspThenCrl,
            CrlThenOcsp,
        }

        public enum PartialChainPolicy
        {
            Error,
            Skip,
            Use
        }

        /// <summary>
        /// Order matters: the code compares levels with &lt; and &gt;, so None &lt; B_B &lt; B_T
        /// &lt; B_LT &lt; B_LTA. The values are also cast to and from SignatureCompliance by
        /// number.
        /// </summary>
        [Category("Settings")]
        [Description("The PAdES digital signature standard the signature should conform to.")]
        public enum PadesLevel
        {
            [Category("Settings")]
            [Description("No electronic digital signature standard.")]
            None = 0,

            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-B.")]
            PAdES_B_B,

            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-T.")]
            PAdES_B_T,

            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-LT.")]
            PAdES_B_LT,

            [Category("Settings")]
            [Description("Conforming to ETSI PAdES baseline level B-LTA.")]
            PAdES_B_LTA
        }

        /// <summary>
        /// Delegates to the base Field comparison.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two Signatures are the same.")]
        public bool Equals(Signature other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Builds a field lock object from kFieldLock, adds it to the document's object store,
        /// attaches it as the field's lock entry, and marks the field object with version 15.
        /// </summary>
        public void LockFields()
        {
            var ele = new SignatureFieldElement(this);
            var indObj = IndirectObject.FromString(kFieldLock);

            ele.Host.Soup.Add(indObj);

            var locks = new SignatureFieldLockElement(indObj);

            ele.EntryLock = locks;

            ele.Object.Version = 15;
        }

        public void Certify()
        {
            Certify(PermittedChanges.FormFilling);
        }

        /// <summary>
        /// Throws if the catalog already has a DocMDP permission. Otherwise it creates the
        /// signature dictionary when the field has none, marks it version 16, and adds a DocMDP
        /// reference whose /P is the permitted-change value, for example FormFilling gives /P 2. It
        /// then points the catalog's DocMDP permission at this signature and creates an indirect
        /// DSS dictionary if none exists.
        /// </summary>
        public void Certify(PermittedChanges changes)
        {
            var cat = new CatalogElement(Doc.ObjectSoup.Catalog);
            if (cat.EntryPerms != null && cat.EntryPerms.EntryDocMDP != null)
            {
                throw new Exception(kSignatureMDPExists);
            }

            var fld = new SignatureFieldElement(this);
            var sig = fld.EntryV as SignatureElement;

            if (sig == null)
            {
                var index = Doc.AddObject(kSignatureObj);
                sig = new SignatureElement(Doc.ObjectSoup[index]);
                fld.EntryV = sig;
            }

            sig.Object.Version = 16;

            // The digest method in the reference dictionary is named by kABCOIDSHA1Name.
            var index_ref = Doc.AddObject(string.Format("<< /Type /SigRef /TransformMethod /DocMDP /TransformParams << /P {0} /V /1.2 /Type /TransformParams >> /DigestMethod /" + kABCOIDSHA1Name + " >>", (int)changes));
            var sref = new SignatureReferenceElement(Doc.ObjectSoup[index_ref]);
            // Replaces any reference array that already exists with a new one that holds only the
            // DocMDP reference.
            sig.EntryReference = new ArrayElement<SignatureReferenceElement>(sig, CreationOptions.Default);
            sig.EntryReference.Add(sref);

            if (cat.EntryPerms == null)
            {
                cat.EntryPerms = new PermissionsElement(cat, CreationOptions.Default);
            }
            cat.EntryPerms.EntryDocMDP = sig;

            if (cat.EntryDSS == null)
            {
                cat.EntryDSS = new DocumentSecurityStoreElement(cat, CreationOptions.Indirect);
                cat.EntryDSS.EntryType = kDSSType;
            }
        }

        /// <summary>
        /// True when any entry in the signature dictionary's reference array has a transform method
        /// equal to kSignatureMDP; false when there is no signature dictionary or no reference
        /// array.
        /// </summary>
        public bool IsCertification
        {
            get
            {
                var fld = new SignatureFieldElement(this);
                var sig = fld.EntryV as SignatureElement;

                if (sig != null && sig.EntryReference != null)
                {
                    foreach (var sref in sig.EntryReference)
                    {
                        if (sref != null && sref.EntryTransformMethod == kSignatureMDP)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }
    }
}
