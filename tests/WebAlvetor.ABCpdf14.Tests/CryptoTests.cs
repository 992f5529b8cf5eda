/*
 * Checks the CRL and OCSP revocation verifiers and the LTV chain builder against a small PKI that
 * CryptoPki builds in memory: one shared root and leaf, with CRLs and OCSP responses signed as
 * each test needs them. CRL tests pass the encoded CRL straight to Verify, with a reference time
 * and a flag that asks for a check in the past. OCSP tests either go over HTTP to a loopback
 * OcspStandIn through Verify with the responder's Url, or call LoadOcsp on a prebuilt response and
 * then VerifyOcsp. Wherever a response is checked again, the tests call LoadOcsp again before the
 * next VerifyOcsp. All dates are set relative to UtcNow, so the asserted windows hold whenever the
 * tests run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.X509;
using WebAlvetor.ABCpdf.Crypto;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class CryptoTests
	{
		/// <summary>
		/// Static, so the RSA keys for the root and the leaf are made once for the class; sLeaf is
		/// issued by sRoot with NewChild's default window, from five days back to one year ahead.
		/// </summary>
		private static readonly CryptoPki sRoot = CryptoPki.NewRoot("Test Root");
		private static readonly CryptoPki sLeaf = sRoot.NewChild("Test Signer", false);

		/// <summary>
		/// The root is the only reference certificate. captureTime defaults to null, and the
		/// past-time tests pass one to show how Verify weighs it against the certificate's
		/// validity.
		/// </summary>
		private static CRLVerifier NewCrlVerifier(DateTime? captureTime = null)
		{
			return new CRLVerifier(new List<X509Certificate> { sRoot.Certificate }, captureTime);
		}

		[Fact]
		public void CrlCheckFindsARevokedCertificateAndItsReason()
		{
			DateTime now = DateTime.UtcNow;
			// The CRL is current from two days ago to five days ahead and lists the leaf as
			// revoked one day ago, so a check at now sees a revocation already in force.
			byte[] crl = sRoot.NewCrl(now.AddDays(-2), now.AddDays(5), now.AddDays(-1), sLeaf.Certificate.SerialNumber);
			CRLVerifier verifier = NewCrlVerifier();

			Assert.True(verifier.Verify(sLeaf.Certificate, sRoot.Certificate, crl, now, false));
			Assert.True(verifier.IsRevoked);
			Assert.Equal("Key compromise", verifier.RevocationReason);
			// The two-second tolerance is there because the encoded revocation time drops the
			// fractions of a second that now carries.
			Assert.Equal(now.AddDays(-1), verifier.RevocationDate, TimeSpan.FromSeconds(2));
		}

		[Fact]
		public void CrlCheckRevocationDependsOnTheListAndTheTime()
		{
			DateTime now = DateTime.UtcNow;
			CRLVerifier verifier = NewCrlVerifier();

			// a certificate the CRL does not list is good
			byte[] other = sRoot.NewCrl(now.AddDays(-2), now.AddDays(5), now.AddDays(-1), sRoot.Certificate.SerialNumber);
			// Verify returning true only means the check completed; the revocation outcome is read
			// separately from IsRevoked, which is why both are asserted.
			Assert.True(verifier.Verify(sLeaf.Certificate, sRoot.Certificate, other, now, false));
			Assert.False(verifier.IsRevoked);

			// revoked only after the time asked about
			byte[] later = sRoot.NewCrl(now.AddDays(-2), now.AddDays(5), now.AddHours(-1), sLeaf.Certificate.SerialNumber);
			// A reference time twelve hours ago comes before the revocation one hour ago, so the
			// listed leaf is still reported as not revoked.
			Assert.True(verifier.Verify(sLeaf.Certificate, sRoot.Certificate, later, now.AddHours(-12), false));
			Assert.False(verifier.IsRevoked);
		}

		[Fact]
		public void CrlCheckFailsOnABadSignatureOrTimes()
		{
			DateTime now = DateTime.UtcNow;
			CRLVerifier verifier = NewCrlVerifier();

			// signed by a key that is neither the issuer nor a reference certificate
			CryptoPki stranger = CryptoPki.NewRoot("Stranger");
			byte[] forged = stranger.NewCrl(now.AddDays(-2), now.AddDays(5), now.AddDays(-1), sLeaf.Certificate.SerialNumber);
			// Null references and a null capture time leave sRoot, passed as the issuer, as the
			// only certificate supplied, and sRoot did not sign this CRL.
			Assert.False(new CRLVerifier(null, null).Verify(sLeaf.Certificate, sRoot.Certificate, forged, now, false));

			// The CRL lists no serials and is current from two days ago to five days ahead; the
			// three failing times below are three days ago, six days ahead, and one day past the
			// leaf's expiry.
			byte[] crl = sRoot.NewCrl(now.AddDays(-2), now.AddDays(5), now.AddDays(-1));
			// time before the CRL was issued
			Assert.False(verifier.Verify(sLeaf.Certificate, sRoot.Certificate, crl, now.AddDays(-3), false));
			// CRL expired at the time asked about
			Assert.False(verifier.Verify(sLeaf.Certificate, sRoot.Certificate, crl, now.AddDays(6), false));
			// certificate expired at the time asked about
			Assert.False(verifier.Verify(sLeaf.Certificate, sRoot.Certificate, crl, sLeaf.Certificate.NotAfter.AddDays(1), false));
			// The log is read only after all three failures, so the match may come from any of
			// them.
			Assert.Contains("expired", verifier.Log.ToString());
		}

		[Fact]
		public void CrlCheckInThePastNeedsACaptureTimeWithinTheCertificate()
		{
			DateTime now = DateTime.UtcNow;
			byte[] crl = sRoot.NewCrl(now.AddDays(-2), now.AddDays(5), now.AddDays(-1));

			// With the past flag set, a missing capture time fails, a capture time one day past
			// the leaf's expiry fails, and one hour ago, inside the leaf's window, passes.
			Assert.False(NewCrlVerifier().Verify(sLeaf.Certificate, sRoot.Certificate, crl, now, true));
			Assert.False(NewCrlVerifier(sLeaf.Certificate.NotAfter.AddDays(1)).Verify(sLeaf.Certificate, sRoot.Certificate, crl, now, true));
			Assert.True(NewCrlVerifier(now.AddHours(-1)).Verify(sLeaf.Certificate, sRoot.Certificate, crl, now, true));
		}

		[Fact]
		public void CrlCheckReportsATextCrl()
		{
			byte[] text = Encoding.ASCII.GetBytes("404 page not found");
			// Text given where a DER CRL is expected must throw, and the exception message must
			// repeat that text.
			Exception e = Assert.ThrowsAny<Exception>(() => NewCrlVerifier().Verify(sLeaf.Certificate, sRoot.Certificate, text, DateTime.UtcNow, false));
			Assert.Contains("404 page not found", e.Message);
		}

		[Fact]
		public void OcspCheckAgainstALocalResponderReportsRevocation()
		{
			DateTime revokedAt = DateTime.UtcNow.AddDays(-1);
			using (OcspStandIn responder = new OcspStandIn(sRoot, serial => new RevokedStatus(revokedAt, 1)))
			{
				// There are no reference certificates here; the root certificate that
				// NewOcspResponse embeds by default is what must come back as OcspCertificate.
				OCSPVerifier verifier = new OCSPVerifier(null, null);
				verifier.Verify(sLeaf.Certificate, sRoot.Certificate, responder.Url);

				Assert.True(verifier.IsRevoked);
				Assert.Equal("Key compromise", verifier.RevocationReason);
				Assert.Equal(sRoot.Certificate, verifier.OcspCertificate);
			}
		}

		[Fact]
		public void OcspCheckOfAGoodCertificate()
		{
			using (OcspStandIn responder = new OcspStandIn(sRoot, serial => CertificateStatus.Good))
			{
				OCSPVerifier verifier = new OCSPVerifier(null, null);
				verifier.Verify(sLeaf.Certificate, sRoot.Certificate, responder.Url);

				Assert.False(verifier.IsRevoked);
				Assert.Contains("OCSP status: Good", verifier.Log.ToString());
			}
		}

		[Fact]
		public void OcspCheckOfAnExpiredCertificateFails()
		{
			// Valid from nine days ago to one day ago, so a check at the current time falls after
			// its expiration.
			CryptoPki expired = sRoot.NewChild("Expired Signer", false, DateTime.UtcNow.AddDays(-9), DateTime.UtcNow.AddDays(-1));
			using (OcspStandIn responder = new OcspStandIn(sRoot, serial => CertificateStatus.Good))
			{
				OCSPVerifier verifier = new OCSPVerifier(null, null);
				Assert.ThrowsAny<Exception>(() => verifier.Verify(expired.Certificate, sRoot.Certificate, responder.Url));
				Assert.Contains("time check fail (reference time > expiration)", verifier.Log.ToString());
			}
		}

		[Fact]
		public void OcspCheckFailsWhenTheResponderFails()
		{
			using (OcspStandIn responder = new OcspStandIn(sRoot, serial => CertificateStatus.Good) { FailWith = HttpStatusCode.InternalServerError })
			{
				OCSPVerifier verifier = new OCSPVerifier(null, null);
				Exception e = Assert.ThrowsAny<Exception>(() => verifier.Verify(sLeaf.Certificate, sRoot.Certificate, responder.Url));
				Assert.Contains(responder.Url, e.Message);
			}
		}

		[Fact]
		public void OcspCheckRejectsBadInput()
		{
			OCSPVerifier verifier = new OCSPVerifier(null, null);
			// A null certificate and a null URL must both surface as NullReferenceException, and
			// ten zeroed bytes must be rejected by LoadOcsp with "Bad OCSP response".
			Assert.Throws<NullReferenceException>(() => verifier.Verify(null, sRoot.Certificate, "http://127.0.0.1:1/"));
			Assert.Throws<NullReferenceException>(() => verifier.Verify(sLeaf.Certificate, sRoot.Certificate, null));
			Exception e = Assert.ThrowsAny<Exception>(() => verifier.LoadOcsp(new byte[10]));
			Assert.Contains("Bad OCSP response", e.Message);
		}

		/// <summary>
		/// Builds a one-entry request that names the leaf by SHA-1 hashes of the root's name and
		/// key plus the leaf's serial, then has the root sign a response with the given status,
		/// embedding the root certificate.
		/// </summary>
		private static byte[] OcspResponseFor(CryptoPki leaf, CertificateStatus status)
		{
			OcspReqGenerator gen = new OcspReqGenerator();
			gen.AddRequest(new CertificateID(CertificateID.HashSha1, sRoot.Certificate, leaf.Certificate.SerialNumber));
			return sRoot.NewOcspResponse(gen.Generate(), serial => status);
		}

		[Fact]
		public void OcspResponseTimesDecideTheCheck()
		{
			byte[] response = OcspResponseFor(sLeaf, CertificateStatus.Good);
			OCSPVerifier verifier = new OCSPVerifier(new List<X509Certificate> { sRoot.Certificate }, null);

			// LoadOcsp returns the serial that the loaded response covers, which here must be the
			// leaf's.
			Assert.Equal(sLeaf.Certificate.SerialNumber, verifier.LoadOcsp(response));
			Assert.True(verifier.VerifyOcsp(sLeaf.Certificate, DateTime.UtcNow, false));
			Assert.False(verifier.IsRevoked);

			// a reference time after the certificate expired
			verifier.LoadOcsp(response);
			// One day past the leaf's NotAfter fails even though the response itself is current.
			Assert.False(verifier.VerifyOcsp(sLeaf.Certificate, sLeaf.Certificate.NotAfter.AddDays(1), false));

			// in the past: the response must be produced after the reference time
			verifier.LoadOcsp(response);
			// NewOcspResponse stamps the response with the current time, so one hour ahead fails
			// here and one hour ago passes in the next check.
			Assert.False(verifier.VerifyOcsp(sLeaf.Certificate, DateTime.UtcNow.AddHours(1), true));
			verifier.LoadOcsp(response);
			Assert.True(verifier.VerifyOcsp(sLeaf.Certificate, DateTime.UtcNow.AddHours(-1), true));

			// a capture time after the certificate expired
			OCSPVerifier late = new OCSPVerifier(new List<X509Certificate> { sRoot.Certificate }, sLeaf.Certificate.NotAfter.AddDays(1));
			late.LoadOcsp(response);
			// The same hour-ago time that passed above now fails, and the only difference is a
			// capture time one day past the leaf's expiry.
			Assert.False(late.VerifyOcsp(sLeaf.Certificate, DateTime.UtcNow.AddHours(-1), true));
		}

		[Fact]
		public void OcspResponseForAnotherCertificateOrSignerIsRejected()
		{
			CryptoPki other = sRoot.NewChild("Other Signer", false);
			OCSPVerifier verifier = new OCSPVerifier(new List<X509Certificate> { sRoot.Certificate }, null);
			// The response covers Other Signer's serial, so checking sLeaf against it must throw
			// with "mismatch".
			verifier.LoadOcsp(OcspResponseFor(other, CertificateStatus.Good));
			Exception e = Assert.ThrowsAny<Exception>(() => verifier.VerifyOcsp(sLeaf.Certificate, DateTime.UtcNow, false));
			Assert.Contains("mismatch", e.Message);

			// signed by a key no known certificate holds
			CryptoPki stranger = CryptoPki.NewRoot("Stranger");
			OcspReqGenerator gen = new OcspReqGenerator();
			gen.AddRequest(new CertificateID(CertificateID.HashSha1, sRoot.Certificate, sLeaf.Certificate.SerialNumber));
			// Passing false leaves no certificate in the response, and the stranger's key matches
			// no reference certificate, so no certificate can be found for the response's signer.
			byte[] forged = stranger.NewOcspResponse(gen.Generate(), serial => CertificateStatus.Good, false);
			OCSPVerifier strict = new OCSPVerifier(new List<X509Certificate> { sRoot.Certificate }, null);
			strict.LoadOcsp(forged);
			e = Assert.ThrowsAny<Exception>(() => strict.VerifyOcsp(sLeaf.Certificate, DateTime.UtcNow, false));
			Assert.Contains("Can't find OCSP response certificate", e.Message);
		}

		[Fact]
		public void LtvChainBuilderBuildsTheChainUpToTheRoot()
		{
			CryptoPki intermediate = sRoot.NewChild("Test Intermediate", true);
			CryptoPki leaf = intermediate.NewChild("Chain Signer", false);
			// The store also holds the unrelated sLeaf and is not in chain order (root, sLeaf,
			// intermediate); Build must still give leaf, intermediate, root.
			List<X509Certificate> store = new List<X509Certificate> { sRoot.Certificate, sLeaf.Certificate, intermediate.Certificate };

			LTVChainBuilder builder = new LTVChainBuilder(leaf.Certificate, store, DateTime.UtcNow);
			Assert.True(builder.Build());
			Assert.Equal(new[] { leaf.Certificate, intermediate.Certificate, sRoot.Certificate }, builder.GetChain().ToArray());
		}

		[Fact]
		public void LtvChainBuilderWithoutARootKeepsThePartialChain()
		{
			CryptoPki intermediate = sRoot.NewChild("Test Intermediate", true);
			CryptoPki leaf = intermediate.NewChild("Chain Signer", false);
			// With only the intermediate available, Build still returns true, and the chain ends
			// at the intermediate instead of reaching sRoot.
			List<X509Certificate> store = new List<X509Certificate> { intermediate.Certificate };

			LTVChainBuilder builder = new LTVChainBuilder(leaf.Certificate, store, DateTime.UtcNow);
			Assert.True(builder.Build());
			Assert.Equal(new[] { leaf.Certificate, intermediate.Certificate }, builder.GetChain().ToArray());
		}

		[Fact]
		public void OcspUnknownStatusOrALaterRevocationDoesNotRevoke()
		{
			// Revoked one minute ago; the second check below asks about a time two minutes before
			// that.
			DateTime revokedAt = DateTime.UtcNow.AddMinutes(-1);
			OCSPVerifier verifier = new OCSPVerifier(new List<X509Certificate> { sRoot.Certificate }, null);

			// Unknown status must not count as revoked; the return value of this VerifyOcsp is not
			// asserted.
			verifier.LoadOcsp(OcspResponseFor(sLeaf, new UnknownStatus()));
			verifier.VerifyOcsp(sLeaf.Certificate, DateTime.UtcNow, false);
			Assert.False(verifier.IsRevoked);

			// revoked only after the time asked about
			verifier.LoadOcsp(OcspResponseFor(sLeaf, new RevokedStatus(revokedAt, 1)));
			// revokedAt minus two minutes comes before the revocation, so the check succeeds and
			// IsRevoked stays false.
			Assert.True(verifier.VerifyOcsp(sLeaf.Certificate, revokedAt.AddMinutes(-2), false));
			Assert.False(verifier.IsRevoked);
		}
	}
}
