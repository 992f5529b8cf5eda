namespace WebAlvetor.ABCpdf14.Internal.CMS
{
	/// <summary>Object identifiers used when reading signed CMS data.</summary>
	internal static class CryptoOIDs
	{
		/// <summary>PKCS#7 data content type (id-data).</summary>
		public const string PKCS9_ATTR_ID = "1.2.840.113549.1.7.1";
		/// <summary>Unsigned attribute holding an RFC 3161 signature timestamp token.</summary>
		public const string SignatureTimestampTokenOID = "1.2.840.113549.1.9.16.2.14";
	}
}
