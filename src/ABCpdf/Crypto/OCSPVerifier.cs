/*
 * Fetches, parses and checks OCSP responses for a certificate, recording the outcome in state
 * shared with the base checker (log, revocation flags, reference certificates, capture time).
 * Verify drives the online path: it builds a request with a nonce, sends it by GET and falls back
 * to POST, reads the body, adds the issuer to the reference certificates, then calls LoadOcsp and
 * VerifyOcsp with the current UTC time. LoadOcsp must run before VerifyOcsp, because VerifyOcsp
 * reads the parsed response that LoadOcsp stores. VerifyOcsp compares response and certificate
 * times, locates the response signer, and marks the certificate revoked when a revocation precedes
 * the reference time.
 */
namespace WebAlvetor.ABCpdf.Crypto
{
	using System;
    using System.IO;
	using System.Net;
	using System.Collections;
	using System.Collections.Generic;
	using System.Security.Cryptography;
	using System.Runtime.ExceptionServices;
	using Org.BouncyCastle.Ocsp;
	using Org.BouncyCastle.Math;
	using Org.BouncyCastle.X509;
	using Org.BouncyCastle.Asn1;
	using Org.BouncyCastle.Asn1.X509;
	using Org.BouncyCastle.Pkcs;
	using Org.BouncyCastle.X509.Extension;

	//
	// OCSPVerifier
	//
	internal class OCSPVerifier : RevocationChecker
	{
		/// <summary>
		/// The reference certificates are also searched for the response signer, and a non-null
		/// capture time replaces the response's production time as the evidence time in VerifyOcsp.
		/// </summary>
		public OCSPVerifier(List<X509Certificate> refCerts, DateTime? captureTime) : base(refCerts, captureTime) 
        { }

		/// <summary>
		/// Set by LoadOcsp and read by VerifyOcsp; null after any reset.
		/// </summary>
		public BasicOcspResp OcspResponse { get; private set; }
		/// <summary>
		/// Holds the raw input even when parsing then fails, since it is assigned before the length
		/// check.
		/// </summary>
		public byte[] OcspResponseBytes { get; private set; }
		/// <summary>
		/// The certificate whose public key verified the response signature, found during
		/// VerifyOcsp.
		/// </summary>
		public X509Certificate OcspCertificate { get; private set; }

		/// <summary>
		/// Clears the base checker's state as well as the three OCSP properties, so results from an
		/// earlier call never leak into a new one.
		/// </summary>
		private void _reset()
		{
			base._reset();
			OcspResponse = null;
			OcspResponseBytes = null;
			OcspCertificate = null;
		}

		//Load OCSP data, isolating the serial number precedent
		public BigInteger LoadOcsp(byte[] data)
		{
			// Responses shorter than 32 bytes are rejected before they are parsed.
			_reset();

			// load and check data
			if (data == null)
				throw new NullReferenceException("OCSP: Null data!");
			OcspResponseBytes = data;
			if (data.Length < 32)
				throw new Exception("OCSP: Bad OCSP response!") { Data = { ["OCSP Response"] = data } };

			OcspResp response = new OcspResp(data);
			OcspResponse = response.GetResponseObject() as BasicOcspResp;
			if (OcspResponse == null)
				throw new Exception("OCSP: Can't find OCSP response!");

			//
			// for single certificate, we should get exactly 1 response.
			// But let's check it anyway
			//
			if (OcspResponse.Responses.Length == 0)
			{
				throw new Exception("No OCSP responses were returned!");
			}

			BigInteger sn = null;
			// All single responses must name the same serial number; that serial is returned so
			// the caller can match it against its certificate, and any difference throws.
			foreach (SingleResp resp in OcspResponse.Responses)
			{
				if (sn == null)
				{
					sn = resp.GetCertID().SerialNumber;
				}
				else
				{
					if (!sn.Equals(resp.GetCertID().SerialNumber))
						throw new Exception("OCSP serial number mismatch");
				}
			}

			return sn;
		}

