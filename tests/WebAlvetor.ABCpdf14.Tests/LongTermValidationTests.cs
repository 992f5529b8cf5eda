/*
 * Builds throwaway PKIs with CryptoPki and SigningPki, signs three bytes as CMS, and passes the
 * result to LongTermValidation with the root as its only reference certificate. The calls come in
 * a fixed order: construct and set the policy, call ProcessCMS to read the signer and an optional
 * timestamp, then call BuildVRI for a signing time to fill DSS.VRI. A local OCSP responder gives
 * Good or Revoked from a status function, and a local TSA counts its requests. The tests check the
 * stored chain, OCSP and CRL entries, and the failures for a revoked signer, a self-signed signer
 * and a signing time outside the certificate's validity.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Ocsp;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;
using WebAlvetor.ABCpdf14.Signatures;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class LongTermValidationTests
	{
		private static byte[] SignCms(X509Certificate2 cert)
		{
			CryptographicMessageSigner signer = new CryptographicMessageSigner();
			// EndCertOnly puts only the signer's certificate into the CMS, so the chain to the
			// root must come from the reference list.
			signer.Initialise(cert, null, null, true, X509IncludeOption.EndCertOnly);
			return signer.Sign(new byte[] { 1, 2, 3 });
		}

		private static string Messages(Exception e)
		{
			string text = string.Empty;
			// Walks the InnerException chain so that a message such as "Revoked" is found however
			// deeply it was wrapped.
			for (; e != null; e = e.InnerException)
				text += e.Message + "\n";
			return text;
		}

		[Fact]
		public void ValidationDataOfASignatureHoldsItsChainAndOcspResponse()
		{
			CryptoPki root = CryptoPki.NewRoot("LTV Root");
			using (OcspStandIn ocsp = new OcspStandIn(root, serial => CertificateStatus.Good))
			{
				var signer = SigningPki.NewSignerWithOcsp(root, "LTV Signer", ocsp.Url);
				LongTermValidation ltv = new LongTermValidation(new[] { new X509Certificate2(root.Certificate.GetEncoded()) });
				ltv.ProcessCMS(SignCms(SigningPki.ToCertificate2(signer)), null);
				Assert.Equal("LTV Signer", ltv.CMSSigningCertificate.GetNameInfo(X509NameType.SimpleName, false));
				// No timestamp source was given to ProcessCMS, so there is no timestamp
				// certificate.
				Assert.Null(ltv.CMSTimestampCertificate);

				ltv.BuildVRI(DateTime.UtcNow);

				var vri = ltv.DSS.VRI.Single();
				// The single VRI entry is keyed by the signature's hash. It holds two certificates
				// (signer and root), one OCSP response and no CRL.
				Assert.Equal(ltv.SignatureHash, vri.Key);
				Assert.Equal(2, vri.Value.Cert.Count);
				Assert.Single(vri.Value.OCSP);
				Assert.Empty(vri.Value.CRL);
			}
		}

		[Fact]
		public void ValidationDataCanBeTimestamped()
		{
			CryptoPki root = CryptoPki.NewRoot("LTV Root 3");
			using (TsaStandIn tsa = new TsaStandIn(SigningPki.NewTsa(root, "LTV TSA")))
			{
				// No responder is set up at this OCSP address; RevocationPolicy.None lets BuildVRI
				// finish without one.
				var signer = SigningPki.NewSignerWithOcsp(root, "LTV Stamped", "http://127.0.0.1:9/none");
				LongTermValidation ltv = new LongTermValidation(new[] { new X509Certificate2(root.Certificate.GetEncoded()) })
				{
					Revocation = RevocationPolicy.None,
					IncludeVRITimestamp = true
				};
				ltv.ProcessCMS(SignCms(SigningPki.ToCertificate2(signer)), new TimeStampCryptography(new Uri(tsa.Url), null));
				ltv.BuildVRI(DateTime.UtcNow);

				var vri = ltv.DSS.VRI.Single().Value;
				Assert.NotNull(vri.TS);
				Assert.Equal(1, tsa.Requests);
				// TS refers to an object in the DSS. Its bytes parse as a timestamp token with a
				// GenTime from the last five minutes, so it was made by this run's single TSA
				// request.
				Assert.True(new Org.BouncyCastle.Tsp.TimeStampToken(new Org.BouncyCastle.Cms.CmsSignedData(ltv.DSS.GetObject(vri.TS.Value))).TimeStampInfo.GenTime > DateTime.UtcNow.AddMinutes(-5));
			}
		}

		[Fact]
		public void ValidationDataRules()
		{
			CryptoPki root = CryptoPki.NewRoot("LTV Root 2");
			// The responder reports every serial as revoked since a day ago.
			using (OcspStandIn ocsp = new OcspStandIn(root, serial => new RevokedStatus(DateTime.UtcNow.AddDays(-1), 1)))
			{
				var signer = SigningPki.NewSignerWithOcsp(root, "LTV Revoked", ocsp.Url);
				byte[] cms = SignCms(SigningPki.ToCertificate2(signer));
				X509Certificate2[] refs = { new X509Certificate2(root.Certificate.GetEncoded()) };

				// A revoked signer stops the work.
				LongTermValidation ltv = new LongTermValidation(refs);
				ltv.ProcessCMS(cms, null);
				Assert.Contains("Revoked", Messages(Assert.ThrowsAny<Exception>(() => ltv.BuildVRI(DateTime.UtcNow))));

				// Without revocation checks only the chain is stored.
				ltv = new LongTermValidation(refs) { Revocation = RevocationPolicy.None };
				ltv.ProcessCMS(cms, null);
				ltv.BuildVRI(DateTime.UtcNow);
				Assert.Equal(2, ltv.DSS.VRI.Single().Value.Cert.Count);
				Assert.Empty(ltv.DSS.VRI.Single().Value.OCSP);

				// A self-signed signer has nothing to be checked against.
				ltv = new LongTermValidation(refs);
				// The root signs as itself, so there is no issuer to check it against, and
				// BuildVRI throws.
				ltv.ProcessCMS(SignCms(SigningPki.ToCertificate2(Tuple.Create(root.Keys, root.Certificate))), null);
				Assert.ThrowsAny<Exception>(() => ltv.BuildVRI(DateTime.UtcNow));

				// A signing time outside the certificate's validity.
				ltv = new LongTermValidation(refs);
				ltv.ProcessCMS(cms, null);
				// The signer's certificate was just issued, so a signing time three years ago
				// falls before its validity begins.
				Assert.Contains("not valid yet", Messages(Assert.ThrowsAny<Exception>(() => ltv.BuildVRI(DateTime.UtcNow.AddYears(-3)))));
			}
		}
	}
}
