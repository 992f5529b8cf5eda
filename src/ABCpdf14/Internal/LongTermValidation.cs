/*
 * Gathers long-term validation data for a CMS signature into a DocumentSecurityStore and checks
 * stored revocation data against a rebuilt chain. ProcessCMS must run first: it decodes the CMS,
 * sets the signing and timestamp certificates, and sets the SHA-1 hex SignatureHash that keys
 * every DSS entry. BuildVRI then checks certificate dates, builds each chain, and stores
 * certificates, OCSP responses or CRLs according to the Revocation and Chains settings, with an
 * optional VRI timestamp. ValidateLTV separately replays supplied OCSP and CRL data over a rebuilt
 * chain. Progress is written to the Log StringBuilder, which inside this class shadows the static
 * Log class.
 */
using System;
using Org.BouncyCastle;
using Org.BouncyCastle.X509;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14.Signatures;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Linq;
using System.Text;
using System.Collections;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace WebAlvetor.ABCpdf14.Internal {
	/// <summary>
	/// PAdES Baseline LT
	/// </summary> 
	class LongTermValidation {
		/// <summary>
		/// Accumulates certificates, OCSP responses, CRLs and timestamps, all filed under
		/// SignatureHash.
		/// </summary>
		private DocumentSecurityStore _dss = new DocumentSecurityStore();
		private X509Certificate2 _cmsSigningCertificate;
		private X509Certificate2 _cmsTimestampCertificate;
		private SignatureProperties _sigInfo;

		X509Certificate _signingCertificate;
		/// <summary>
		/// Overwritten by both BuildCertificateChain and ValidateLTV, so it only reflects the most
		/// recent call.
		/// </summary>
		List<X509Certificate> _certChain;
		List<X509Certificate> _ocspChain;

		private TimeStampCryptography _tsc = null;
		private byte[] _signatureCMS = null;
		private DateTime _signingTime;
		private RevocationPolicy _revocationPolicy = RevocationPolicy.OcspThenCrl;
		private PartialChainPolicy _chainPolicy;
		bool _includeVRITimestamp = false;
		string _signatureHash;
		private X509Certificate2Collection _refCerts;
		private SignedCms _cms;

		StringBuilder _log = new StringBuilder();

		/// <summary>
		/// Leaves _refCerts null, so chain building adds nothing to the chain's ExtraStore.
		/// </summary>
		public LongTermValidation(DateTime signingTime) {
			_signingTime = signingTime;
		}
		/// <summary>
		/// A null argument leaves _refCerts null. A non-collection sequence is copied item by item,
		/// with strings turned into certificates by X509.MakeX509Certificate2. Any other item type
		/// throws, so construction fails. _signingTime stays at its default until BuildVRI sets it.
		/// </summary>
		public LongTermValidation(System.Collections.IEnumerable refCerts) {
			if (refCerts != null) {
				X509Certificate2Collection certCollection = refCerts as X509Certificate2Collection;
				if (certCollection != null) {
					_refCerts = certCollection;
				}
				else if (refCerts is System.Collections.IEnumerable) {
					_refCerts = new X509Certificate2Collection();
					foreach (var item in refCerts) {
						var cert = item as X509Certificate2;
						if (cert != null) {
							_refCerts.Add(cert);
						}
						else {
							var str = item as string;
							if (str != null) {
								_refCerts.Add(X509.MakeX509Certificate2(str));
							}
							else {
								throw new System.Exception("X509Certificates provide in a refCerts list must be X509Certificate2 or hex encoded string.");
							}
						}
					}
				}
				else {
					throw new System.Exception("X509Certificates provide in a refCerts list must be  X509Certificate2 or hex encoded string.");
				}
			}
		}


		public DocumentSecurityStore DSS {
			get { return _dss; }
			private set { _dss = value; }
		}

		public X509Certificate2 CMSSigningCertificate {
			get { return _cmsSigningCertificate; }
			private set { _cmsSigningCertificate = value; }
		}

		public X509Certificate2 CMSTimestampCertificate {
			get { return _cmsTimestampCertificate; }
			private set { _cmsTimestampCertificate = value; }
		}

		public RevocationPolicy Revocation {
			get { return _revocationPolicy; }
			set { _revocationPolicy = value; }
		}

		public PartialChainPolicy Chains {
			get { return _chainPolicy; }
			set { _chainPolicy = value; }
		}

		public bool IncludeVRITimestamp {
			get { return _includeVRITimestamp; }
			set { _includeVRITimestamp = value; }
		}

		public string SignatureHash {
			get { return _signatureHash; }
			private set { _signatureHash = value; }
		}

		public StringBuilder Log {
			get { return _log; }
			set { _log = value; }
		}


		/// <summary>
		/// Produces lowercase hex, two characters per byte: a SHA-1 digest of 20 bytes becomes 40
		/// characters, and a byte 0x0A becomes "0a".
		/// </summary>
		public static string ComputeSHA1Hash(byte[] bytesToHash) {
			byte[] computedHash;
			using (SHA1 sha1 = SHA1.Create()) {
				computedHash = sha1.ComputeHash(bytesToHash);
			}

			StringBuilder sb = new StringBuilder(computedHash.Length * 2);
			foreach (byte b in computedHash) sb.AppendFormat("{0:x2}", b);

			return sb.ToString();
		}


		public void ProcessCMS(byte[] signatureCMS, TimeStampCryptography tsc) {

			_signatureCMS = signatureCMS;
			_tsc = tsc;
			SignatureHash = ComputeSHA1Hash(_signatureCMS);

			_cms = new SignedCms();
			// Decode throws on malformed input, before any certificate or hash property is set.
			_cms.Decode(_signatureCMS);

			CMSSigningCertificate = GetSigningCertificate(_cms);
			if (CMSSigningCertificate == null) {
				throw new System.Exception("The encoded signing certificate could not be decoded.");
			}
			// Stays null when the CMS carries no RFC 3161 timestamp attribute, because
			// GetSigningCertificate returns null for a null SignedCms.
			CMSTimestampCertificate = GetSigningCertificate(GetTimestampCMS(_cms));
		}


		public void BuildVRI(DateTime signingTime) {
			// The set is shared by both chains, so certificates common to the signing and
			// timestamp chains, such as a shared root, are stored and revocation-checked only
			// once.
			var found = new HashSet<X509Certificate2>();
			_signingTime = signingTime;

			BuildVRI(CMSSigningCertificate, "Signing", found);
			if (CMSTimestampCertificate != null) {
				BuildVRI(CMSTimestampCertificate, "Timestamp", found);
			}
		}

		/// <summary>
		/// The signing time is compared as given against the UTC-converted certificate bounds. Any
		/// failure, including the PDFExceptions raised here, is rethrown wrapped in a single
		/// PDFException.
		/// </summary>
		public void BuildVRI(X509Certificate2 cert, string type, HashSet<X509Certificate2> found) {
			try {
				if (cert == null) {
					throw PDFException.Create($"\"{type}\" certificate is required to build VRI data.");
				}

				// Records which property was being read when decoding failed, so the error names
				// expiration or validity.
				int step = 0;
				DateTime expireDate, validDate;
				try {
					expireDate = cert.NotAfter;
					step = 1;
					validDate = cert.NotBefore;
				}
				catch (CryptographicException e) {
					if (step == 0) {
						throw PDFException.Create($"\"{type}\" certificate could not be decoded to check expiration or validity.", e);
					}
					else {
						throw PDFException.Create($"\"{type}\" certificate could not be decoded to check validity.", e);
					}
				}

				// Rejects certificates that have expired by now, even when they were valid at the
				// signing time.
				if (expireDate.ToUniversalTime() < DateTime.UtcNow) {
					throw PDFException.Create($"\"{type}\" certificate is expired.");
				}

				//  check validity.
				if (_signingTime < validDate.ToUniversalTime()) {
					throw PDFException.Create($"\"{type}\" certificate is not valid yet.");
				}
				if (_signingTime > expireDate.ToUniversalTime()) {
					throw PDFException.Create($"\"{type}\" certificate is not valid anymore.");
				}

				BuildCertificateChain(cert, found);
			}
			catch (Exception e) {
				throw PDFException.Create("Unable to build Long Term Validation data.", e);
			}
		}

		// Populates VRI from the certificate chain
		private void BuildCertificateChain(X509Certificate2 signingCertificate, HashSet<X509Certificate2> found) {
			// Rejects a self-signed certificate before any chain is built.
			if (X509CertificateInfo.IsSelfSigned(signingCertificate)) {
				throw new Exception("A self-signed certificate is not allowed.");
			}

			var chain = new X509Chain();
			byte[] signingCertBytes = null;

			if (_refCerts != null) {
				foreach (var cert in _refCerts) {
					//  Try to chain to our reference certificate, if not found the UCD will be used.
					chain.ChainPolicy.ExtraStore.Add(cert);
				}
			}

			// Build a chain so we can attempt to update each cert
			chain.Build(signingCertificate);
			// The boolean result of Build is not consulted. Completeness is judged afterwards by
			// whether the top element is self-signed.
			X509ChainElementCollection chainElements = chain.ChainElements;
			if (chainElements == null) {
				throw new NullReferenceException("Null X509ChainElementCollection.");
			}
			if (chainElements.Count == 0) {
				throw new Exception("Chain is empty so the certificate could not be verified");
			}

			signingCertBytes = signingCertificate.GetRawCertData();
			if (signingCertBytes == null) {
				throw new Exception("Raw certificate data is null.");
			}

			// When the certificate names a TSA, that service's certificates are stored in the DSS
			// whatever the Chains policy later decides.
			var tsaUri = X509CertificateInfo.GetTSAUri(new X509CertificateParser().ReadCertificate(signingCertBytes));
			if(tsaUri != null) {
				var tsaChain = new TimeStampCryptography(tsaUri, null).GetTSACertificates();

				// Not used for LTV, but signatures can include TSA specific chain information, store it to keep it with the file.
				foreach (X509Certificate cert in tsaChain) {
					DSS.AddCertificate(SignatureHash, cert.GetEncoded());
				}
			}

			// Copies the chain into BouncyCastle form in chain order: index 0 is the certificate
			// itself and the last element is the most senior one the chain reached.
			_certChain = new List<X509Certificate>();
			// Start at the bottom and work our way back up (UCD -> CA Root)
			for (int certIndex = 0; certIndex < chainElements.Count; ++certIndex) {
				if (chainElements[certIndex] == null) {
					throw new Exception("chainElements contains a null element.");
				}

				var elementCert = chainElements[certIndex].Certificate;
				if (elementCert == null) {
					throw new Exception("Certificate in chain is null.");
				}

				var certBytes = elementCert.GetRawCertData();
				if (certBytes == null) {
					throw new Exception("Raw certificate data is null.");
				}

				var chainedCert = new X509CertificateParser().ReadCertificate(certBytes);
				if(chainedCert == null) {
					throw new Exception("Could not decode certificate data for chain element.");
				}

				_certChain.Add(chainedCert);
			}

			// A top certificate that is not self-signed means the chain is partial. Fail throws
			// with the certificate bytes in Data. Skip returns before any chain certificate,
			// revocation data or VRI timestamp is stored. Any other policy value carries on with
			// the partial chain.
			var topCertInfo = new X509CertificateInfo(_certChain[_certChain.Count - 1]);
			if (!topCertInfo.IsSelfSigned()) {
				// we only have the partial chain.
				if (Chains == PartialChainPolicy.Fail) {
					throw new Exception("The certificate chain is unable to be fully built.") { 
						Data = { ["cert"] = signingCertBytes }
					};
				}
				else if (Chains == PartialChainPolicy.Skip) {
					// Do not attempt to add more certificates to the VRI store.
					return;
				}
			}

			// Each certificate not yet in found is stored and checked for revocation against the
			// next certificate as its issuer; the last one is only stored. For example, for [leaf,
			// intermediate, root] the leaf is checked against the intermediate, the intermediate
			// against the root, and the root is just stored. A certificate already in found is
			// skipped, including its check.
			for (int certIndex = 0; certIndex < _certChain.Count; ++certIndex) {
				//  chain.ChainElements[certIndex] is the same certificate as _certChain[certIndex].
				var originalCert = chain.ChainElements[certIndex].Certificate;
				// Skip if already saved
				if (!found.Contains(originalCert)) {
					found.Add(originalCert);

					var chainedCert = _certChain[certIndex];
					DSS.AddCertificate(SignatureHash, chainedCert.GetEncoded());

					// Final certificate being root CA, nothing to do here
					if (certIndex == _certChain.Count - 1) {
						break;
					}

					var rootCert = _certChain[certIndex + 1];
					var certInfo = new X509CertificateInfo(chainedCert);

					try {
						var retried = false;
						var errors = new List<Exception>();
						// None counts as success with no lookup. The combined policies try the
						// second source only when the first returns false, and errors from both
						// accumulate. An unmatched policy value leaves retried false, which throws
						// an empty AggregateException.
						switch (Revocation) {
							case RevocationPolicy.None:
								retried = true;
								break;
							case RevocationPolicy.Ocsp:
								retried = _addOCSP(chainedCert, rootCert, certInfo, errors);
								break;
							case RevocationPolicy.Crl:
								retried = _addCRL(chainedCert, rootCert, certInfo, errors);
								break;
							case RevocationPolicy.OcspThenCrl:
								retried = _addOCSP(chainedCert, rootCert, certInfo, errors);
								if (!retried) {
									retried = _addCRL(chainedCert, rootCert, certInfo, errors);
								}
								break;
							case RevocationPolicy.CrlThenOcsp:
								retried = _addCRL(chainedCert, rootCert, certInfo, errors);
								if (!retried) {
									retried = _addOCSP(chainedCert, rootCert, certInfo, errors);
								}
								break;
						}
						if (!retried) {
							throw new AggregateException(errors);
						}
					}
					catch (Exception e) {
						// Gives the 1-based position in the chain, e.g. "Cert 2/3" for the
						// intermediate of a three-certificate chain.
						var certProblem = $"Cert {certIndex + 1}/{_certChain.Count}";
						throw new Exception("Revocation verification failed. (" + certProblem + ": 0xABC)", e);
					}
				}
			}

			if (IncludeVRITimestamp) {
				_addTimestamp(SignatureHash, _signatureCMS);
			}
		}

		/// <summary>
		/// Returns false and records an error when there is no issuer or no OCSP URL. Otherwise it
		/// tries the URLs in order, and the first one that answers without a revocation and whose
		/// signer certificate encodes wins. A revoked answer throws rather than returning false, so
		/// no fallback source is tried.
		/// </summary>
		bool _addOCSP(X509Certificate chainedCert, X509Certificate rootCert, X509CertificateInfo certInfo, List<Exception> errors) {
			if(rootCert == null) {
				errors.Add(new Exception("No root certificate found to verify OCSP, retrying with alternate revocation source."));
				return false;
			}
			// Skip if no OCSP
			if (certInfo.OCSPUrls == null || certInfo.OCSPUrls.Count == 0) {
				errors.Add(new Exception("No OCSP urls found, retrying with alternate revocation source."));
				return false;
			}

			OCSPVerifier ocspVerifier;
			string reason;
			byte[] ocspFound;
			var success = false;
			reason = null;
			ocspFound = null;
			byte[] ocspSignerCert = null;
			Log.AppendLine($"{certInfo.OCSPUrls.Count} revocation URL for this cert.");
			foreach (string url in certInfo.OCSPUrls) {
				var ocspUrl = String.IsNullOrWhiteSpace(url) ? "<missing URL>" : url;
				Log.AppendLine("\tChecking " + ocspUrl);
				if (String.IsNullOrWhiteSpace(url)) {
					errors.Add(new Exception("Empty OCSP URL, skipping."));
					continue;
				}
				// A fresh verifier for each URL keeps response state from a failed URL out of the
				// next attempt.
				ocspVerifier = new OCSPVerifier(null, DateTime.Now);
				try {
					ocspVerifier.Verify(chainedCert, rootCert, url);
					ocspFound = ocspVerifier.OcspResponseBytes;
					var ocspFoundLength = ocspFound != null ? ocspFound.Length : 0;
					Log.AppendLine($"\tRevocation status response ({ocspFoundLength} bytes).");
					if (ocspVerifier.IsRevoked) {
						reason = ocspVerifier.RevocationReason;
						Log.AppendLine("\tReason " + reason);
						break;
					}
				}
				catch (Exception ex) {
					errors.Add(new Exception("OCSP check failure, skipping: " + url, ex));
					continue;
				}
				try {
					if (ocspVerifier.OcspCertificate != null) {
						// A response without a signer certificate still counts as success; only
						// the response itself is then stored.
						ocspSignerCert = ocspVerifier.OcspCertificate.GetEncoded();
					}
				}
				catch (Exception ex) {

					errors.Add(new Exception("OCSP signer missing, skipping: " + url, ex));
					continue;
				}
				success = true;
				break;
			}
			// Throwing here escapes BuildCertificateChain's switch, so a revoked certificate is
			// never retried with CRLs.
			if (reason != null) {
				throw new Exception("Revoked (" + reason + ") by certificate validation service: 0xABD");
			}

			if (success) {
				DSS.AddOCSP(SignatureHash, ocspFound);
				if(ocspSignerCert != null) {
					DSS.AddCertificate(SignatureHash, ocspSignerCert);
				}
			}
			return success;
		}
		/// <summary>
		/// Mirrors _addOCSP for CRL distribution points. A CRL that fails verification at the
		/// signing time moves on to the next URL without adding an error, and exceptions are
		/// recorded and skipped. A CRL that verifies but reports a revocation reason ends the loop
		/// and then throws.
		/// </summary>
		bool _addCRL(X509Certificate chainedCert, X509Certificate rootCert, X509CertificateInfo certInfo, List<Exception> errors) {
			if (rootCert == null) {
				errors.Add(new Exception("No root certificate found to process CRL, retrying with alternate revocation source."));
				return false;
			}
			// Skip if no CRLs
			if (certInfo.CRLDistributionPointUrls == null || certInfo.CRLDistributionPointUrls.Count == 0) {
				errors.Add(new Exception("No CRL urls found, retrying with alternate revocation source."));
				return false;
			}

			byte[] crlFound;
			string reason;
			bool success = false;

			reason = string.Empty;
			crlFound = null;

			Log.AppendLine($"{certInfo.CRLDistributionPointUrls.Count} revocation URL for this cert.");
			foreach (string url in certInfo.CRLDistributionPointUrls) {
				try {
					var crlUrl = String.IsNullOrWhiteSpace(url) ? "<missing URL>" : url;
					Log.AppendLine("\tChecking " + crlUrl);

					if (String.IsNullOrWhiteSpace(url)) {
						errors.Add(new Exception("Empty CRL URL, skipping."));
						continue;
					}
					crlFound = certInfo.GetOnlineCRLData(url);
					var crlLength = crlFound != null ? crlFound.Length : 0;
					Log.AppendLine($"\tRevocation status response ({crlLength} bytes).");
					if (crlFound == null) {
						errors.Add(new Exception("Could not retrieve CRL, skipping: " + url));
						continue;
					}

					// The issuer is the only certificate the verifier is given to check the CRL
					// against.
					var crlVerifier = new CRLVerifier(new List<X509Certificate>() { rootCert }, DateTime.Now);
					// Verify CRL at signing date
					if (!crlVerifier.Verify(chainedCert, rootCert, crlFound, _signingTime, true)) {
						Log.AppendLine("\tFailed to validate CRL at signing time.");
						continue;
					}

					Log.AppendLine("\tPassed");
					if(!String.IsNullOrWhiteSpace(crlVerifier.RevocationReason)) {
						reason = crlVerifier.RevocationReason;
						Log.AppendLine("\tReason: " + reason);
					}
					success = true;
					break;
				}
				catch (Exception ex) {
					errors.Add(new Exception("Failed to  check CRL, skipping.", ex));
				}
			}
			if (!String.IsNullOrWhiteSpace(reason)) {
				throw new Exception("Revoked (" + reason + ") by certificate validation service: 0xABF");
			}

			if (success) {
				DSS.AddCRL(SignatureHash, crlFound);
			}
			return success;
		}

		/// <summary>
		/// Timestamps the signature value taken from the CMS: it hashes the value with the TSA's
		/// hash algorithm, obtains a timestamp, and stores it as TS. When the value cannot be
		/// extracted, SetTU is recorded instead. Failures are rethrown keeping only the inner
		/// message, and the hash algorithm is disposed in every case.
		/// </summary>
		void _addTimestamp(string signatureHash, byte[] signatureCMS) {
			if (_tsc == null) {
				throw new Exception("Timestamping cryptography is missing.");
			}

			HashAlgorithm haCMS = null;
			try {
				// The parameter is replaced by the decoded signature value, which is what gets
				// hashed.
				signatureCMS = DSSTimeStamp(signatureCMS);
				if (signatureCMS != null) {
					Log.AppendLine("\t\tEmbed CMS data into timestamp.");
					haCMS = CryptographicMessageSigner.GetHashAlgorithm(_tsc.HashAlgorithm);
					var hash2CMS = haCMS.ComputeHash(signatureCMS);
					var vriTimestamp = _tsc.TimeStampDigest(hash2CMS);
					DSS.AddTS(signatureHash, vriTimestamp);
				}
				else {
					Log.AppendLine("\t\tCould not parse CMS data for inclusion into timestamp.");
					DSS.SetTU(signatureHash);
				}
			}
			catch (Exception ex) {
				throw new Exception("Timestamp could not be recorded for signature validation information. " + ex.Message);
			}
			finally {
				if (haCMS != null) {
					haCMS.Dispose();
				}
			}
		}


		/// <summary>
		/// Picks out just the signature aspect of a signature timestamp used in DSSTimeStamp.
		/// </summary>
		/// <param name="timestamp">the timestamp generated from the timestamping service</param>
		/// <returns>signature aspect of a signature timestamp used in DSSTimeStamp</returns>
		private byte[] DSSTimeStamp(byte[] timestamp) {
			{
				Log.AppendLine("\t\tAttempt timestamp signature decoding.");
				byte[] decodedSignature = null;
				try {
					var csd = new Org.BouncyCastle.Cms.CmsSignedData(timestamp);
					var signers = csd.GetSignerInfos();
					// Exactly one signer is required. Any other count, or a decoding exception,
					// yields null, which sends _addTimestamp down the SetTU path.
					if (signers.Count != 1) {
						Log.AppendLine($"\t\tCould not find one and only one timestamp signature. (Found: {signers.Count}.)");
						return null; // proceed without timestampVRI info
					}
					foreach (Org.BouncyCastle.Cms.SignerInformation si in signers.GetSigners()) {
						decodedSignature = si.GetSignature();
					}

					var decodeResult = decodedSignature != null ? $"{decodedSignature.Length} bytes." : "(null).";
					Log.AppendLine("\t\tDecoded " + decodeResult);
				}
				catch (Exception ex) {
					Log.AppendLine("\t\tUnable to decode timestamp. " + ex.Message);
				}
				return decodedSignature;
			}
		}

		/// <summary>
		/// Validates the signature information already stored in the document using the newly found signature information. 
		/// Including certificates found and revocation information for processing.
		/// </summary>
		/// <param name="captureTime"></param>
		/// <param name="sigBytes"></param>
		/// <param name="certList"></param>
		/// <param name="ocsp"></param>
		/// <param name="crl"></param>
		/// <param name="sigInfo"></param>
		/// <returns></returns>
		public bool ValidateLTV(DateTime? captureTime, byte[] sigBytes, List<byte[]> certList, List<byte[]> ocsp, List<byte[]> crl, SignatureProperties sigInfo) {
			// Returns false if no OCSP or CRL data is given, if the chain cannot be built, if any
			// certificate is revoked, or if any issuer pair can be verified by neither source. The
			// rebuilt chain is stored in sigInfo even when building fails. OCSP entries that match
			// are removed from the caller's list.
			Log.AppendLine("Verifying all: OCSP, CRL");

			_sigInfo = sigInfo;
			if (ocsp.Count == 0 && crl.Count == 0) {
				Log.AppendLine("No OCSP or CRL.");
				return false;
			}
			int chainIndex;
			bool retried;

			var parser = new X509CertificateParser();
			_certChain = new List<X509Certificate>();

			_signingCertificate = parser.ReadCertificate(_sigInfo.SigningCertificate.RawData);
			// Collects the candidate certificates that LTVChainBuilder chains from the signing
			// certificate at the signing time.
			foreach (var certdata in certList) {
				if (certdata != _signingCertificate.GetEncoded()) {
					_certChain.Add(parser.ReadCertificate(certdata));
				}
			}
			var chainBuilder = new LTVChainBuilder(_signingCertificate, _certChain, sigInfo.SigningTime);
			var chainBuilt = chainBuilder.Build();
			_ocspChain = chainBuilder.GetChain();
			_sigInfo.LTVCertificatesChain = _convertToX509CertificateList();
			if (!chainBuilt) {
				Log.AppendLine("Cert chain build failed.");
				return false;
			}

			Log.AppendLine($"Cert chain built ({_ocspChain.Count} items).");
			// Each track checks element chainIndex-1 against its issuer at chainIndex, so the top
			// element is never a subject. A three-certificate chain gives two tracks.
			for (chainIndex = 1; chainIndex < _ocspChain.Count; chainIndex++) {
				Log.AppendLine($"\t<b>****** Track {chainIndex} ******</b>");
				retried = false;
				if (!retried) {
					#region OCSP
					// Validate OCSP
					OCSPVerifier validator = new OCSPVerifier(_ocspChain, captureTime);
					validator.Log = Log;
					Log.AppendLine("* Verify OCSP: <b>List " + ocsp.Count + " OCSP</b>");
					bool found = false;
					// Walks backwards so that RemoveAt(i) does not shift entries not yet visited.
					// An entry applies when the serial number LoadOcsp reports equals the
					// subject's. Each entry is tried at the signing time, then again at the
					// current UTC time, and is removed whether or not it verifies.
					for (int i = ocsp.Count - 1; i >= 0; --i) {
						if (validator.LoadOcsp(ocsp[i]).Equals(_ocspChain[chainIndex - 1].SerialNumber)) {
							found = true;
							Log.AppendLine("\t<b>Use OCSP " + (i + 1) + "</b>");
							retried = validator.VerifyOcsp(_ocspChain[chainIndex - 1], sigInfo.SigningTime, true);
							if (!retried) {
								Log.AppendLine("Re-Try OCSP Verification with current system time.");
								retried = validator.VerifyOcsp(_ocspChain[chainIndex - 1], DateTime.UtcNow, false);
							}
							if (validator.IsRevoked) {
								Log.AppendLine("Revoked");
								return false;
							}
							ocsp.RemoveAt(i);
							if (retried) {
								Log.AppendLine("\t<b>Use OCSP " + (i + 1) + "</b>");
								break;
							}
							Log.AppendLine("\t* OCSP " + (i + 1) + " verification failed");
						}
					}
					if (!found) {
						Log.AppendLine("\t* No suitable OCSP found (issuer didn't match any certificate)");
					}
					#endregion
				}
				if (!retried) {
					#region CRL
					// Validate CRL
					Log.AppendLine("* Verify CRL: <b>List " + crl.Count + " CRL's</b>");
					CRLVerifier validator = new CRLVerifier(_ocspChain, captureTime);
					validator.Log = Log;
					// CRLs are tried in list order with the same signing-time then current-time
					// retry, and none are removed.
					for (int i = 0; i < crl.Count; ++i) {
						Log.AppendLine("\t<b>Use CRL " + (i + 1) + "</b>");
						retried = validator.Verify(_ocspChain[chainIndex - 1], _ocspChain[chainIndex], crl[i], sigInfo.SigningTime, true);
						if (!retried) {
							Log.AppendLine("Re-Try CRL Verification with current system time.");
							retried = validator.Verify(_ocspChain[chainIndex - 1], _ocspChain[chainIndex], crl[i], DateTime.UtcNow, false);
						}
						if (validator.IsRevoked) {
							Log.AppendLine("Revoked");
							return false;
						}
						if (retried) {
							Log.AppendLine("\t<b>Use CRL " + (i + 1) + "</b>");
							break;
						}

						Log.AppendLine("\t* CRL " + (i + 1) + " verification failed");
					}
					#endregion
				}
				if (!retried) {
					Log.AppendLine("\t* Entire track verification failed, signature can't be verified using newly downloaded OCSP/CRL data");
					return false;
				}
			}
			Log.AppendLine("* Entire chain verification succeeded, signature can be verified using newly downloaded OCSP and CRL data");
			return true;
		}


		//  Extract just the cert from the Chain for the dss data structure to be signed.
		private List<X509Certificate2> _convertToX509CertificateList() {
			// Requires _ocspChain to be set, which ValidateLTV does before calling this.
			var certList = new List<X509Certificate2>();
			foreach (var bCert in _ocspChain) {
				certList.Add(X509.MakeX509Certificate2(bCert.GetEncoded()));
			}
			return certList;
		}

		/// <summary>
		/// Get the certificate that signed this Cryptographic Message.
		/// </summary>
		/// <param name="signerCMS">CMS Signature that was created by the desired signer.</param>
		/// <returns></returns>
		private X509Certificate2 GetSigningCertificate(SignedCms signerCMS) {
			// Only the first signer is considered; an empty or null SignedCms gives null.
			if (signerCMS != null && signerCMS.SignerInfos.Count > 0) {
				return signerCMS.SignerInfos[0].Certificate;
			}
			return null;
		}

		// Only check signed attributes, as the cert can effectively be there un-encoded as well.
		private static SignedCms GetTimestampCMS(SignedCms signerCMS) {

			var signerEnumerator = signerCMS.SignerInfos.GetEnumerator();
			while (signerEnumerator.MoveNext()) { // For each signer in the cms

				var e = signerEnumerator.Current.UnsignedAttributes.GetEnumerator();
				while (e.MoveNext()) {
					var current = e.Current;
					if (current.Oid.Value == CryptographicMessageSigner.RFC_3161Timestamps) {
						var dataEncode = current.Values[0];

						var timestampCMS = new SignedCms();
						timestampCMS.Decode(dataEncode.RawData);
						return timestampCMS;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns DateTime.MinValue when the CMS carries no timestamp; otherwise the date comes
		/// from TimeStampCryptography.ValidateTimestampData.
		/// </summary>
		private DateTime GetTSADate() {
			var timestampCMS = GetTimestampCMS(_cms);
			if (timestampCMS == null) {
				return DateTime.MinValue;
			}

			return TimeStampCryptography.ValidateTimestampData(timestampCMS);
		}
	}
}
