using System;
using System.IO;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// Signatures through Doc.Form: a signature field added, signed with a certificate that
	/// openssl makes, saved, read back and validated; a second signature as an update; a
	/// timestamp from the stand-in TSA; a document timestamp; then the mistakes.
	/// </summary>
	public class SignedFileTests
	{
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		/// <summary>The folder with signer.pfx (password "pw") and its certificate signer.pem, made once by openssl.</summary>
		private static readonly Lazy<string> sPki = new Lazy<string>(() =>
		{
			string dir = Path.Combine(Path.GetTempPath(), "signedfiletests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string key = Path.Combine(dir, "signer.key"), pem = Path.Combine(dir, "signer.pem"), pfx = Path.Combine(dir, "signer.pfx");
			Tools.RunText("openssl", "req -x509 -newkey rsa:2048 -nodes -days 30 -subj \"/CN=Form Signer\" -keyout \"" + key + "\" -out \"" + pem + "\"");
			// Mono reads PKCS #12 files with the older key and certificate encryption.
			Tools.RunText("openssl", "pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -passout pass:pw -inkey \"" + key + "\" -in \"" + pem + "\" -out \"" + pfx + "\"");
			return dir;
		});

		private static string Pfx { get { return Path.Combine(sPki.Value, "signer.pfx"); } }
		private static string Certificate { get { return Path.Combine(sPki.Value, "signer.pem"); } }

		private static string TempPath()
		{
			return Path.Combine(Path.GetTempPath(), "signedfiletests-" + Guid.NewGuid().ToString("N") + ".pdf");
		}

		/// <summary>A new one-page document signed on field Sig1 and saved; the file's path.</summary>
		private static string SignNew(Action<Signature> setup)
		{
			string path = TempPath();
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				Signature sig = doc.Form.AddSignature(XRect.FromSides(20, 20, 220, 80), "Sig1");
				sig.Reason = "Approved";
				if (setup != null)
					setup(sig);
				sig.Sign(Pfx, "pw");
				doc.Save(path);
			}
			return path;
		}

		private static Signature Read(Doc doc, string name)
		{
			return (Signature)doc.Form[name];
		}

		[Fact]
		public void SignatureAddedThroughTheFormValidatesUntilItIsChanged()
		{
			string path = SignNew(null);
			using (Doc doc = new Doc())
			{
				doc.Read(path);
				Signature sig = Read(doc, "Sig1");
				Assert.True(sig.Validate(new[] { Certificate }));
				Assert.False(sig.IsModified);
				Assert.True(sig.IsTrusted);
				Assert.Equal("Form Signer", sig.Signer);
				Assert.Equal("Approved", sig.Reason);
			}
			// Without the signer's certificate it is intact but not trusted.
			using (Doc doc = new Doc())
			{
				doc.Read(path);
				Signature sig = Read(doc, "Sig1");
				Assert.False(sig.Validate());
				Assert.False(sig.IsModified);
				Assert.False(sig.IsTrusted);
			}
			// Nor is a signer whose issuer the file does not carry: its chain is only partial.
			CryptoPki root = CryptoPki.NewRoot("Form Root");
			CryptoPki signer = root.NewChild("Form Signer", false);
			string partial = TempPath();
			using (Doc doc = new Doc())
			{
				doc.Page = doc.AddPage();
				doc.Form.AddSignature(XRect.FromSides(20, 20, 220, 80), "Sig1").Sign(SigningPki.ToCertificate2(Tuple.Create(signer.Keys, signer.Certificate)), true);
				doc.Save(partial);
			}
			using (Doc doc = new Doc())
			{
				doc.Read(partial);
				Signature sig = Read(doc, "Sig1");
				Assert.False(sig.Validate());
				Assert.False(sig.IsModified);
				Assert.False(sig.IsTrusted);
			}
			// One changed byte inside the signed range.
			byte[] data = File.ReadAllBytes(path);
			data[Latin1.GetString(data).IndexOf("Approved", StringComparison.Ordinal)] = (byte)'a';
			using (Doc doc = new Doc())
			{
				doc.Read(data);
				Signature sig = Read(doc, "Sig1");
				Assert.False(sig.Validate(new[] { Certificate }));
				Assert.True(sig.IsModified);
			}
		}

		[Fact]
		public void SecondSignatureIsAnUpdateAndBothValidate()
		{
			string first = SignNew(null), second = TempPath();
			using (Doc doc = new Doc())
			{
				doc.Read(first);
				doc.Form.AddSignature(XRect.FromSides(20, 100, 220, 160), "Sig2").Sign(Pfx, "pw");
				doc.Save(second);
			}
			byte[] before = File.ReadAllBytes(first), after = File.ReadAllBytes(second);
			Assert.Equal(before, after.Take(before.Length));
			using (Doc doc = new Doc())
			{
				doc.Read(second);
				Signature sig1 = Read(doc, "Sig1"), sig2 = Read(doc, "Sig2");
				Assert.True(sig1.Validate(new[] { Certificate }));
				Assert.True(sig2.Validate(new[] { Certificate }));
				Assert.True(sig2.Validity.DocumentRevision > sig1.Validity.DocumentRevision);
			}
		}

		[Fact]
		public void TimestampServerDatesTheSignature()
		{
			CryptoPki root = CryptoPki.NewRoot("TSA Root");
			using (TsaStandIn tsa = new TsaStandIn(SigningPki.NewTsa(root, "Test TSA")))
			{
				string path = SignNew(s => s.TimestampServiceUrl = new Uri(tsa.Url));
				Assert.Equal(1, tsa.Requests);
				using (Doc doc = new Doc())
				{
					doc.Read(path);
					Signature sig = Read(doc, "Sig1");
					Assert.True(sig.Validate(new[] { Certificate }));
					Assert.True(sig.Validity.SigningTimeIsTrusted);
				}
			}
		}

		[Fact]
		public void DocumentTimestampIsDatedByItsToken()
		{
			CryptoPki root = CryptoPki.NewRoot("TSA Root");
			using (TsaStandIn tsa = new TsaStandIn(SigningPki.NewTsa(root, "Test TSA")))
			{
				string first = SignNew(null), second = TempPath();
				string name;
				using (Doc doc = new Doc())
				{
					doc.Read(first);
					doc.PageNumber = 1;
					Signature stamp = doc.Form.AddDocTimestamp();
					name = stamp.Name;
					stamp.TimestampServiceUrl = new Uri(tsa.Url);
					stamp.Timestamp(new System.Security.Cryptography.Oid("2.16.840.1.101.3.4.2.1"), 0);
					doc.Save(second);
				}
				Assert.Equal(1, tsa.Requests);
				using (Doc doc = new Doc())
				{
					doc.Read(second);
					Signature sig = Read(doc, "Sig1"), ts = Read(doc, name);
					Assert.True(sig.Validate(new[] { Certificate }));
					// The token holds the TSA's certificate only, so its root is given to check against.
					ts.ValidationPolicy = Signature.ValidationPolicyType.CertificateSignatureOnly;
					Assert.True(ts.Validate(new object[] { root.Certificate.GetEncoded() }));
					Assert.True(ts.Validity.SigningTimeIsTrusted);
					Assert.True(ts.Validity.DocumentRevision > sig.Validity.DocumentRevision);
				}
			}
		}

		[Fact]
		public void SignatureFieldNeedsAPage()
		{
			using (Doc doc = new Doc())
			{
				Exception e = Assert.Throws<Exception>(() => doc.Form.AddSignature(XRect.FromSides(20, 20, 220, 80), "Sig1"));
				Assert.Equal(Localization.Strings.Exception.SigPageInvalid, e.Message);
			}
		}
	}
}
