using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using WebAlvetor.ABCpdf14.Objects;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	public class SigningTests
	{
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		private sealed class Signed
		{
			public CryptoPki Signer;
			public byte[] Data;
		}

		/// <summary>A one-page document with a signature field, signed with a certificate made here and saved.</summary>
		private static Signed SignNew(Action<Signature> setup)
		{
			CryptoPki signer = CryptoPki.NewRoot("Test Signer");
			Doc doc = new Doc();
			doc.Page = doc.AddPage();
			Signature sig = doc.Form.AddSignature(new XRect("20 20 220 80"), "Signature1");
			sig.Reason = "Approved";
			sig.Location = "Test bench";
			if (setup != null)
				setup(sig);
			sig.Sign(SigningPki.ToPfx(signer, null, "pw"), "pw");
			sig.Commit();
			return new Signed { Signer = signer, Data = doc.GetData() };
		}

		private static Signature ReadBack(byte[] data)
		{
			Doc doc = new Doc();
			doc.Read(data);
			return (Signature)doc.Form["Signature1"];
		}

		[Fact]
		public void SignedFieldIsSavedReadBackAndValidatesAsIntact()
		{
			Signed signed = SignNew(null);
			Signature sig = ReadBack(signed.Data);

			Assert.True(sig.Validate(new object[] { signed.Signer.Certificate.GetEncoded() }));
			Assert.False(sig.IsModified);
			Assert.True(sig.IsTrusted);
			Assert.True(sig.IsTimeValid);
			Assert.Equal("Test Signer", sig.Signer);
			Assert.Equal("Approved", sig.Reason);
			Assert.Equal("Test bench", sig.Location);
			Assert.Equal("Test Signer", sig.Validity.SignerName);
		}

		[Fact]
		public void ChangeAfterSigningMakesValidationFail()
		{
			Signed signed = SignNew(null);
			string text = Latin1.GetString(signed.Data);
			int at = text.IndexOf("Test bench", StringComparison.Ordinal);
			Assert.True(at > 0);
			signed.Data[at] = (byte)'B';
			Signature sig = ReadBack(signed.Data);

			Assert.False(sig.Validate(new object[] { signed.Signer.Certificate.GetEncoded() }));
			Assert.True(sig.IsModified);
		}

		[Fact]
		public void TrustComesFromTheCertificatesGiven()
		{
			Signed signed = SignNew(null);

			// Nothing given: intact, but the self-made root is not trusted.
			Signature sig = ReadBack(signed.Data);
			Assert.False(sig.Validate());
			Assert.False(sig.IsModified);
			Assert.False(sig.IsTrusted);

			// Signature-only policy with no certificates to check against is an error.
			sig = ReadBack(signed.Data);
			sig.ValidationPolicy = Signature.ValidationPolicyType.CertificateSignatureOnly;
			Assert.ThrowsAny<Exception>(() => sig.Validate());

			// Another authority's certificate does not make it trusted.
			sig = ReadBack(signed.Data);
			sig.ValidationPolicy = Signature.ValidationPolicyType.CertificateSignatureOnly;
			Assert.False(sig.Validate(new Signature.CertificateCollection(new X509Certificate2(CryptoPki.NewRoot("Other").Certificate.GetEncoded()))));
			Assert.False(sig.IsTrusted);
		}

		[Fact]
		public void TimestampServerDatesTheSignature()
		{
			CryptoPki root = CryptoPki.NewRoot("TSA Root");
			using (TsaStandIn server = new TsaStandIn(SigningPki.NewTsa(root, "Test TSA")))
			{
				Signed signed = SignNew(s => s.TimestampServiceUrl = new Uri(server.Url));
				Signature sig = ReadBack(signed.Data);

				Assert.True(sig.Validate(new object[] { signed.Signer.Certificate.GetEncoded() }));
				Assert.True(sig.Validity.SigningTimeIsTrusted);
				Assert.Equal(1, server.Requests);
			}
		}

		[Fact]
		public void DocumentTimestampInALaterRevisionKeepsTheSignatureIntact()
		{
			CryptoPki root = CryptoPki.NewRoot("TSA Root");
			using (TsaStandIn server = new TsaStandIn(SigningPki.NewTsa(root, "Test TSA")))
			{
				Signed signed = SignNew(null);
				Doc doc = new Doc();
				doc.Read(signed.Data);
				doc.PageNumber = 1;
				Signature stamp = doc.Form.AddDocTimestamp();
				stamp.TimestampServiceUrl = new Uri(server.Url);
				stamp.Timestamp(new Oid("2.16.840.1.101.3.4.2.1"), 0);
				stamp.Commit();
				byte[] data = doc.GetData();

				Doc back = new Doc();
				back.Read(data);
				Signature sig = (Signature)back.Form["Signature1"];
				Assert.True(sig.Validate(new object[] { signed.Signer.Certificate.GetEncoded(), root.Certificate.GetEncoded() }));
				Assert.NotNull(sig.Validity.RevocationCheckingTime);
				Signature ts = (Signature)back.Form[stamp.Name];
				// The token holds the TSA's certificate only, so its root is given to check against.
				ts.ValidationPolicy = Signature.ValidationPolicyType.CertificateSignatureOnly;
				Assert.True(ts.Validate(new object[] { root.Certificate.GetEncoded() }));
				Assert.True(ts.Validity.DocumentRevision > sig.Validity.DocumentRevision);
				Assert.Equal(1, server.Requests);
			}
		}

		[Fact]
		public void CustomSignerSignsTheAttributes()
		{
			CryptoPki signer = CryptoPki.NewRoot("Custom Signer");
			X509Certificate2 cert = new X509Certificate2(signer.Certificate.GetEncoded());
			Doc doc = new Doc();
			doc.Page = doc.AddPage();
			Signature sig = doc.Form.AddSignature(new XRect("20 20 220 80"), "Signature1");
			int calls = 0;
			sig.CustomSigner2 = (data, state) =>
			{
				calls++;
				Assert.Equal(Signature.State.Signing, state);
				Org.BouncyCastle.Crypto.ISigner rsa = Org.BouncyCastle.Security.SignerUtilities.GetSigner("SHA256WithRSA");
				rsa.Init(true, signer.Keys.Private);
				rsa.BlockUpdate(data, 0, data.Length);
				return rsa.GenerateSignature();
			};
			// Less than 32 bytes reserved is refused.
			Assert.ThrowsAny<Exception>(() => sig.Sign(new Oid("2.16.840.1.101.3.4.2.1"), Signature.DataType.Pkcs9Digest, 16, cert));
			sig.Sign(new Oid("2.16.840.1.101.3.4.2.1"), Signature.DataType.Pkcs9Digest, 4096, cert);
			sig.Commit();
			byte[] data2 = doc.GetData();

			Assert.Equal(1, calls);
			Assert.True(ReadBack(data2).Validate(new object[] { cert.RawData }));
		}

		[Fact]
		public void SigningErrors()
		{
			Doc doc = new Doc();
			doc.Page = doc.AddPage();
			Signature sig = doc.Form.AddSignature(new XRect("20 20 220 80"), "Signature1");

			// A missing certificate file, a wrong password, no custom signer for a size estimate, no timestamp source.
			Assert.ThrowsAny<Exception>(() => sig.Sign(Path.Combine(Path.GetTempPath(), "no-such-cert.pfx"), "pw"));
			Assert.ThrowsAny<Exception>(() => sig.Sign(SigningPki.ToPfx(CryptoPki.NewRoot("X"), null, "pw"), "wrong"));
			Assert.ThrowsAny<Exception>(() => sig.Sign(new Oid("2.16.840.1.101.3.4.2.1"), Signature.DataType.Pkcs9Digest, 4096));
			Assert.Equal(4096, sig.MaxSignatureLength);
			Assert.ThrowsAny<Exception>(() => sig.Timestamp(new Oid("2.16.840.1.101.3.4.2.1"), 0));
			// An unsigned field has no signature to validate.
			Assert.ThrowsAny<Exception>(() => sig.Validate());
		}
	}
}
