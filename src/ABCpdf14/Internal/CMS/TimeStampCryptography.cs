using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Tsp;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Tsp;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace WebAlvetor.ABCpdf14.Internal.CMS
{
	/// <summary>
	/// RFC 3161 timestamp tokens: gets a token for a digest from a timestamp server (TSA) over HTTP,
	/// or from a custom delegate, and checks a token and reads the time it carries.
	/// </summary>
	internal sealed class TimeStampCryptography
	{
		private readonly Uri mUrl;
		private readonly Func<byte[], int, byte[]> mDelegate;
		private readonly SigningDelegateArgumentType mArgType;
		private readonly Oid mHashAlgorithm;

		/// <summary>Tokens from the timestamp server at the URL; a null hash algorithm means SHA-256.</summary>
		public TimeStampCryptography(Uri url, Oid hashAlgorithm)
		{
			mUrl = url;
			mHashAlgorithm = hashAlgorithm ?? new Oid(SignatureDigestOIDs.SHA256);
		}

		/// <summary>
		/// Tokens from a delegate. It is given an RFC 3161 request (or with TimeStampDigest the
		/// digest itself) and the state Timestamping (2), and returns an RFC 3161 response (or with
		/// TimeStampToken the token itself).
		/// </summary>
		public TimeStampCryptography(Func<byte[], int, byte[]> signer, SigningDelegateArgumentType argType, Oid hashAlgorithm)
			: this(null, hashAlgorithm)
		{
			mDelegate = signer;
			mArgType = argType;
		}

		/// <summary>The digest algorithm of the message imprint.</summary>
		public Oid HashAlgorithm
		{
			get { return mHashAlgorithm; }
		}

		/// <summary>
		/// The encoded timestamp token (a CMS SignedData) for the digest. The server is asked to
		/// put its certificate into the token, so that the token can be checked on its own.
		/// </summary>
		public byte[] TimeStampDigest(byte[] digest)
		{
			return GetToken(digest).GetEncoded();
		}

		/// <summary>The encoded timestamp token for the data, hashed with HashAlgorithm first.</summary>
		public byte[] TimeStampData(byte[] data)
		{
			using (HashAlgorithm ha = CryptographicMessageSigner.GetHashAlgorithm(mHashAlgorithm))
				return TimeStampDigest(ha.ComputeHash(data));
		}

		/// <summary>The certificates the server sends with a token when asked for them.</summary>
		public List<X509Certificate> GetTSACertificates()
		{
			List<X509Certificate> certs = new List<X509Certificate>();
			using (HashAlgorithm ha = CryptographicMessageSigner.GetHashAlgorithm(mHashAlgorithm))
			{
				TimeStampToken token = GetToken(ha.ComputeHash(new byte[0]));
				foreach (X509Certificate cert in token.GetCertificates("Collection").GetMatches(null))
					certs.Add(cert);
			}
			return certs;
		}

		private TimeStampToken GetToken(byte[] digest)
		{
			if (mDelegate != null && (mArgType & SigningDelegateArgumentType.TimeStampDigest) != 0)
			{
				byte[] answer = mDelegate(digest, 2);
				return ReadAnswer(answer, null);
			}
			TimeStampRequestGenerator gen = new TimeStampRequestGenerator();
			gen.SetCertReq(true);
			BigInteger nonce = BigInteger.ValueOf(DateTime.UtcNow.Ticks);
			TimeStampRequest request = gen.Generate(mHashAlgorithm.Value, digest, nonce);
			byte[] requestData = request.GetEncoded();
			byte[] response;
			if (mDelegate != null)
				response = mDelegate(requestData, 2);
			else if (mUrl != null)
				response = Post(mUrl, requestData);
			else
				throw new InvalidOperationException("No timestamp server URL or delegate is given.");
			return ReadAnswer(response, request);
		}

		private TimeStampToken ReadAnswer(byte[] answer, TimeStampRequest request)
		{
			if (answer == null || answer.Length == 0)
				throw new CryptographicException("The timestamp source returned no data.");
			if ((mArgType & SigningDelegateArgumentType.TimeStampToken) != 0 && mDelegate != null)
				return new TimeStampToken(new Org.BouncyCastle.Cms.CmsSignedData(answer));
			TimeStampResponse response = new TimeStampResponse(answer);
			if (request != null)
				response.Validate(request);
			if (response.TimeStampToken == null)
				throw new CryptographicException("The timestamp server refused the request: " + response.GetStatusString());
			return response.TimeStampToken;
		}

		private static byte[] Post(Uri url, byte[] request)
		{
			HttpWebRequest web = (HttpWebRequest)WebRequest.Create(url);
			web.Method = "POST";
			web.ContentType = "application/timestamp-query";
			web.ContentLength = request.Length;
			if (!string.IsNullOrEmpty(url.UserInfo))
			{
				string[] parts = Uri.UnescapeDataString(url.UserInfo).Split(new char[] { ':' }, 2);
				web.Credentials = new NetworkCredential(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
			}
			using (Stream s = web.GetRequestStream())
				s.Write(request, 0, request.Length);
			using (WebResponse response = web.GetResponse())
			using (Stream s = response.GetResponseStream())
			using (MemoryStream ms = new MemoryStream())
			{
				s.CopyTo(ms);
				return ms.ToArray();
			}
		}

		/// <summary>Checks the token's signature and returns its generation time (UTC).</summary>
		public static DateTime ValidateTimestampData(SignedCms token)
		{
			token.CheckSignature(true);
			TstInfo info = TstInfo.GetInstance(Asn1Object.FromByteArray(token.ContentInfo.Content));
			return info.GenTime.ToDateTime();
		}

		/// <summary>Decodes an encoded timestamp token, checks it and returns its generation time.</summary>
		public static DateTime ValidateTimestampData(byte[] tokenData)
		{
			SignedCms token = new SignedCms();
			token.Decode(tokenData);
			return ValidateTimestampData(token);
		}
	}
}
