using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>Test-only certificate authority: makes keys, certificates, CRLs and OCSP responses.</summary>
	internal sealed class CryptoPki
	{
		private static readonly SecureRandom sRandom = new SecureRandom();
		private static int sSerial = 1000;

		public readonly AsymmetricCipherKeyPair Keys;
		public readonly X509Certificate Certificate;

		private CryptoPki(AsymmetricCipherKeyPair keys, X509Certificate cert)
		{
			Keys = keys;
			Certificate = cert;
		}

		public static AsymmetricCipherKeyPair NewKeys()
		{
			RsaKeyPairGenerator gen = new RsaKeyPairGenerator();
			gen.Init(new KeyGenerationParameters(sRandom, 1024));
			return gen.GenerateKeyPair();
		}

		/// <summary>A self-signed root CA.</summary>
		public static CryptoPki NewRoot(string name)
		{
			AsymmetricCipherKeyPair keys = NewKeys();
			return new CryptoPki(keys, Issue(null, keys, name, true, DateTime.UtcNow.AddDays(-10), DateTime.UtcNow.AddYears(5)));
		}

		/// <summary>A certificate issued by this authority (a CA itself when isCA).</summary>
		public CryptoPki NewChild(string name, bool isCA)
		{
			return NewChild(name, isCA, DateTime.UtcNow.AddDays(-5), DateTime.UtcNow.AddYears(1));
		}

		/// <summary>The same, valid from notBefore to notAfter.</summary>
		public CryptoPki NewChild(string name, bool isCA, DateTime notBefore, DateTime notAfter)
		{
			AsymmetricCipherKeyPair keys = NewKeys();
			return new CryptoPki(keys, Issue(this, keys, name, isCA, notBefore, notAfter));
		}

		private static X509Certificate Issue(CryptoPki issuer, AsymmetricCipherKeyPair keys, string name, bool isCA, DateTime notBefore, DateTime notAfter)
		{
			X509V3CertificateGenerator gen = new X509V3CertificateGenerator();
			gen.SetSerialNumber(BigInteger.ValueOf(Interlocked.Increment(ref sSerial)));
			gen.SetSubjectDN(new X509Name("CN=" + name));
			gen.SetIssuerDN(issuer == null ? new X509Name("CN=" + name) : issuer.Certificate.SubjectDN);
			gen.SetNotBefore(notBefore);
			gen.SetNotAfter(notAfter);
			gen.SetPublicKey(keys.Public);
			gen.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(isCA));
			AsymmetricKeyParameter signer = issuer == null ? keys.Private : issuer.Keys.Private;
			return gen.Generate(new Asn1SignatureFactory("SHA256WithRSA", signer, sRandom));
		}

		/// <summary>A CRL of this authority revoking the given serials (key compromise) on revokedAt.</summary>
		public byte[] NewCrl(DateTime thisUpdate, DateTime nextUpdate, DateTime revokedAt, params BigInteger[] revoked)
		{
			X509V2CrlGenerator gen = new X509V2CrlGenerator();
			gen.SetIssuerDN(Certificate.SubjectDN);
			gen.SetThisUpdate(thisUpdate);
			gen.SetNextUpdate(nextUpdate);
			foreach (BigInteger serial in revoked)
				gen.AddCrlEntry(serial, revokedAt, CrlReason.KeyCompromise);
			return gen.Generate(new Asn1SignatureFactory("SHA256WithRSA", Keys.Private, sRandom)).GetEncoded();
		}

		/// <summary>An OCSP response of this authority for the certificates asked about in the request.</summary>
		public byte[] NewOcspResponse(OcspReq request, Func<BigInteger, CertificateStatus> status)
		{
			return NewOcspResponse(request, status, true);
		}

		/// <summary>The same, with or without this authority's certificate in the response.</summary>
		public byte[] NewOcspResponse(OcspReq request, Func<BigInteger, CertificateStatus> status, bool includeCertificate)
		{
			BasicOcspRespGenerator gen = new BasicOcspRespGenerator(Keys.Public);
			foreach (Req req in request.GetRequestList())
			{
				CertificateID id = req.GetCertID();
				gen.AddResponse(id, status(id.SerialNumber), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddDays(1), null);
			}
			BasicOcspResp basic = gen.Generate(new Asn1SignatureFactory("SHA256WithRSA", Keys.Private, sRandom), includeCertificate ? new[] { Certificate } : null, DateTime.UtcNow);
			return new OCSPRespGenerator().Generate(OCSPRespGenerator.Successful, basic).GetEncoded();
		}
	}

	/// <summary>
	/// Test-only stand-in OCSP responder on 127.0.0.1: answers GET (request in the path, base64)
	/// and POST (request in the body) with a response signed by the given authority, or with an
	/// HTTP error when FailWith is set.
	/// </summary>
	internal sealed class OcspStandIn : LoopbackStandIn
	{
		private readonly CryptoPki mAuthority;
		private readonly Func<BigInteger, CertificateStatus> mStatus;
		public HttpStatusCode FailWith = HttpStatusCode.OK;

		public OcspStandIn(CryptoPki authority, Func<BigInteger, CertificateStatus> status) : base("ocsp")
		{
			mAuthority = authority;
			mStatus = status;
		}

		protected override void Answer(HttpListenerContext context)
		{
			if (FailWith != HttpStatusCode.OK)
			{
				context.Response.StatusCode = (int)FailWith;
				context.Response.Close();
				return;
			}
			byte[] request;
			if (context.Request.HttpMethod == "POST")
			{
				MemoryStream body = new MemoryStream();
				context.Request.InputStream.CopyTo(body);
				request = body.ToArray();
			}
			else
			{
				string path = context.Request.RawUrl;
				request = Convert.FromBase64String(Uri.UnescapeDataString(path.Substring("/ocsp/".Length)));
			}
			byte[] answer = mAuthority.NewOcspResponse(new OcspReq(request), mStatus);
			context.Response.ContentType = "application/ocsp-response";
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	/// <summary>
	/// Test-only HTTP server on 127.0.0.1 at a free port: each request is answered by Answer on a
	/// background thread, and an answer that fails gives HTTP 500.
	/// </summary>
	internal abstract class LoopbackStandIn : IDisposable
	{
		private readonly HttpListener mListener = new HttpListener();
		public readonly string Url;

		protected LoopbackStandIn(string name)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/" + name;
			mListener.Prefixes.Add(Url + "/");
			mListener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		protected abstract void Answer(HttpListenerContext context);

		private void Serve()
		{
			while (mListener.IsListening)
			{
				HttpListenerContext context;
				try { context = mListener.GetContext(); }
				catch (Exception) { return; }
				try
				{
					Answer(context);
				}
				catch (Exception)
				{
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
			}
		}

		public void Dispose()
		{
			mListener.Stop();
			mListener.Close();
		}
	}
}
