using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf.Crypto
{
    /// <summary>
    /// Collects the facts gathered about one PDF signature and derives its PAdES level from them.
    /// The constructor sets the sub-filter flags, and the validator fills in the remaining fields.
    /// </summary>
    internal class SignatureProperties
    {
        #region fields


        public X509Chain CertificateChain;
        private bool mInitialised;
        private bool mValidateEntireChain;
        /// <summary>
        /// Starts true, so a signature counts as modified until CheckCmsSignature has passed both
        /// the hash check and the signature check.
        /// </summary>
        private bool mIsModified = true;
        private bool mIsTrusted;
        private bool mIsTimeValid;
        private bool mIsCorrupted;
        private bool mIsDetached;
        private X509Certificate2 mSigningCertificate;
        private X509Certificate2Collection mCMSCertificates;
        private X509Certificate2Collection mTrustChainCertificates;
        /// <summary>
        /// -1 means no revision has been assigned yet.
        /// </summary>
        private int mRevision = -1;
        private string mContentsHash;
        private string mName;
        private bool mContentIsPKCS7Data;
        private bool mHasSignedMessageDigest;
        private bool mHasCommitmentTypeIndication;
        public bool HasESSSigningCert;
        public bool HasESSSigningCertv2;
        private DateTime mSigDictClaimedSigningTime;
        private bool mHasPkcs9SigningTime;

        public bool IsCAdESDetached;
        public bool IsETSI_RFC3161;        
        public bool IsContentTypeTSTInfo;
        public bool HasSigDictCertsKey;
        public bool IsTimestamped;
        public bool HasTrustedTimeForValidationData;       
        public bool HasValidLTVData;
        public bool MissingDSSCerts;
        public bool HasLaterRevisionDocumentTimestamp;
        private Oid mDigestAlgorithmOid;
        private X509Certificate2Collection mDSSCertificates;
        private List<X509Certificate2> mLTVCertificatesChain;
        private X509Certificate2Collection mNonSigLTVCertificates;
        private DateTime mSigningTime;

        public SignatureCompliance Compliance;
        /// <summary>
        /// Starts as a null cache rather than a null reference, so CertificateCount can be read
        /// before the user supplies any anchors.
        /// </summary>
        public CertificateCache CertificatesFromUser = CertificateCache.NewNull();
        /// <summary>
        /// DateTime.MinValue means no trusted validation time has been set.
        /// </summary>
        public DateTime TrustedValidationTime = DateTime.MinValue;
        public string SubFilter = string.Empty;
        #endregion

        #region methods

        /// <summary>
        /// SetSubFilter runs first because it throws on an empty or unknown sub-filter, so no
        /// object is built with an unsupported type.
        /// </summary>
        public SignatureProperties(string inSubFilter, DateTime inSigningTime)
        {
            SetSubFilter(inSubFilter);

            // Both times start with the dictionary's claimed time. SigningTime may later be
            // replaced by a timestamp token's time, while SigDictClaimedSigningTime keeps the
            // claimed value.
            SigDictClaimedSigningTime = inSigningTime;
            SigningTime = inSigningTime;
        }

        #region Properties

        /// <summary>
        /// Indicates if this verification has been initialised.
        /// </summary>
        public bool Initialised { get => mInitialised; set => mInitialised = value; }
        /// <summary>
        /// Indicates if trusting a signature also requires that its root certificate is valid.
        /// </summary>
        public bool ValidateEntireChain { get => mValidateEntireChain; set => mValidateEntireChain = value; }
        /// <summary>
        /// Indicates if the signature has been modified after signing.
        /// </summary>
        public bool IsModified { get => mIsModified; set => mIsModified = value; }
        public bool IsTrusted { get => mIsTrusted; set => mIsTrusted = value; }
        public bool IsTimeValid { get => mIsTimeValid; set => mIsTimeValid = value; }
        public bool IsCorrupted { get => mIsCorrupted; set => mIsCorrupted = value; }
        /// <summary>
        /// Get / Set - indicates if the signature detached.
        /// </summary>
        public bool IsDetached { get => mIsDetached; set => mIsDetached = value; }

        /// <summary>
        /// Get / Set - the X509Certificate2 used to create the signature.
        /// </summary>
        public X509Certificate2 SigningCertificate { get => mSigningCertificate; set => mSigningCertificate = value; }
        /// <summary>
        /// Get / Set - the certificates included with this signature
        /// </summary>
        public X509Certificate2Collection CMSCertificates { get => mCMSCertificates; set => mCMSCertificates = value; }
        /// <summary>
        /// Get / Set - the certificate chain used to validate the signature.
        /// </summary>
        public X509Certificate2Collection TrustChainCertificates { get => mTrustChainCertificates; set => mTrustChainCertificates = value; }
      
        /// <summary>
        /// Get / Set - The revision number that this signature was created at.
        /// </summary>
        public int Revision { get => mRevision; set => mRevision = value; }
        /// <summary>
        /// Get / Set the hash of the canonicalized /Contents object for this signature
        /// </summary>
        public string ContentsHash { get => mContentsHash; set => mContentsHash = value; }
        /// <summary>
        /// Get / Set the common name associated with the certificate that was used to create the signature.
        /// </summary>
        public string Name { get => mName; set => mName = value; }
        /// <summary>
        /// Returns true if there are CMS Certificates present.
        /// </summary>
        public bool HasSignedDataCertificates => CMSCertificates != null && CMSCertificates.Count > 0;
        /// <summary>
        /// Get / Set - the signature contains the content (as opposed to detached from the content).
        /// </summary>
        public bool ContentIsPKCS7Data { get => mContentIsPKCS7Data; set => mContentIsPKCS7Data = value; }
        public bool HasSignedMessageDigest { get => mHasSignedMessageDigest; set => mHasSignedMessageDigest = value; }
        public  bool HasCommitmentTypeIndication { get => mHasCommitmentTypeIndication; }
        private void SetCommitmentTypeIndication(bool value)
        {
            mHasCommitmentTypeIndication = value;
        }
        /// <summary>
        /// True when exactly one ESS form applies: either the v1 attribute paired with a SHA-256 or
        /// SHA-1 digest, or the v2 attribute. The XOR makes a signature carrying both forms fail,
        /// and so does v1 alone with any other digest. DigestAlgorithmOid must already be set, or
        /// this throws.
        /// </summary>
        private bool EssSigningCerts()
        {
            return (((DigestAlgorithmOid.Value == SignatureDigestOIDs.SHA256 || DigestAlgorithmOid.Value == SignatureDigestOIDs.SHA1) && HasESSSigningCert) ^ HasESSSigningCertv2);
        }
        /// <summary>
        /// Get / Set - The Signer's sigining time as claimed in the SigningTime key of the signature dictionary.
        /// </summary>
        public DateTime SigDictClaimedSigningTime { get => mSigDictClaimedSigningTime; set => mSigDictClaimedSigningTime = value; }
        /// <summary>
        /// Check to see if the sigining time set in the signature dictionary is valid.
        /// Return true if a signing time has been added to the signature dictionary.
        /// </summary>
        public bool HasValidSigDictSigningDate()
        {
            // DateTime.MinValue is the marker for "no signing time in the dictionary", so any
            // other value counts as present.
            return SigDictClaimedSigningTime != DateTime.MinValue;
        }

        /// <summary>
        /// Get / Set - whether the signed attributes include a SigningTime attribute.
        /// </summary>
        public bool HasPkcs9SigningTime { get => mHasPkcs9SigningTime; set => mHasPkcs9SigningTime = value; }
        /// <summary>
        /// Returns true if the signature contains trusted time
        /// </summary>
        public bool SignatureHasTrustedTime
        {
            get
            {
                // Either an embedded signature timestamp or the signature itself being a document
                // timestamp gives trusted time.
                return IsTimestamped || IsDocumentTimestamp;
            }
        }

        /// <summary>
        /// Returns a boolean indicating if this signature is a document timestamp.
        /// </summary>
        public bool IsDocumentTimestamp
        {
            get
            {
                // Both are needed: the RFC 3161 sub-filter and signed content typed as timestamp
                // info.
                return IsContentTypeTSTInfo && IsETSI_RFC3161;
            }
        }
        /// <summary>
        /// Returns the time of a later revision document timestamp, or null if there is none.
        /// </summary>
        public DateTime? GetValidationTime()
        {
            // Only a document timestamp from a later revision supplies a validation time.
            // Otherwise the caller gets null and must choose its own time.
            if (HasLaterRevisionDocumentTimestamp)
            {
                return DocumentTimestampTime;
            }
       
            return null;
        }
        /// <summary>
        /// Get/Set the digest algorithm contained in the signer info
        /// </summary>
        public Oid DigestAlgorithmOid { get => mDigestAlgorithmOid; set => mDigestAlgorithmOid = value; }
        public X509Certificate2Collection DSSCertificates { get => mDSSCertificates; internal set => mDSSCertificates = value; }
        public List<X509Certificate2> LTVCertificatesChain { get => mLTVCertificatesChain; internal set => mLTVCertificatesChain = value; }
        public X509Certificate2Collection NonSigLTVCertifcates { get => mNonSigLTVCertificates; internal set => mNonSigLTVCertificates = value; }
        public DateTime SigningTime { get => mSigningTime; set => mSigningTime = value; }
        /// <summary>
        /// DateTime.MinValue until a later document timestamp sets it.
        /// </summary>
        public DateTime DocumentTimestampTime { get ; internal set; } = DateTime.MinValue;
        #endregion

        #region EpaDES-Validation
        /// <summary>
        /// Levels build on each other. None or B-B stops here, because the LT levels need at least
        /// B-T. B-T then rises to B-LT with valid LTV data, and to B-LTA when a later document
        /// timestamp is also present.
        /// </summary>
        public void DeterminePAdESSignatureLevel()
        {
            if(IsDocumentTimestamp)
            {
                Compliance = SignatureCompliance.None;
            }
            // This assignment always decides the base level, whatever was set above.
            Compliance = GetMaxComplianceNonLTLevel();
            if (Compliance == SignatureCompliance.None || Compliance == SignatureCompliance.PAdES_B_B)
            {
                return;
            }
            if (HasValidLTVData)
            {
                if (HasLaterRevisionDocumentTimestamp)
                {
                    Compliance = SignatureCompliance.PAdES_B_LTA;
                }
                else
                {
                    Compliance = SignatureCompliance.PAdES_B_LT;
                }
            }

        }

        /// <summary>
        /// Returns the highest level reachable without LTV data. Only the CAdES detached sub-filter
        /// can qualify. B-T needs all the B-B rules plus trusted time.
        /// </summary>
        public SignatureCompliance GetMaxComplianceNonLTLevel()
        {
            if (!IsCAdESDetached)
            {
                return SignatureCompliance.None;
            }
            if (!CheckBaseRequirementsPAdESBasicLevel())
            {
                return SignatureCompliance.None;
            }
            if (!CheckBaseRequirementsPAdESBasicTimestampLevel())
            {
                return SignatureCompliance.PAdES_B_B;
            }
            else
            {
                return SignatureCompliance.PAdES_B_T;
            }  
        }
        private bool CheckBaseRequirementsPAdESBasicLevel()
        {
            // Uses non-short-circuit &, so every check runs, including EssSigningCerts, which
            // reads DigestAlgorithmOid. B-B forbids a PKCS#9 signing time attribute and a Cert key
            // in the signature dictionary, and requires the claimed time to be in the dictionary.
            return HasSignedDataCertificates & ContentIsPKCS7Data & HasSignedMessageDigest & EssSigningCerts() & HasValidSigDictSigningDate() & !HasPkcs9SigningTime & !HasSigDictCertsKey;
        }

        private bool CheckBaseRequirementsPAdESBasicTimestampLevel()
        {
            return CheckBaseRequirementsPAdESBasicLevel() & SignatureHasTrustedTime;
        }
        /// <summary>
        /// Maps each accepted sub-filter to its detached and type flags. SubFilter is assigned only
        /// after a match, because any other value throws first.
        /// </summary>
        private void SetSubFilter(string subFilter)
        {
            if (subFilter == Resource.GetString("Sig.SubFilter.AdobePPKMS.Detached"))
            {
                IsDetached = true;
            }
            else if (subFilter == Resource.GetString("Sig.SubFilter.AdobePPKMS"))
            {
                IsDetached = false;
            }
            else if (subFilter == Resource.GetString("Sig.SubFilter.AdobePPKLite"))
            {
                IsDetached = true;
            }
            else if (subFilter == Resource.GetString("Sig.SubFilter.CAdES.Detached"))
            {
                IsCAdESDetached = true; 
                IsDetached = true;
            }
            else if(subFilter == Resource.GetString("Sig.SubFilter.ETSI.RFC3161.Detached")) 
            {
                IsETSI_RFC3161 = true; 
                IsDetached = true;
            }
            else if (subFilter == null || subFilter == string.Empty)
            {
                throw PDFException.Create(Resource.GetString("Sig.SubFilterEmpty"));
            }
            else
            {
                throw PDFException.Create(Resource.GetString("Sig.SubFilterNotSupported", subFilter));
            }
            SubFilter = subFilter;
        }
        #endregion
        #endregion
    }
}
