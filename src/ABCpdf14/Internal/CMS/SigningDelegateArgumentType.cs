using System;

namespace WebAlvetor.ABCpdf14.Internal.CMS
{
	/// <summary>
	/// What a custom signing or time stamping delegate is given and returns. The values are those
	/// of Signature.DataType, which is cast to this type.
	/// </summary>
	[Flags]
	public enum SigningDelegateArgumentType
	{
		/// <summary>A PKCS #9 encoded digest with the attributes to be authenticated.</summary>
		Pkcs9Digest = 0,
		/// <summary>A hashed digest of the document data.</summary>
		RawDigest = 1 << 0,
		/// <summary>For time stamps, the message imprint instead of an RFC 3161 request.</summary>
		TimeStampDigest = 1 << 1,
		/// <summary>For time stamps, a token comes back instead of an RFC 3161 response.</summary>
		TimeStampToken = 1 << 2,
		/// <summary>No time stamp from a URL is embedded.</summary>
		NoEmbeddedTimeStampUrl = 1 << 3,
		/// <summary>No time stamp from a delegate is embedded.</summary>
		NoEmbeddedTimeStampCustom = 1 << 4,
	}
}