		// verify OCSP data after it's loaded
		public bool VerifyOcsp(X509Certificate cert, DateTime referenceTime, bool inPast)
		{
			// Every comparison below uses UTC, so local and UTC inputs compare correctly.
			referenceTime = referenceTime.ToUniversalTime();
			DateTime ocspTime = OcspResponse.ProducedAt.ToUniversalTime();
			DateTime certValidTo = cert.NotAfter.ToUniversalTime();
			DateTime certValidFrom = cert.NotBefore.ToUniversalTime();

			Log.AppendLine(string.Format("{0} time given: {1}", inPast ? "Reference" : "Capture", referenceTime));
			Log.AppendLine(string.Format(@"OCSP response generated at: {0}", ocspTime));
			Log.AppendLine(string.Format(@"Cert is valid: from {0} to {1}", certValidFrom, certValidTo));
			Log.AppendLine(@"OCSP response is used to validate capture time: " + (_captureTime.HasValue ? _captureTime.ToString() : "Reference time")+")");

			//use reference/OCSP/capture time for evidence time
			DateTime evidenceTime = _captureTime == null
				? ocspTime
				: _captureTime.Value.ToUniversalTime();

			//logging
			Log.AppendLine(string.Format("Evidence time: {0}", evidenceTime));

			// verifying timestamps
			bool ret = true;
			// In past mode the evidence time must not be after the certificate's expiry, and the
			// response must not have been produced before the reference time. Otherwise both the
			// reference and evidence times must fall on or before expiry. For example, with no
			// capture time and a response produced one day after NotAfter, the evidence time is
			// past expiry and ret becomes false.
			if (inPast)
			{
				if (evidenceTime > certValidTo)
				{
					Log.AppendLine(@"-time check fail (evidence time > cert expiration)");
					ret = false;
				}

				if (ocspTime < referenceTime)
				{
					Log.AppendLine(@"-time check fail (OCSP time < reference time)");
					ret = false;
				}
			}
			else
			{
				if (referenceTime > certValidTo)
				{
					Log.AppendLine(@"-time check fail (reference time > expiration)!!!");
					ret = false;
				}

				if (evidenceTime > certValidTo)
				{
					Log.AppendLine(@"-time check fail (evidence time > expiration)!!!");
					ret = false;
				}
			}

			Log.AppendLine(string.Format("Numbers of OCSP responses: {0}", OcspResponse.Responses.Length + 1));

			//check each OCSP response
			for (int i = 0; i < OcspResponse.Responses.Length; i++)
			{
				Log.AppendLine(string.Format("\nOCSP {0}:", i + 1));

				SingleResp resp = OcspResponse.Responses[i];
				// Each single response must be for this exact certificate, not just share a serial
				// with the other responses.
				if (!cert.SerialNumber.Equals(resp.GetCertID().SerialNumber))
					throw new Exception("OCSP: response certificates mismatch");

				//find ocsp response cert (signer) inside ocsp stream or our certificate refs
				OcspCertificate = GetOcspResponseCert(OcspResponse);
				if (OcspCertificate == null)
					throw new Exception(
						string.Format(@"OCSP: Can't find OCSP response certificate for serial number ({0})!"
						, cert.SerialNumber));
				// The signer must itself be within its validity period at the reference time, or
				// verification stops with an exception.
				try
				{
					OcspCertificate.CheckValidity(referenceTime);
				}
				catch (Exception ex)
				{
					throw new Exception("OCSP: OCSP response certificate isn't valid at reference time!", ex);
				}
				
				// check ocsp time validity
				bool notCovered = false;
				DateTime ocspThisUpdate = resp.ThisUpdate.ToUniversalTime();
				// A reference time outside the ThisUpdate–NextUpdate window is only logged; it
				// does not change the returned result. A missing NextUpdate leaves the window
				// open-ended.
				if (referenceTime.AddMinutes(0) < ocspThisUpdate)
				{
					Log.AppendLine(string.Format(@"-time check fail ( OCSP ThisUpdate time > reference time - {0} > {1} )", referenceTime, ocspThisUpdate));
					notCovered = true;
				}
				DateTime? ocspNextUpdate = resp.NextUpdate != null ? (DateTime?)resp.NextUpdate.Value.ToUniversalTime() : null;
				if (ocspNextUpdate != null && referenceTime.AddMinutes(0) > ocspNextUpdate)
				{
					Log.AppendLine(string.Format(@"-time check fail ( OCSP NextUpdate time < reference time - {0} < {1} )", referenceTime, ocspNextUpdate));
					notCovered = true;
				}
				if (notCovered)
					Log.AppendLine(@"-OCSP response doesn't cover validation time (no revocation check)");

				//check cert revocation status
				RevokedStatus rStatus = resp.GetCertStatus() as RevokedStatus;
				// A revocation dated after the reference time is ignored. When one applies, the
				// method returns true at once with IsRevoked set, so callers must read IsRevoked
				// rather than rely on the return value alone.
				if (rStatus != null && rStatus.RevocationTime.ToUniversalTime() <= referenceTime)
				{
					Log.AppendLine(@"OCSP status: Revoked");
					RevocationDate = rStatus.RevocationTime;
					RevocationReason = rStatus.HasRevocationReason ? getRevocationReason(rStatus.RevocationReason) : @"Unknown";

					IsRevoked = true;
					return true;
				}
			}

			//everything was good, no revokes found
			Log.AppendLine("OCSP status: Good");
			return ret;
		}

