using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using WebAlvetor.ABCpdf.Crypto;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.CMS;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// The signing of a written file and the check of a read one (SignedCMSValidator,
	/// SignatureProperties) on a document's signature dictionary.
	/// </summary>
	public class SignedFileTests
	{
		private static SignatureProperties Check(byte[] data, int field, CryptoPki trusted, DateTime claimed)
		{
			Doc doc = new Doc();
			doc.Read(data);
			CertificateCache cache = new CertificateCache(new X509Certificate2(trusted.Certificate.GetEncoded()));
			return new X509.SignatureValidator(AbstractDoc.Create(doc, cache), field, doc.GetInfo(field, "V/SubFilter"), claimed)
			{
				ChainValidationPolicy = false
			}
			.Validate(true);
		}

		[Fact]
		public void SignedFileValidatesUntilItIsChanged()
		{
			CryptoPki root = CryptoPki.NewRoot("File Root");
			CryptoPki signer = root.NewChild("File Signer", false);
			Doc doc = new Doc();
			int field = doc.AddObject("<< /FT /Sig /T (Sig1) /V << /Location (Bench) >> >>");
			CryptographicMessageSigner cms = new CryptographicMessageSigner();
			cms.Initialise(SigningPki.ToCertificate2(signer, root), null, null, true, null);
			X509.SignatureHelper helper = new X509.SignatureHelper(cms);
			helper.Prepare(doc, field);
			MemoryStream ms = new MemoryStream();
			doc.mDoc.Save(ms, false);
			byte[] data = helper.Sign(ms.ToArray());

			SignatureProperties props = Check(data, field, root, cms.SigningTime);
			Assert.False(props.IsModified);
			Assert.True(props.IsTrusted);
			Assert.True(props.IsTimeValid);
			Assert.Equal("File Signer", props.Name);
			Assert.Equal(0, props.Revision);

			// Another authority does not vouch for the signer.
			Assert.False(Check(data, field, CryptoPki.NewRoot("Other Root"), cms.SigningTime).IsTrusted);

			// One changed byte inside the signed range.
			int at = Encoding.GetEncoding(28591).GetString(data).IndexOf("Bench", StringComparison.Ordinal);
			data[at] = (byte)'b';
			Assert.True(Check(data, field, root, cms.SigningTime).IsModified);
		}
	}
}
