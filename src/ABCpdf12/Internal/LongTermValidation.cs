/*
 * Gathers long-term validation data for a detached signed CMS and stores it in a Document Security
 * Store, keyed by the CMS's SHA1 hash. ProcessCMS must run first: it decodes the CMS and keeps the
 * hash, the timestamp provider, and the signer and embedded timestamp certificates. BuildVRI then
 * checks each of those certificates' dates against the VRI time and builds its chain with the .NET
 * X509Chain. Each chain member not seen before goes into the DSS with OCSP or CRL data, chosen by
 * the revocation policy. The older ValidateLTV goes the other way: it checks OCSP and CRL material
 * already read from a PDF against a chain rebuilt from embedded certificates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf12.Internal.CMS;
using Org.BouncyCastle.X509;
using System.Text;
using System.Security.Cryptography.Pkcs;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace WebAlvetor.ABCpdf12.Internal
{
    /// <summary>
    /// Entries are added in the order they are processed, and one instance gathers the data of one
    /// CMS, since every entry uses the hash that ProcessCMS stores.
    /// </summary>
    internal class LongTermValidation
    {
        #region Properties

        /// <summary>
        /// Receives every certificate, OCSP response, CRL and timestamp found during BuildVRI,
        /// always under the SignatureHash key.
        /// </summary>
        private DocumentSecurityStore _dss = new DocumentSecurityStore();
        public DocumentSecurityStore DSS
        {
            get
            {
                return _dss;
            }
            private set
            {
                _dss = value;
            }
        }

        private X509Certificate2 _signingCertificate;
        /// <summary>
        /// The signing certificate of the signed CMS, null if there is no CMS
        /// or it does not contain a signing certificate.
        /// </summary>
        public X509Certificate2 CMSSigningCertificate
        {
            get
            {
                return _signingCertificate;
            }
            private set
            {
                _signingCertificate = value;
            }
        }

        private X509Certificate2 _timestampCertificate;
        /// <summary>
        /// The timestamp signing certificate of the signed CMS,
        /// null if there is no CMS timestamp or it does not contain a signing certificate.
        /// </summary>
        public X509Certificate2 CMSTimestampCertificate
        {
            get
            {
                return _timestampCertificate;
            }
            private set
            {
                _timestampCertificate = value;
            }
        }

        /// <summary>
        /// Chooses the switch branch in ProcessCertificates, so by default a CRL is fetched only
        /// when no OCSP responder gives a usable answer.
        /// </summary>
        private RevocationPolicy _revocation = RevocationPolicy.OcspThenCrl;
        /// <summary>
        /// Determines which revocation methods and in what order to look for certificate status.
        /// </summary>
        public RevocationPolicy Revocation
        {
            get
            {
                return _revocation;
            }
            set
            {
                _revocation = value;
            }
        }

        /// <summary>
        /// Determines whether a timestamp of the CMS is added to the DSS data.
        /// </summary>
        public bool IncludeVRITimestamp
        {
            get
            {
                return _includeVRITimestamp;
            }
            set
            {
                _includeVRITimestamp = value;
            }
        }

        private string _signatureHash;
        /// <summary>
        /// The SHA1 hash of the CMS containing the DSS data.
        /// </summary>
        public string SignatureHash
        {
            get
            {
                return _signatureHash;
            }
            private set
            {
                _signatureHash = value;
            }
        }

        /// <summary>
        /// Collects progress messages from the OCSP and CRL steps, and ValidateLTV also hands it to
        /// its verifiers, so one run's messages end up in a single buffer.
        /// </summary>
        private StringBuilder _log = new System.Text.StringBuilder();
        public StringBuilder Log
        {
            get
            {
                return _log;
            }
            set
            {
                _log = value;
            }
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// CMS contents as an array of bytes.
        /// </summary>
        private byte[] _CMS;

        /// <summary>
        /// Supplied by ProcessCMS, and needed only by AddTimestamp when IncludeVRITimestamp is set.
        /// </summary>
        private TimeStampCryptography _TimeStampCryptography;

        /// <summary>
        /// The time checked against each certificate's validity window, compared without conversion
        /// against UTC times, and also passed to CRL verification.
        /// </summary>
        private DateTime _VRITimestamp;
        private bool _includeVRITimestamp = false;
        /// <summary>
        /// Certificates copied into each X509Chain's ExtraStore so that intermediates not installed
        /// on the machine can still complete the chain.
        /// </summary>
        private X509Certificate2Collection _extraStore;

        private SignedCms _signedCms;

        #endregion

        #region Constructors

        /// <summary>
        /// This class allows to insert Validation Related Information to an existing signed (detached) CMS message.
        /// This includes adding CMS signing certificate to the Document Security Store (DSS) dictionary as well as the certificate chain, and optionaly Timestamp.
        /// For each of the certificates in the chain additional revocation information (CRL or OCSP) is retrieved (embedded or online) and also included in the DSS dictionary.
        /// </summary>
        /// <param name="VRITimestamp">This timestamp will be accounted for in the Validation Related Information.</param>
        public LongTermValidation(DateTime VRITimestamp)
        {
            _VRITimestamp = VRITimestamp;
        }

        /// <summary>
        /// This class allows to insert Validation Related Information to an existing signed (detached) CMS message.
        /// This includes adding CMS signing certificate to the Document Security Store (DSS) dictionary as well as the certificate chain, and optionaly Timestamp.
        /// For each of the certificates in the chain additional revocation information (CRL or OCSP) is retrieved (embedded or online) and also included in the DSS dictionary.
        /// </summary>
        /// <param name="extraStore">Additional (not in PDF) certificates used when building a complete certificate chain. Can contain Strings or X509Certificate2 objects.</param>
        public LongTermValidation(IEnumerable extraStore)
        {
            // With a null argument no extra store is used, and chains are built only from the
            // system stores.
            if(extraStore != null)
            {
                // A ready-made collection is kept as it is, and no per-item check is made.
                if (extraStore is X509Certificate2Collection x5092)
                {
                    _extraStore = x5092;
                }
                else if (extraStore != null)
                {
                    _extraStore = new X509Certificate2Collection();

                    // Items may be mixed, so a list holding both certificate objects and file
                    // names is accepted, and the first item of any other type throws.
                    foreach (object o in extraStore)
                    {
                        if (o is X509Certificate2 x509cert)
                        {
                            _extraStore.Add(x509cert);
                        }
                        else if (o is string filename)
                        {
                            // A string is treated as the path of a certificate file and is loaded
                            // at once, so a missing or unreadable file fails here in the
                            // constructor.
                            _extraStore.Add(new X509Certificate2(filename));
                        }
                        else
                        {
                            throw new Exception("Unsupported type of extra store data. String or X509Certificate2 are supported.");
                        }
                    }
                }
                else
                {
                    throw new Exception("Extra store must be a collection of either strings(filenames) or X509Certificate2 objects.");
                }
            }

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Computes the SHA1 hash of the data as a hexadecimal string.
        /// </summary>
        public static string ComputeSHA1Hash(byte[] data)
        {
            // A SHA1 digest is always 20 bytes, so the result is always 40 uppercase hex
            // characters; a first byte of 0x0A, for example, gives the text "0A".
            byte[] hash;
            using (SHA1 sha1 = SHA1.Create())
            {
                hash = sha1.ComputeHash(data);
            }

            StringBuilder hex = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                hex.AppendFormat("{0:X2}", b);
            }
            return hex.ToString();
        }

        /// <summary>
        /// Loads the signed CMS and reads its signing and timestamp certificates.
        /// </summary>
        public void ProcessCMS(byte[] CMS, TimeStampCryptography timeStampCryptography)
        {
            // Everything stored here is read later by BuildVRI and AddTimestamp, so this method
            // has to run before either of them.
            _CMS = CMS;
            _TimeStampCryptography = timeStampCryptography;
            // The hash is taken from the raw CMS bytes before decoding, and becomes the key for
            // all DSS entries made later.
            SignatureHash = ComputeSHA1Hash(_CMS);
            _signedCms = new SignedCms();
            _signedCms.Decode(_CMS);
            CMSSigningCertificate = GetSigningCertificateFromCMS(_signedCms);
            // A CMS with no signer, or whose first signer has no certificate attached, is rejected
            // because there is nothing to build a chain from.
            if (CMSSigningCertificate == null)
                throw new Exception("The CMS does not contain a signing certificate.");
            // Stays null when the CMS has no timestamp token attribute, and BuildVRI then skips
            // the timestamp chain.
            CMSTimestampCertificate = GetSigningCertificateFromCMS(GetEmbeddedTimestampToken(_signedCms));
        }

        /// <summary>
        /// Builds a full certificate chain used for signing as well as additional revocation data and includes it in the DSS dictionary.
        /// </summary>
        /// <param name="VRITimestamp">Use this date when building the chain instead of the date from the timestamp.</param>
        public void BuildVRI(DateTime VRITimestamp)
        {
            // Shared by both calls, so certificates the signer and timestamp chains have in
            // common, such as a shared root, are added and checked only once.
            HashSet<X509Certificate2> processedCertificates = new HashSet<X509Certificate2>();
            _VRITimestamp = VRITimestamp;
            // A failure in the signer chain throws before the timestamp chain is attempted.
            BuildVRI(CMSSigningCertificate, "CMS", processedCertificates);
            if (CMSTimestampCertificate != null)
                BuildVRI(CMSTimestampCertificate, "timestamp", processedCertificates);
        }

        public void BuildVRI(X509Certificate2 cert, string certType, HashSet<X509Certificate2> processedCertificates)
        {
            try
            {
                // All checks in this block throw, and the outer catch wraps every failure,
                // including these PDFExceptions, in one more PDFException with a general message.
                if (cert == null)
                    throw PDFException.Create(ErrorMessages.InvalidCertificate + $" {certType} certificate is not present.");

                // Records which date property was being read, so the error message can name the
                // date that could not be decoded.
                int stage = 0;
                DateTime validTo, validFrom;
                try
                {
                    validTo = cert.NotAfter;
                    stage = 1;
                    validFrom = cert.NotBefore;
                }
                catch (System.Security.Cryptography.CryptographicException e)
                {
                    throw PDFException.Create(
                        stage == 0 ? ErrorMessages.InvalidCertificate + $" {certType} certificate expiry date could not be processed." :
                        ErrorMessages.InvalidCertificate + $" {certType} certificate start validity date could not be processed.",
                        e);
                }

                // Expiry is judged against the current time, so a certificate that has already
                // expired is refused even if it was valid at the VRI time.
                if (validTo.ToUniversalTime() < DateTime.UtcNow)
                    throw PDFException.Create(ErrorMessages.InvalidCertificate + $" {certType} certificate expired.");

                // The VRI time must fall inside the certificate's own validity window; a
                // certificate valid from January to December fails here for a VRI time in the
                // previous year.
                if (_VRITimestamp < validFrom.ToUniversalTime())
                    throw PDFException.Create(ErrorMessages.InvalidCertificate + $" {certType} certificate use before valid.");

                if (_VRITimestamp > validTo.ToUniversalTime())
                    throw PDFException.Create(ErrorMessages.InvalidCertificate + $" {certType} certificate use past valid.");

                // Reached only when all date checks pass.
                ProcessCertificates(cert, processedCertificates);
            }
            catch (Exception ex)
            {
                throw PDFException.Create(
                    "Failed building Validation Related Information.",
                    ex);
            }
        }
        
        #endregion

        #region Private Methods


        private void ProcessCertificates(X509Certificate2 clientCert, HashSet<X509Certificate2> processedCertificates)
        {
            // The signing certificate itself must not be self-signed; self-signed certificates are
            // accepted only as the last element of the chain, where the loop below stops.
            if (X509CertificateInfo.IsSelfSigned(clientCert))
                throw new Exception(ErrorMessages.PadesSelfSignedCertificates);

            bool isValid;
            X509Certificate certParent;
            int iCert;
            X509CertificateInfo certInfo;
            X509Certificate certBouncy;
            List<Exception> exs;
            List<X509Certificate> CertBouncyChain;
            int j;

            X509ChainElementCollection collection;
            X509Certificate2 pubKey;
            X509Chain chain = new X509Chain();
            byte[] certRaw;

            if (_extraStore != null)
            {
                // Extra certificates only help chain building, and none of them is added to the
                // DSS unless it turns up in the built chain.
                X509Certificate2Enumerator _extraStoreEnumerator = _extraStore.GetEnumerator();
                while (_extraStoreEnumerator.MoveNext())
                {
                    X509Certificate2 current = _extraStoreEnumerator.Current;
                    chain.ChainPolicy.ExtraStore.Add(current);
                }
            }

            // The result of Build is not checked; whatever elements the chain holds afterwards are
            // processed, even if the chain is incomplete or not trusted.
            chain.Build(clientCert);

            //-----------------------------------------------------------------------

            // add to DSS the certificates of the TSA named in the signing certificate

            var signerRawData = clientCert.GetRawCertData();

            if (signerRawData == null)
                throw new Exception("LongTermValidation::ProcessCertificates> unable to retrieve raw certificate data");

            // The certificate is parsed again with BouncyCastle because GetTSAUri and the
            // revocation checks take BouncyCastle certificates.
            var signerCert = new X509CertificateParser().ReadCertificate(signerRawData);

            // This runs for every certificate passed in, so when the timestamp certificate is
            // processed, any TSA named in it is also contacted.
            var tsaUri = X509CertificateInfo.GetTSAUri(signerCert);

            if (tsaUri != null)
            {
                // Used only to fetch the TSA's certificates, which go into the DSS without any
                // revocation check.
                var timestamp = new TimeStampCryptography(tsaUri, (Oid)null);

                foreach (var tsaCert in timestamp.GetTSACertificates())
                {
                    this.DSS.AddCertificate(this.SignatureHash, tsaCert.GetEncoded());
                }

            }

            //-----------------------------------------------------------------------
            // building chain

            CertBouncyChain = new List<X509Certificate>();



            // Element 0 is the certificate passed in, and each later element is its issuer, so
            // index i+1 is taken as the parent of index i below.
            collection = chain.ChainElements;
            if (collection == null)
                throw new NullReferenceException("LongTermValidation::ProcessCertificates> X509 Chain.ChainElements is null");


            // Converts every chain element to the BouncyCastle form, in the same order, so that
            // CertBouncyChain[i] and collection[i] refer to the same certificate.
            for (j = 0; j < collection.Count; j++)
            {
                if (collection[j] == null)
                    throw new Exception("LongTermValidation::ProcessCertificates> X509 element inside the chain is null");

                pubKey = collection[j].Certificate;
                if (pubKey == null)
                    throw new Exception("LongTermValidation::ProcessCertificates> X509 element certificate is null");



                certRaw = pubKey.GetRawCertData();
                if (certRaw == null)
                    throw new Exception("LongTermValidation::ProcessCertificates> unable to retrieve raw certificate data");

                certBouncy = new X509CertificateParser().ReadCertificate(certRaw);

                if (certRaw == null)
                    throw new Exception("LongTermValidation::ProcessCertificates> cannot parse raw certificate data");

                CertBouncyChain.Add(certBouncy);
            }

            // For a chain of leaf, intermediate and root: the leaf is checked against the
            // intermediate, and the intermediate against the root. The root is added to the DSS,
            // and then the loop stops because it is last and self-signed.
            for (iCert = 0; iCert < CertBouncyChain.Count; iCert++)
            {
                certBouncy = CertBouncyChain[iCert];

                // Skipping seen certificates keeps the two BuildVRI calls from adding the same
                // certificate twice, while the chain list stays whole for parent lookups.
                if (!processedCertificates.Add(collection[iCert].Certificate))
                    continue;

                // The certificate goes into the DSS before its revocation check, so it stays there
                // even if the check then throws.
                DSS.AddCertificate(this.SignatureHash, certBouncy.GetEncoded());
                certInfo = new X509CertificateInfo(certBouncy);
                // The last element has no parent; ValidateOCSP cannot run without one, so a last
                // element that is not self-signed can pass only through a CRL or the None policy.
                certParent = (iCert < CertBouncyChain.Count - 1) ? CertBouncyChain[iCert + 1] : null;

                // A self-signed root has no issuer to ask about revocation, and since it is the
                // last element, breaking here ends the chain walk.
                if (certParent == null && certInfo.IsSelfSigned())
                    break;

                try
                {
                    // Each validator adds its reasons for failure to exs, so when the two methods
                    // are combined, both sets of reasons are kept.
                    isValid = false;

                    exs = new List<Exception>();

                    switch (Revocation)
                    {
                        case RevocationPolicy.None:
                            isValid = true;
                            break;

                        case RevocationPolicy.Ocsp:
                            isValid = ValidateOCSP(certBouncy, certParent, certInfo, exs);
                            break;

                        case RevocationPolicy.Crl:
                            isValid = ValidateCRL(certBouncy, certParent, certInfo, exs);
                            break;

                        case RevocationPolicy.OcspThenCrl:
                            isValid = ValidateOCSP(certBouncy, certParent, certInfo, exs);
                            if (!isValid)
                                isValid = ValidateCRL(certBouncy, certParent, certInfo, exs);
                            break;

                        case RevocationPolicy.CrlThenOcsp:
                            isValid = ValidateCRL(certBouncy, certParent, certInfo, exs);
                            if (!isValid)
                                isValid = ValidateOCSP(certBouncy, certParent, certInfo, exs);
                            break;
                    }

                    // The message of every failed URL or method is collected into one
                    // AggregateException, which is then wrapped with the certificate's position in
                    // the chain.
                    if (!isValid)
                        throw new AggregateException(exs);
                }
                catch (Exception e)
                {
                    // Gives the position counting from 1; a failure at index 1 of a
                    // three-certificate chain reads "2 out of 3 certificates in the chain".
                    string certPosition = $"{iCert + 1} out of {CertBouncyChain.Count} certificates in the chain";
                    throw new Exception("Exception while processing \"" + certPosition + "\"", e);
                }
            }

            // Runs after the chain loop, so it runs once for the signer and once again for the
            // timestamp chain, and each time it adds a timestamp of the same CMS under the same
            // key.
            if (_includeVRITimestamp)// also include VRI dictionary and add built VRI here
                AddTimestamp(SignatureHash, _CMS);
        }

        private bool ValidateOCSP(X509Certificate cert, X509Certificate parentCert, X509CertificateInfo certInfo, List<Exception> exs)
        {
            // OCSP needs the issuer to build the request, so a missing parent counts as a soft
            // failure that a CRL fallback can still recover.
            if (parentCert == null)
            {
                exs.Add(new Exception("Cannot validate OCSP, issuer certificate is null"));
                return false;
            }

            if (certInfo.OCSPUrls == null || certInfo.OCSPUrls.Count == 0)
            {
                exs.Add(new Exception("Cannot validate OCSP, url is null"));
                return false;
            }

            OCSPVerifier verifier;
            string strRevocationCause;
            byte[] response;
            string urlTempString;

            bool valid = false;

            strRevocationCause = null;
            response = null;

            byte[] ocspCertRaw = null;

            Log.AppendLine($"DSS> Attempting OCSP procedure. There are {certInfo.OCSPUrls.Count} available resources");

            // URLs are tried in order, and the first responder that answers and whose signing
            // certificate can be read wins; empty URLs and failing responders only add to exs.
            foreach (string url in certInfo.OCSPUrls)
            {
                urlTempString = string.IsNullOrWhiteSpace(url) ? "<null>" : url;
                Log.AppendLine("DSS> Attempting to use resource " + urlTempString);

                if (string.IsNullOrWhiteSpace(url))
                {
                    exs.Add(new Exception("No OCSP url prodived"));
                    continue;
                }

                // A new verifier is made for each URL, so a response from a failed attempt is not
                // carried over.
                verifier = new OCSPVerifier(null, DateTime.Now);

                try
                {
                    verifier.Verify(cert, parentCert, url);
                    response = verifier.OcspResponseBytes;

                    long length = response != null ? response.Length : 0;
                    Log.AppendLine($"DSS> OCSP Responce received ({length} bytes )");

                    // A revoked status stops the URL loop at once and later throws, so the
                    // revocation is not swallowed by the CRL fallback.
                    if (verifier.IsRevoked)
                    {
                        strRevocationCause = verifier.RevocationReason;
                        Log.AppendLine("DSS> OCSP Responder replied and states that the certificate has been revoked. Reason:" + strRevocationCause);
                        break;
                    }
                }
                catch (Exception ex)
                {
                    exs.Add(new Exception("Failed to retrieve OCSP data from \"" + url + "\"", ex));
                    continue;
                }

                //-----------------------------------------------------------
                // In some cases there is an extra certificate present in the OCSP response
                // which is not present in the PDF and without which LTV will fail
                // Extract the extra certificate for inclusion in the DSS dictionary.
                try
                {
                    // Any failure here moves on to the next URL, even if a good OCSP response was
                    // already received.
                    if (verifier.OcspCertificate != null)
                        ocspCertRaw = verifier.OcspCertificate.GetEncoded();
                }
                catch (Exception ex)
                {
                    exs.Add(new Exception("Failed to retrieve OCSP Verifier certificate\"" + url + "\"", ex));
                    continue;
                }

                valid = true;
                break;
            }

            // Revocation throws rather than returning false, so the outer switch does not try the
            // other method.
            if (strRevocationCause != null)
                throw new Exception("Certificate revoked. Reason given by OCSP responder is: " + strRevocationCause);

            // The OCSP response, and the responder's certificate if there is one, are stored only
            // on success.
            if (valid)
            {
                DSS.AddOCSP(this.SignatureHash, response);
                if (ocspCertRaw != null)
                    DSS.AddCertificate(SignatureHash, ocspCertRaw);
            }
            return valid;
        }


        private bool ValidateCRL(X509Certificate cert, X509Certificate parentCert, X509CertificateInfo certInfo, List<Exception> exs)
        {
            // With no distribution points, this returns false without any network access, so a
            // CRL-first policy falls straight through to OCSP.
            if (certInfo.CRLDistributionPointUrls == null || certInfo.CRLDistributionPointUrls.Count == 0)
            {
                exs.Add(new Exception($"Validation of CRL failed. No CRL urls."));
                return false;
            }

            byte[] crlRaw;

            string strRevocationReason;

            bool valid = false;
            
            strRevocationReason = string.Empty;
            crlRaw = null;

            Log.AppendLine($"DSS> Attempting CRL procedure. There are {certInfo.CRLDistributionPointUrls.Count} available locations");

            foreach (string url in certInfo.CRLDistributionPointUrls)
            {
                try
                {
                    string urlTempString = string.IsNullOrWhiteSpace(url) ? "<null>" : url;
                    Log.AppendLine("DSS> Attempting to use location " + urlTempString);

                    if (string.IsNullOrWhiteSpace(url))
                    {
                        exs.Add(new Exception("Validation of CRL failed. No CRL url."));
                        continue;
                    }

                    // Downloads from the URL each time; there is no caching between certificates
                    // or between the two BuildVRI passes.
                    crlRaw = certInfo.GetOnlineCRLData(url);

                    long length = crlRaw != null ? crlRaw.Length : 0;
                    Log.AppendLine($"DSS> Received CRL ( {length} bytes )");

                    if (crlRaw == null)
                    {
                        exs.Add(new Exception("Could not download CRL from CRL url \"" + url + "\""));
                        continue;
                    }

                    // The issuer is the only certificate given to the verifier for checking the
                    // CRL's signature, and it may be null for the last chain element.
                    CRLVerifier crlVerifier = new CRLVerifier(new List<X509Certificate> { parentCert }, DateTime.Now);

                    // A CRL that fails verification moves on to the next distribution point, and
                    // nothing is added to exs for it.
                    if (!crlVerifier.Verify(cert, parentCert, crlRaw, _VRITimestamp, true))
                    {
                        Log.AppendLine($"DSS> CRL checks failed, trying again without verifying DocumentSigningCert.DigitalSignature flag of its key usage field.");
                        continue;
                    }

                    Log.AppendLine($"DSS> CRL processed successfully");
                    // A revocation reason still counts as a processed CRL, and the loop stops
                    // here; the throw after the loop then reports it.
                    if (!string.IsNullOrWhiteSpace(crlVerifier.RevocationReason))
                    {
                        // certificate was revoked by CRL
                        strRevocationReason = crlVerifier.RevocationReason;

                        Log.AppendLine($"DSS> CRL reports certificate as revoked. Reason is: " + strRevocationReason);
                    }
                    valid = true;

                    break;
                }
                catch (Exception e)
                {
                    // Download or parse errors are recorded, and the next URL is tried.
                    exs.Add(new Exception("Failed to validate CRL list", e));
                }
            }

            if (!string.IsNullOrWhiteSpace(strRevocationReason))
            {
                throw new Exception("Certificate revoked. Reason given by CRL responder is: " + strRevocationReason);
            }

            // Only the CRL that verified is stored; crlRaw holds the bytes from the URL that ended
            // the loop.
            if (valid)
                DSS.AddCRL(this.SignatureHash, crlRaw);
            return valid;
        }

        private void AddTimestamp(string VRIdictKey, byte[] CMS)
        {
            HashAlgorithm hashAlg = null;

            // Timestamping requires the provider given to ProcessCMS, so enabling
            // IncludeVRITimestamp without one fails here.
            if (_TimeStampCryptography == null)
                throw new Exception("Timestamp cryprography provider was not created. Please review timestamp configuration.");

            try
            {
                // The CMS is hashed with the timestamp provider's own algorithm, so the digest
                // matches what the TSA expects.
                hashAlg = CryptographicMessageSigner.GetHashAlgorithm(_TimeStampCryptography.HashAlgorithm);
                byte[] hash = hashAlg.ComputeHash(CMS);

                // The token returned by the TSA is stored under the same VRI key as the
                // certificates and revocation data.
                DSS.AddTS(VRIdictKey, _TimeStampCryptography.TimeStampDigest(hash));
            }
            catch (Exception e)
            {
                // Only the inner message is kept in the new exception, not the inner exception
                // itself.
                throw new Exception("Failed to timestamp CMS contents in order to create Document Timestamp. " + e.Message);
            }
            finally
            {
                if (hashAlg != null)
                    hashAlg.Dispose();
            }

        }

        #endregion

        #region Old

        /// <summary>
        /// Returns false rather than throwing for missing material, a broken chain or revocation;
        /// the reason is written to Log.
        /// </summary>
        public bool ValidateLTV(DateTime? revocationDate, byte[] CMS,
            List<byte[]> CertificatesMaterial, List<byte[]> OCSPMaterial, List<byte[]> CRLMaterial, SignatureProperties properties)
        {
            Log.AppendLine("Validating LTV in PDF");
            _properties = properties;

            // Having no revocation data at all fails at once, even before the chain is built.
            if (OCSPMaterial.Count == 0 && CRLMaterial.Count == 0)
            {
                Log.AppendLine("Cannot validate LTV in PDF. OCSP and CRL data not present");
                return false;

            }

            X509CertificateParser certificateParser = new X509CertificateParser();
            _certificatesMaterial = new List<X509Certificate>();

            // The signer is taken from the signature properties rather than from the embedded
            // certificates; embedded certificates are then compared with it before being added as
            // chain candidates.
            _signerCertificate = certificateParser.ReadCertificate(_properties.SigningCertificate.RawData);
            foreach (byte[] material in CertificatesMaterial)
            {
                if (material != _signerCertificate.GetEncoded())
                    _certificatesMaterial.Add(certificateParser.ReadCertificate(material));
            }

            // The chain is built from embedded material only, using the signing time, so it does
            // not depend on the machine's certificate stores.
            LTVChainBuilder builder = new LTVChainBuilder(_signerCertificate, _certificatesMaterial, properties.SigningTime);
            bool valid = builder.Build();

            _certificatesChain = builder.GetChain();
            // Set before the validity check, so callers can see the partial chain even when
            // building fails.
            _properties.LTVCertificatesChain = ToNET();

            if (!valid)
            {
                Log.AppendLine("Certificate chain validation by LTV FAILED. Downloaded certificates are not sufficient to build a chain.");
                return false;
            }

            Log.AppendLine($"Certificate chain validation by LTV passed. The chain contains {_certificatesChain.Count} certificates");

            // Starts at 1 so that each pass checks certificate i-1 against its issuer i; for a
            // chain of signer, intermediate and root, two passes run and the root itself is never
            // checked.
            for (int i = 1; i < _certificatesChain.Count; i++)
            {
                Log.AppendLine($"Validating certificate {i}");
                valid = false;
                if (!valid)
                {
                    // 1. attempt OCSP
                    OCSPVerifier verifier = new OCSPVerifier(_certificatesChain, revocationDate);
                    verifier.Log = Log;

                    Log.AppendLine($"Attempting to use OCSP material for validation. There is {OCSPMaterial.Count} OCSP material available for use");

                    bool ocspSigningTimeMatches = false;

                    // Walks the OCSP list backwards so that RemoveAt(j) does not shift the entries
                    // still to be visited.
                    for (int j = OCSPMaterial.Count - 1; j >= 0; j--)
                    {
                        // Only responses whose certificate identifier equals this certificate's
                        // serial number are tried; all other responses are left for later
                        // certificates.
                        if (verifier.LoadOcsp(OCSPMaterial[j]).Equals(_certificatesChain[i - 1].SerialNumber))
                        {
                            ocspSigningTimeMatches = true;
                            Log.AppendLine($"OCSP Material {j + 1} corresponds to cert and will be attempted");

                            // First tries strict checking at the signing time, then relaxes to the
                            // current time, so a response made after signing can still be
                            // accepted.
                            valid = verifier.VerifyOcsp(_certificatesChain[i - 1], properties.SigningTime, true);

                            if (!valid)
                            {
                                Log.AppendLine("Attempting to use OCSP material after its validity period. Might fail due to sigfnature time vs OCSP availability.");
                                valid = verifier.VerifyOcsp(_certificatesChain[i - 1], DateTime.UtcNow, false);
                            }

                            // Revocation ends the whole validation at once, whether or not the
                            // response verified.
                            if (verifier.IsRevoked)
                            {
                                Log.AppendLine("Certificate Revoked OCSP");
                                return false;
                            }

                            // A matching response is removed once tried, whether it passed or
                            // failed, so it is not offered to the certificates checked later.
                            OCSPMaterial.RemoveAt(j);
                            if (valid)
                            {
                                Log.AppendLine($"Validation sucessfull. Material {j + 1} will be used");
                                break;
                            }
                            else
                            {
                                Log.AppendLine($"Validation of material {j + 1} failed. It might have expired");
                            }
                        }
                    }

                    if (!ocspSigningTimeMatches)
                    {
                        Log.AppendLine("OCSP Material was not produced at the desired signature time and it will not be used for verification");
                    }
                }

                // 2. attempt CRL
                if (!valid)
                {
                    Log.AppendLine($"Attempting to use CRL material for validation. There is {CRLMaterial.Count} CRL material available for use");
                    // All CRLs are offered to each certificate; unlike OCSP material, none is
                    // removed once used.
                    CRLVerifier crlVerifier = new CRLVerifier(_certificatesChain, revocationDate);

                    crlVerifier.Log = Log;
                    for (int j = 0; j < CRLMaterial.Count; j++)
                    {
                        Log.AppendLine($"Attempting to use CRL material {j + 1} for validation.");
                        // The issuer is passed as well so that the verifier can check the CRL's
                        // signature, and it follows the same strict-then-relaxed time order as
                        // OCSP.
                        valid = crlVerifier.Verify(_certificatesChain[i - 1], _certificatesChain[i], CRLMaterial[j],
                            properties.SigningTime, true);

                        if (!valid)
                        {
                            Log.AppendLine("Attempting to use CRL material after its validity period. Might fail due to sigfnature time vs CRL availability.");
                            valid = crlVerifier.Verify(_certificatesChain[i - 1], _certificatesChain[i], CRLMaterial[j],
                                DateTime.UtcNow, false);
                        }

                        // A revoked status reported by any CRL fails the whole result, even after
                        // an earlier CRL had failed to verify.
                        if (crlVerifier.IsRevoked)
                        {
                            Log.AppendLine($"CertificateRevoked");
                            return false;
                        }

                        if (valid)
                        {
                            Log.AppendLine($"Validation sucessfull. Material {j + 1} will be used");
                            break;
                        }


                        Log.AppendLine($"Validation of material {j + 1} failed. It might have expired");
                    }

                    // We may be dealing with an end user certificates which doesn't contain a facility to validate OCSP/CRL
                    // Also Adobe Reader can't do much other than output diagnostic messages

                }

                // A certificate that neither OCSP nor CRL material can cover fails the whole chain
                // at this point.
                if (!valid)
                {
                    Log.AppendLine("Cannot validate LTV in PDF. Certificate chain is invalid");
                    return false;
                }
            }
            Log.AppendLine("Validating LTV complete");
            return true;
        }

        private List<X509Certificate2> ToNET()
        {
            List<X509Certificate2> certificates = new List<X509Certificate2>();
            foreach (X509Certificate cert in _certificatesChain)
            {
                // Each BouncyCastle certificate is converted through its DER encoding, and the
                // chain order is kept.
                certificates.Add(new X509Certificate2(cert.GetEncoded()));
            }
            return certificates;
        }

        private X509Certificate2 GetSigningCertificateFromCMS(SignedCms CMS)
        {
            // A null CMS, which GetEmbeddedTimestampToken returns when there is no token, gives
            // null here; only the first signer is looked at.
            if (CMS != null)
                if (CMS.SignerInfos.Count > 0)
                    return CMS.SignerInfos[0].Certificate;

            return null;
        }

        private static SignedCms GetEmbeddedTimestampToken(SignedCms cms)
        {
            // Returns the first matching unsigned attribute from any signer, decoded as a nested
            // SignedCms, and uses only its first value.
            foreach (SignerInfo signerInfo in cms.SignerInfos)
            {
                foreach (CryptographicAttributeObject attribute in signerInfo.UnsignedAttributes)
                {
                    if (attribute.Oid.Value == "1.2.840.113549.1.9.16.2.14")
                    {
                        AsnEncodedData data = attribute.Values[0];
                        
                        var result = new SignedCms();
                        result.Decode(data.RawData);

                        return result;
                    }
                }
            }

            return null;
        }


        DateTime ValidateEmbeddedTimestamp()
        {
            SignedCms embeddedTokenCms = GetEmbeddedTimestampToken(_signedCms);

            // DateTime.MinValue stands for an absent timestamp token, so callers must check for it
            // before treating the result as a real time.
            if (embeddedTokenCms == null)
                return DateTime.MinValue;

            return TimeStampCryptography.ValidateTimestampData(embeddedTokenCms);
        }

        /// <summary>
        /// These fields are set only by ValidateLTV, and ToNET reads the chain, so ToNET depends on
        /// ValidateLTV having built it first.
        /// </summary>
        private SignatureProperties _properties;
        private X509Certificate _signerCertificate;
        private List<X509Certificate> _certificatesMaterial;
        private List<X509Certificate> _certificatesChain;


        #endregion
    }
}
