using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Nist;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using System.Collections;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>Test-only signing material: signing certificates with private keys made from a test authority.</summary>
	internal static class SigningPki
	{
		private static int sSerial;

		/// <summary>A timestamping certificate (critical extended key usage id-kp-timeStamping) issued by the authority, with its keys.</summary>
		public static Tuple<AsymmetricCipherKeyPair, X509Certificate> NewTsa(CryptoPki issuer, string name)
		{
			return Issue(issuer, name, X509Extensions.ExtendedKeyUsage, true, new ExtendedKeyUsage(KeyPurposeID.IdKPTimeStamping));
		}

		/// <summary>A signing certificate issued by the authority whose OCSP responder is at the URL, with its keys.</summary>
		public static Tuple<AsymmetricCipherKeyPair, X509Certificate> NewSignerWithOcsp(CryptoPki issuer, string name, string ocspUrl)
		{
			return Issue(issuer, name, X509Extensions.AuthorityInfoAccess, false, new AuthorityInformationAccess(
				new AccessDescription(AccessDescription.IdADOcsp, new GeneralName(GeneralName.UniformResourceIdentifier, ocspUrl))));
		}

		/// <summary>A certificate with new keys, issued by the authority, with the one extension.</summary>
		private static Tuple<AsymmetricCipherKeyPair, X509Certificate> Issue(CryptoPki issuer, string name, DerObjectIdentifier oid, bool critical, Asn1Encodable extension)
		{
			AsymmetricCipherKeyPair keys = CryptoPki.NewKeys();
			X509V3CertificateGenerator gen = new X509V3CertificateGenerator();
			gen.SetSerialNumber(BigInteger.ValueOf(7700 + System.Threading.Interlocked.Increment(ref sSerial)));
			gen.SetSubjectDN(new X509Name("CN=" + name));
			gen.SetIssuerDN(issuer.Certificate.SubjectDN);
			gen.SetNotBefore(DateTime.UtcNow.AddDays(-5));
			gen.SetNotAfter(DateTime.UtcNow.AddYears(1));
			gen.SetPublicKey(keys.Public);
			gen.AddExtension(oid, critical, extension);
			return Tuple.Create(keys, gen.Generate(new Asn1SignatureFactory("SHA256WithRSA", issuer.Keys.Private)));
		}

		/// <summary>A certificate with its private key, as an X509Certificate2 (through PKCS #12 data).</summary>
		public static X509Certificate2 ToCertificate2(Tuple<AsymmetricCipherKeyPair, X509Certificate> signer)
		{
			Pkcs12Store store = new Pkcs12StoreBuilder().Build();
			store.SetKeyEntry("signer", new AsymmetricKeyEntry(signer.Item1.Private), new[] { new X509CertificateEntry(signer.Item2) });
			using (MemoryStream ms = new MemoryStream())
			{
				store.Save(ms, "pw".ToCharArray(), new Org.BouncyCastle.Security.SecureRandom());
				return new X509Certificate2(ms.ToArray(), "pw", X509KeyStorageFlags.Exportable);
			}
		}
	}

	/// <summary>
	/// Test-only stand-in RFC 3161 timestamp server on 127.0.0.1: answers POSTed requests with
	/// tokens signed by the given timestamping certificate.
	/// </summary>
	internal sealed class TsaStandIn : LoopbackStandIn
	{
		private readonly Tuple<AsymmetricCipherKeyPair, X509Certificate> mTsa;
		public int Requests;

		public TsaStandIn(Tuple<AsymmetricCipherKeyPair, X509Certificate> tsa) : base("tsa")
		{
			mTsa = tsa;
		}

		protected override void Answer(HttpListenerContext context)
		{
			Interlocked.Increment(ref Requests);
			MemoryStream body = new MemoryStream();
			context.Request.InputStream.CopyTo(body);
			TimeStampRequest request = new TimeStampRequest(body.ToArray());
			TimeStampTokenGenerator gen = new TimeStampTokenGenerator(mTsa.Item1.Private, mTsa.Item2, NistObjectIdentifiers.IdSha256.Id, "1.2.3.4");
			gen.SetCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(new ArrayList { mTsa.Item2 })));
			TimeStampResponseGenerator rgen = new TimeStampResponseGenerator(gen, TspAlgorithms.Allowed);
			byte[] answer = rgen.Generate(request, BigInteger.ValueOf(DateTime.UtcNow.Ticks), DateTime.UtcNow).GetEncoded();
			context.Response.ContentType = "application/timestamp-reply";
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}
}
