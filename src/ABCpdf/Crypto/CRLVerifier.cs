/*
 * Checks a certificate's revocation status against a DER-encoded CRL. Verify parses the bytes and
 * requires the CRL signature to verify with the signer or a reference certificate. It then checks
 * the validation time against the certificate's expiry and the CRL's update window before looking
 * up the certificate. A failed check returns false and adds a line to Log, while a revoked
 * certificate still returns true and is reported through the inherited result properties.
 */
namespace WebAlvetor.ABCpdf.Crypto
{
	using System;
	using System.Collections.Generic;
    using WebAlvetor.ABCpdf14.Internal.CMS;
	using Org.BouncyCastle.Asn1;
    using Org.BouncyCastle.Asn1.X509;
	using Org.BouncyCastle.Math;
	using Org.BouncyCastle.X509;
	using Org.BouncyCastle.X509.Extension;

	//
	// CRLVerifier
	//
	internal class CRLVerifier : RevocationChecker
	{
		public CRLVerifier(List<X509Certificate> refCerts, System.DateTime? captureTime) : base(refCerts, captureTime)
        { }

		//gets revocation info from already loaded CRL
		public bool Verify(X509Certificate cert, X509Certificate signer, 
							byte[] crlBytes, DateTime atTime, bool inPast)
		{
			// Clears IsRevoked and RevocationReason so a reused instance does not carry over the
			// previous result; RevocationDate is only written when a certificate is found revoked.
			_reset();
			X509CrlParser parser = new X509CrlParser();

			X509Crl crl;
			try
			{
				crl = parser.ReadCrl(crlBytes);
				if (crl == null)
				{
					//text CRL for unit testing
					if(crlBytes.Length < 200)
					{
						int c;
						for(c = 0; c < crlBytes.Length; c ++)
							if(!(crlBytes[c] >= 9 && crlBytes[c] < 127))
								break;
						if(c == crlBytes.Length)
						{
							string data = System.Text.Encoding.ASCII.GetString(crlBytes);
							throw new Exception("Error CRL (CRL is text):" + data);
						}
					}
					throw new Exception("Error: CRL Wasn't loaded");
				}

				if (!verifySignature(crl, signer))
				{
					Log.AppendLine(@"Error: CRL signature couldn't be verified with the issuer or reference certificates. Validation failed!");
					return false;
				}

				atTime = atTime.ToUniversalTime();
				DateTime crlThisUpdate = crl.ThisUpdate.ToUniversalTime();
				DateTime? crlNextUpdate = crl.NextUpdate != null
					? crl.NextUpdate.Value.ToUniversalTime() : (DateTime?)null;
				DateTime certValidTo = cert.NotAfter.ToUniversalTime();

				Log.AppendLine(string.Format("{0} time given: {1}", inPast ? "Reference" : "Capture", atTime));
				Log.AppendLine(string.Format("CRL ThisUpdate: {0}, NextUpdate: {1}", crlThisUpdate, crlNextUpdate.HasValue ? crlNextUpdate.ToString() : "Reference time"));
				Log.AppendLine(string.Format("Cert valid until: {0}", certValidTo));
				Log.AppendLine(@"CRL is used to validate capture time: " + (_captureTime.HasValue ? _captureTime.ToString() : "Reference time") + ")");

				//timestamps verification
				if (inPast)
				{
					// CRL validation for documents with DocTimeStamp
					if (_captureTime == null)
					{
						// With inPast the proof rests on the constructor's capture time, which
						// must exist and must not lie after NotAfter; the ThisUpdate check of the
						// other branch does not apply here.
						Log.AppendLine(@"Error: only capture time could be used to prove the past existence of this document, but here reference time is used, bad thing has happened");
						return false;
					}
					else if (_captureTime.Value > certValidTo)
					{
						Log.AppendLine("Capture time can't be used, DocTimeStamp is invalid because it was captured after certificate expired!");
						return false;
					}
				}
				else
				{
					// CRL validation for documents with signature timestamp
					if (atTime > certValidTo)
					{
						Log.AppendLine(@"Reference time is after certificte expired date, so we can't use it. Validation failed!");
						return false;
					}
					else if (atTime < crlThisUpdate)
					{
						// Example: an atTime of 08:00 with a ThisUpdate of 09:00 fails here.
						Log.AppendLine(string.Format("Valdation time {0} is out of CRL's validity {1}", atTime, crlThisUpdate));
						return false;
					}
				}

				//If CRL doesn't contain the right NextUpdate (possible when using captured CRL) then skip Expired CRL check
				if (crlNextUpdate != null && atTime > crlNextUpdate)
				{
					// This check is skipped when the CRL has no NextUpdate; with NextUpdate 12:00,
					// an atTime of 12:01 fails.
					Log.AppendLine(string.Format(@"Alert! Expired CRL - reference time:{0}, NextUpdate:{1}", atTime, crlNextUpdate));
					return false;
				}

				// check revocation status - isRevoked
				if (crl.IsRevoked(cert))
				{
					X509CrlEntry crlEntry = crl.GetRevokedCertificate(cert.SerialNumber);
					RevocationDate = crlEntry.RevocationDate.ToUniversalTime();
					Asn1OctetString crlReason = crlEntry.GetExtensionValue(X509Extensions.ReasonCode);
					if (crlReason != null)
					{
						DerEnumerated derReason = (DerEnumerated)X509ExtensionUtilities.FromExtensionValue(crlReason);
						RevocationReason = getRevocationReason(derReason.Value.IntValue);
					}
					else
					{
						RevocationReason = "Unknown";
					}

					// A revocation counts only if it happened strictly before atTime: revoked at
					// 10:00 with an atTime of 09:00 leaves IsRevoked false, yet RevocationDate and
					// RevocationReason are still filled.
					IsRevoked = (atTime > RevocationDate);
				}
			}
			catch
			{
				throw;
			}

			// True means the CRL was usable, not that the certificate is unrevoked; callers must
			// read IsRevoked.
			return true; // all ok!
		}

		/// <summary>
		/// Tries the signer's key first, then each reference certificate in list order, and returns
		/// true on the first key that verifies. Verification exceptions are swallowed, so false
		/// means no key matched.
		/// </summary>
		private bool verifySignature(X509Crl crl, X509Certificate signer)
		{
			bool ret = false;

			if (signer != null)
			{
				try
				{
					crl.Verify(signer.GetPublicKey());
					return true;
				}
				catch
				{ }// stay silent
			}

			if (_referenceCertificates != null)
			{
				foreach (X509Certificate refCert in _referenceCertificates)
				{
					try
					{
						crl.Verify(refCert.GetPublicKey());
						return true; // return immediately after first successfull verification
					}
					catch
					{ }// stay silent
				}
			}

			return ret;
		}

	}
}