		public void Verify(X509Certificate signingCert, X509Certificate issuingCert, string ocspUrl)
		{
			// The certificate and URL are checked here, but the issuer is used unchecked to build
			// the request and is added to the reference certificates.
			_reset();
			if (signingCert == null)
				throw new NullReferenceException("Null signing certificate!");
			if (ocspUrl == null)
				throw new NullReferenceException("Null OCSP url!");

			HttpWebResponse response = null;
			byte[] respContent = null;
			try
			{
                var data = CreateOCSPRequestData(signingCert, issuingCert);

                //1. trying GET
                respContent = null;
                try
                {
                    // GET throws for large requests or on any HTTP failure, and any exception
                    // triggers the POST retry.
                    response = doHttpRequest(ocspUrl, data, "GET");
                }
                catch
				{
                    //2. trying POST
                    response = doHttpRequest(ocspUrl, data, "POST");
                }

                using (Stream responseStream = response.GetResponseStream())
                    respContent = readFullStream(responseStream);
                if (respContent == null)
                    throw new ArgumentNullException("OCSP responseContent == null");
                if (respContent.Length == 0)
                    throw new Exception("OCSP: Zero length response!");

				// building a chain to use it for signature check
				if (_referenceCertificates == null)
					_referenceCertificates = new List<X509Certificate>();
				// The issuer becomes a candidate signer, which covers responders that sign with
				// the issuing CA's key without embedding it.
				_referenceCertificates.Add(issuingCert);

				//loading OCSP data and verifying signing cert in it
				BigInteger sn = LoadOcsp(respContent);
				if (!signingCert.SerialNumber.Equals(sn))
					throw new Exception("Wrong OCSP serial number!");

				// verifying OCSP data
				if (!VerifyOcsp(signingCert, DateTime.UtcNow, false))
					throw new Exception("OCSP: Time check failed!");

				// all ok!
			}
			catch (Exception ex)
			{
                // Every failure is wrapped. A null response means no request succeeded; otherwise
                // the HTTP status or the raw response bytes are attached for diagnosis.
                if (response == null)
					throw new Exception("OCSP verifier error for request " + ocspUrl + ")", ex);
				else if (response.StatusCode != HttpStatusCode.OK)
					throw new Exception(
						string.Format(@"HTTP error while processing OCSP url {0} for cert:{1} - status:{2}!",
						ocspUrl, signingCert.SerialNumber, response.StatusCode), ex);
				else
					throw new Exception(
						string.Format(@"HTTP error while processing OCSP url {0} for cert:{1}.",
						ocspUrl, signingCert.SerialNumber), ex)
						{ Data = { ["OCSP Response"] = respContent } };
            }
			finally
			{
				if (response != null) 
					response.Close();
			}
		}

