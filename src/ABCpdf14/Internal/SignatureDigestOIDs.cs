namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Object identifiers of the digest algorithms a signer info may name.</summary>
	internal static class SignatureDigestOIDs
	{
		public const string SHA1 = "1.3.14.3.2.26";
		public const string SHA256 = "2.16.840.1.101.3.4.2.1";
	}
}
