/*
 * Checks a CMS signed message and records what it finds in a shared SignatureProperties object.
 * Analyse verifies the hash and signature first, marks timestamp-token content, copies the
 * embedded certificates, then for each signer info reads the digest algorithm and the signed and
 * unsigned attributes before judging trust. Trust is decided in one of two ways: by building a
 * full chain that may rely on the system store, or by requiring that the chain reaches a
 * certificate the user supplied. The chain is built at the properties' SigningTime, which a
 * timestamp may already have replaced by that point. The helpers read mCms, so Analyse must run
 * before any of them.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Linq;
using WebAlvetor.ABCpdf14.Internal.CMS;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf.Crypto
{
    internal class SignedCMSValidator
    {
        /// <summary>
        /// Thrown by _TrustsUserCertificates when the user gave no certificates but the message
        /// carries some. Inside Analyse it arrives wrapped in the generic signer-info exception.
        /// </summary>
        [Serializable]
        public sealed class NoTrustAnchorsException : System.Exception
        {
            public NoTrustAnchorsException() : base(Resource.GetString("Validator.NoTrustAnchors")) { }
        }

        #region fields
        /// <summary>
        /// Set only by Analyse and read by CheckCmsSignature, so it is null until Analyse is
        /// called.
        /// </summary>
        private SignedCms mCms; 
        /// <summary>
        /// Every result is written here rather than returned, so the caller reads the outcome from
        /// this object after Analyse returns.
        /// </summary>
        private SignatureProperties mProperties;
       
        #endregion
        /// <summary>
        /// The properties object must already hold the signing time and the trust settings
        /// (ValidateEntireChain, CertificatesFromUser), because Analyse reads them.
        /// </summary>
        public SignedCMSValidator (SignatureProperties sigProperties)
        {
            mProperties = sigProperties;
        }
        #region methods

        /// <summary>
        /// Validates the signature properties of a Signed Cryptographic Message Structure validation.
        /// </summary>
        public void Analyse(SignedCms cms)
        { 
            mCms = cms;
            // Runs before anything is parsed, so a corrupted signature throws before any property
            // is filled in.
            CheckCmsSignature();

            var cmsType = mCms.ContentInfo.ContentType;

            // When the content type is this OID, the message is treated as timestamp token info.
            // Its validated time replaces the SigningTime taken from the signature dictionary.
            if (cmsType.Value.ToString() == "1.2.840.113549.1.9.16.1.4")
            {               
                mProperties.SigningTime = TimeStampCryptography.ValidateTimestampData(cms);
                mProperties.IsContentTypeTSTInfo = true;
            }
            mProperties.CMSCertificates = cms.Certificates;

            try
            {
                // With several signers each pass overwrites the same properties, so the last
                // signer's certificate, name and trust result are the ones kept. Attribute flags
                // are only ever set to true, so they build up across signers.
                SignerInfoEnumerator enumSignerInfos = mCms.SignerInfos.GetEnumerator();
                while (enumSignerInfos.MoveNext())
                {                   
                    SignerInfo signerInfo = enumSignerInfos.Current;
                    ParseSignerInfo(signerInfo);
                    ParseSignedAttributes(signerInfo.SignedAttributes);
                    ParseUnsignedAttributes(signerInfo.UnsignedAttributes);
                    if (signerInfo.Certificate != null)
                    {
                        mProperties.SigningCertificate = signerInfo.Certificate;                       
                        mProperties.IsTrusted = false;                       
                        // This is the same no-anchor condition that _TrustsUserCertificates
                        // checks. It throws here before any chain is built, and the catch below
                        // wraps it.
                        if (!mProperties.ValidateEntireChain &&
                             mProperties.CertificatesFromUser.CertificateCount == 0 &&
                             cms.Certificates.Count > 0)
                        {
                            throw new Exception(Resource.GetString("Validator.NoTrustAnchors"));
                        }
                        if (mProperties.ValidateEntireChain)
                        {
                            // Full-chain mode passes true so that a chain the system store trusts
                            // counts, even with no user anchor.
                            mProperties.IsTrusted = ValidateCertificateChain(signerInfo.Certificate, mProperties.CMSCertificates, true);
                        }
                        else
                        {
                            // User-anchor mode also checks every CMS certificate's validity window
                            // against SigningTime. IsTimeValid is set here instead of by the chain
                            // flags.
                            mProperties.IsTrusted = _TrustsUserCertificates();
                            mProperties.IsTimeValid = _ValidateCertTimes();
                        }
                    }
                }
                return;
            }
            catch (Exception exception)
            {
                // Every failure inside the signer loop, including the no-anchor exception, reaches
                // callers as this generic exception, with the original kept as the inner
                // exception.
                throw new Exception(Resource.GetString("Validator.SignerInfoError"), exception);
            }
        }

        private bool _TrustsUserCertificates()
        {
            if (mProperties.CertificatesFromUser.CertificateCount == 0 && mProperties.CMSCertificates.Count != 0)
            {
                throw new NoTrustAnchorsException();
            }
            X509Certificate2 signerCertificate = mProperties.SigningCertificate;
            if (signerCertificate == null)
            {
                return false;
            }
            // User certificates and embedded certificates are merged so the chain builder can find
            // intermediates from either source.
            X509Certificate2Collection chainStore = new X509Certificate2Collection();
            if (mProperties.CertificatesFromUser.mCertificates != null)
            {
                chainStore.AddRange(mProperties.CertificatesFromUser.mCertificates);
            }
            if (mProperties.CMSCertificates != null)
            {
                chainStore.AddRange(mProperties.CMSCertificates);
            }
            // Passing false means a root trusted by the system store is not enough. The chain must
            // contain a certificate from CertificatesFromUser.
            return ValidateCertificateChain(signerCertificate, chainStore, false);
        }

        private bool _ValidateCertTimes()
        {         
            // Checks every embedded certificate, not only the signer's. The first one out of range
            // returns false, and an empty collection returns true.
            X509Certificate2Enumerator enumCertificates = mProperties.CMSCertificates.GetEnumerator();
            while (enumCertificates.MoveNext())
            {
                X509Certificate2 certificate = enumCertificates.Current;
                if (!_ValidateCertTime(certificate, mProperties.SigningTime))
                {
                    return false;
                }
            }
            return true;
        }

        private bool _ValidateCertTime(X509Certificate2 certificate, DateTime signedTime)
        {
            // Comparing in UTC keeps local and UTC DateTime kinds from shifting the result. Both
            // bounds are inclusive, so a signing time exactly equal to NotAfter still passes.
            DateTime signedUtc = signedTime.ToUniversalTime();
            DateTime notBeforeUtc = certificate.NotBefore.ToUniversalTime();
            DateTime notAfterUtc = certificate.NotAfter.ToUniversalTime();
            return signedUtc.CompareTo(notBeforeUtc) >= 0 && signedUtc.CompareTo(notAfterUtc) <= 0;
        }
        private void CheckCmsSignature()
        {
            try
            {
                // IsModified is set to true first, so any exception from either check leaves it
                // true. It is cleared only after both checks succeed.
                mProperties.IsModified = true;
                mCms.CheckHash();    
                // Passing true verifies only the signature, not certificate validity; trust and
                // time are judged later.
                mCms.CheckSignature(true);
                mProperties.IsModified = false;
            }
            catch (CryptographicException ex)
            {
                // Only messages that match a corruption fragment are rethrown. Any other
                // CryptographicException is absorbed here and validation goes on with IsModified
                // left true.
                if (IsExceptionMessageCorrupted(ex.Message))
                {
                    throw new Exception(Resource.GetString("Validator.SignatureCorrupt"), ex);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Parse  the signer info.
        /// </summary>
        protected void ParseSignerInfo(SignerInfo signerInfo)
        {
            // Throws before any property is written for this signer.
            if (signerInfo.DigestAlgorithm == null)
            {
                throw new Exception(Resource.GetString("Validator.NullDigestAlgo"));
            }
            // EssSigningCerts in SignatureProperties reads this OID to decide which ESS
            // signing-certificate attribute is acceptable.
            mProperties.DigestAlgorithmOid = signerInfo.DigestAlgorithm;
            mProperties.SigningCertificate = signerInfo.Certificate;
            if (signerInfo.Certificate != null)
            {
                mProperties.Name = X509CertificateInfo.GetSignerName(signerInfo.Certificate);
            }
        }
        /// <summary>
        /// Parse the signed attributes.
        /// </summary>
        protected void ParseSignedAttributes(CryptographicAttributeObjectCollection signedAttrs)
        {
            if (signedAttrs == null)
            {
                return;
            }          
            CryptographicAttributeObjectEnumerator enumAttributes = signedAttrs.GetEnumerator();
            while (enumAttributes.MoveNext())
            {
                // Attributes whose OID is not listed are ignored. Each case only sets a flag to
                // true and never clears one.
                switch (enumAttributes.Current.Oid.Value)
                {
                    case "1.2.840.113549.1.9.3":
                        {
                            AsnEncodedDataEnumerator enumData = enumAttributes.Current.Values.GetEnumerator();
                            while (enumData.MoveNext())
                            {
                                // Each value is cast to Pkcs9ContentType, and ContentIsPKCS7Data
                                // is set if any of them equals CryptoOIDs.PKCS9_ATTR_ID.
                                if (((Pkcs9ContentType)enumData.Current).ContentType.Value == CryptoOIDs.PKCS9_ATTR_ID)
                                {
                                    mProperties.ContentIsPKCS7Data = true;
                                }
                            }
                            continue;
                        }
                    case "1.2.840.113549.1.9.16.2.12":
                        mProperties.HasESSSigningCert = true;
                        continue;
                    case "1.2.840.113549.1.9.16.2.47":
                        mProperties.HasESSSigningCertv2 = true;
                        continue;
                    case "1.2.840.113549.1.9.4":
                        mProperties.HasSignedMessageDigest = true;
                        continue;
                    case "1.2.840.113549.1.9.5":
                        mProperties.HasPkcs9SigningTime = true;
                        continue;
                }
            }
            return;
        }

        /// <summary>
        /// Parse the unsigned attributes.
        /// </summary>
        protected void ParseUnsignedAttributes(CryptographicAttributeObjectCollection unsignedAttrs)
        {
            if (unsignedAttrs == null)
            {
                return;
            }
            CryptographicAttributeObjectEnumerator enumAttributes = unsignedAttrs.GetEnumerator();
            while (enumAttributes.MoveNext())
            {
                // Only the signature timestamp token attribute matters. If several are present,
                // the time from the last one is kept.
                if (enumAttributes.Current.Oid.Value == CryptoOIDs.SignatureTimestampTokenOID)
                {
                    if (enumAttributes.Current.Values.Count > 0)
                    {                        
                        // Only the first value's raw bytes are validated, and the time they yield
                        // becomes the SigningTime used for chain building.
                        mProperties.SigningTime = TimeStampCryptography.ValidateTimestampData(enumAttributes.Current.Values[0].RawData);
                    }
                    mProperties.IsTimestamped = (mProperties.SigningTime != DateTime.MinValue);
                }
            }
            return;
        }

        /// <summary>
        /// Returns true if the given cert is valid for the time indicated by the signer.
        /// </summary>
        protected bool ValidateCertificateChain(X509Certificate2 cert, X509Certificate2Collection certStore, bool embraceWindowsStore)
        {
            // Without a signing time there is no verification time, so the certificate is treated
            // as untrusted and no chain is built.
            if (mProperties.SigningTime == DateTime.MinValue)
            {
                return false;
            }         
            bool chainStatus = true;     
            try
            {
                X509Chain chain = new X509Chain();
                if (certStore != null)
                {
                    chain.ChainPolicy.ExtraStore.AddRange(certStore);
                }
                // The chain is judged as of the signing time, not the current time. Revocation is
                // not checked online.
                chain.ChainPolicy.VerificationTime = mProperties.SigningTime;
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.Build(cert);
                
                mProperties.IsTimeValid = true;
                mProperties.CertificateChain = chain;

                // NotTimeValid only clears IsTimeValid. An untrusted root, a partial chain, a bad
                // signature, a revocation or a wrong usage keeps the system store's trust from
                // counting.
                foreach (X509ChainStatus status in chain.ChainStatus)
                {
                    if ((status.Status & X509ChainStatusFlags.NotTimeValid) == X509ChainStatusFlags.NotTimeValid)
                    {
                        mProperties.IsTimeValid = false;
                    }
                    if ((status.Status & (X509ChainStatusFlags.UntrustedRoot | X509ChainStatusFlags.PartialChain | X509ChainStatusFlags.NotSignatureValid | X509ChainStatusFlags.Revoked | X509ChainStatusFlags.NotValidForUsage)) != X509ChainStatusFlags.NoError)
                    {
                        chainStatus = false;
                    }
                }
                // Rebuilt on every call from the chain elements, which run from the end-entity
                // certificate toward the root, so ChainHasUserTrustAnchor sees them in that order.
                mProperties.TrustChainCertificates = new X509Certificate2Collection();
                {
                    X509ChainElementEnumerator enumElements = chain.ChainElements.GetEnumerator();
                    while (enumElements.MoveNext())
                    {
                        X509ChainElement current = enumElements.Current;                          
                        mProperties.TrustChainCertificates.Add(current.Certificate);
                    }
                    // A chain the system store accepts is enough only in full-chain mode.
                    // Otherwise, or when it fails, trust depends on finding a user anchor.
                    if (embraceWindowsStore && chainStatus)
                    {
                        return true;
                    }
                    return ChainHasUserTrustAnchor(mProperties.TrustChainCertificates);
                }
            }
            catch (Exception ex)
            {               
                // Wraps any failure in building or reading the chain, keeping the original as the
                // inner exception.
                throw new Exception(Resource.GetString("Validator.CertChainException"), ex);
            }
        }

        /// <summary>
        /// Returns true if the chain includes a trust anchor supplied by the user
        /// </summary>
        protected bool ChainHasUserTrustAnchor(X509Certificate2Collection chainCertificates)
        {
            // Returns on the first chain certificate found in CertificatesFromUser, so a
            // user-supplied intermediate counts as well as a root.
            X509Certificate2Enumerator enumCertificates = chainCertificates.GetEnumerator();
            while (enumCertificates.MoveNext())
            {
                X509Certificate2 certificate = enumCertificates.Current;
                if (mProperties.CertificatesFromUser.Contains(certificate))
                {
                    return true;
                }
            }
            return false;
        }
        internal static bool IsExceptionMessageCorrupted(string excMsg)
        {
            // A match on any one of these fragments counts. The test is a case-sensitive substring
            // test on the exception message text.
            return excMsg.Contains("1.3.14.3.2.26") || excMsg.Contains("Invalid provider type specified") || excMsg.Contains("The cryptographic operation failed due to a local security option setting") || excMsg.Contains("BadDigest");
        }

        #endregion
    }
}