		// Create data for OCSP request
		protected byte[] CreateOCSPRequestData(X509Certificate cert, X509Certificate issuingCert)
		{
			// request generation
			OcspReqGenerator generator = new OcspReqGenerator();
			// The certificate ID hashes the issuer's name and key with SHA-1 and pairs them with
			// the subject's serial number.
			generator.AddRequest(new CertificateID(CertificateID.HashSha1, issuingCert, cert.SerialNumber));

			//nonce generation
			Guid guid = Guid.NewGuid();
			var extensionTable = new Hashtable();
			// A random GUID's 16 bytes form the nonce, wrapped in an octet string whose encoding
			// is wrapped again as the value of a non-critical extension.
			extensionTable[Org.BouncyCastle.Asn1.Ocsp.OcspObjectIdentifiers.PkixOcspNonce] = new X509Extension(false, new DerOctetString(
				new DerOctetString(guid.ToByteArray()).GetEncoded()));
			X509Extensions requestExtensions = new X509Extensions(extensionTable);
			generator.SetRequestExtensions(requestExtensions);
			return generator.Generate().GetEncoded();
		}

        private HttpWebResponse doHttpRequest(string url, byte[] data, string method)
        {
            HttpWebResponse ret = null;
            string newUrl = url;
            if (method == "GET")
            {
                // Base64 of n bytes is 4·ceil(n/3) characters, so only requests of 189 bytes or
                // fewer (252 characters) are sent by GET.
                if (Convert.ToBase64String(data).Length >= 255)
                    throw new Exception("OCSP: Request too big for GET HTTP method!");
                newUrl += @"/" + Convert.ToBase64String(data);
            }

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(new Uri(newUrl));
            req.Method = method;
            // POST sends the DER bytes as the body with the OCSP request content type.
            if (method == "POST")
            {
                req.ContentType = "application/ocsp-request";
                req.ContentLength = data.Length;
                Stream outp = req.GetRequestStream();
                outp.Write(data, 0, data.Length);
                outp.Close();
            }

            ret = (HttpWebResponse)req.GetResponse();
            if (ret == null)
                throw new Exception("OCSP: HTTP response isn't OK!");
            // Any status other than 200 throws, so a response returned from here always has an OK
            // status.
            if (ret.StatusCode != HttpStatusCode.OK)
                throw new Exception(string.Format("OCSP: Request error: {0}", ret.StatusCode));

            return ret;
        }

        private byte[] readFullStream(Stream source)
        {
            byte[] bytes = null;

            using (MemoryStream target = new MemoryStream())
            {
                const int ReadBSize = 1024;
                byte[] buffer = new byte[ReadBSize];
                int c = 0;
                // Copies in 1 KB chunks until Read returns 0, so a response of any length is read
                // in full.
                do
                {
                    c = source.Read(buffer, 0, ReadBSize);
                    target.Write(buffer, 0, c);
                } while (source.CanRead && c > 0);
                bytes = target.ToArray();
            }

            return bytes;
        }

        //find certificate that was used for ocsp response validation
        protected X509Certificate GetOcspResponseCert(BasicOcspResp response)
		{
			// The certificates embedded in the response are tried first, then the reference
			// certificates; a null set is skipped.
			List<X509Certificate[]> certSets = new List<X509Certificate[]> { response.GetCerts() };
			if (_referenceCertificates != null)
				certSets.Add(_referenceCertificates.ToArray());

			foreach (X509Certificate[] certs in certSets)
			{
				if (certs == null)
					continue;

				foreach (X509Certificate cert in certs)
				{
					// The first certificate whose public key verifies the response signature is
					// returned. A key that throws during verification is treated as a non-match,
					// so one bad certificate does not stop the search.
					try
					{
						//try to verify signature using one of certs as a signing certificate
						if (response.Verify(cert.GetPublicKey()))
							return cert;
					}
					catch
					{
						continue;
					}
				}
			}

			//no suitable cert found
			return null;
		}
	}
}
