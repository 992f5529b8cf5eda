using System;
using System.Security.Cryptography;

namespace WebAlvetor.ABCpdf14.Internal.CMS
{
	/// <summary>
	/// Makes the signature of a document timestamp (sub-filter ETSI.RFC3161): an RFC 3161
	/// timestamp token over the digest of the signed bytes, from a timestamp server URL or a
	/// custom delegate.
	/// </summary>
	internal sealed class DocTimeStamper
	{
		public Uri TimestampServiceUrl { get; set; }
		public Oid TimestampHashAlgorithm { get; set; }
		public Func<byte[], int, byte[]> ExternalSigningDelegate { get; set; }
		public SigningDelegateArgumentType ExternalSignerArgumentType { get; set; }
		/// <summary>The number of bytes to reserve for the token; 0 for the default.</summary>
		public int MaxSignatureLength { get; set; }
		/// <summary>A factor for the default reserve; 0 or less counts as 1.</summary>
		public int SignatureSizeMultiplier { get; set; }

		/// <summary>The number of bytes reserved in the PDF for the token.</summary>
		public int ReservedLength
		{
			get { return MaxSignatureLength > 0 ? MaxSignatureLength : 12288 * Math.Max(1, SignatureSizeMultiplier); }
		}

		/// <summary>The encoded timestamp token of the content.</summary>
		public byte[] Sign(byte[] content)
		{
			TimeStampCryptography tsc = ExternalSigningDelegate != null
				? new TimeStampCryptography(ExternalSigningDelegate, ExternalSignerArgumentType, TimestampHashAlgorithm)
				: new TimeStampCryptography(TimestampServiceUrl, TimestampHashAlgorithm);
			return tsc.TimeStampData(content);
		}
	}
}
