using System;
using System.Security.Cryptography.Pkcs;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Tsp;

namespace WebAlvetor.ABCpdf14.Internal.CMS
{
	/// <summary>RFC 3161 timestamp tokens: checks a token and reads the time it carries.</summary>
	internal sealed class TimeStampCryptography
	{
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
