namespace WebAlvetor.ABCpdf14.Signatures
{
	/// <summary>
	/// Which revocation data long-term validation gathers for each certificate of a chain, and in
	/// which order. The values are those of Signature.RevocationPolicy, which is cast to this type.
	/// </summary>
	internal enum RevocationPolicy
	{
		/// <summary>No revocation data.</summary>
		None,
		/// <summary>OCSP responses only.</summary>
		Ocsp,
		/// <summary>CRLs only.</summary>
		Crl,
		/// <summary>An OCSP response, or a CRL when there is none.</summary>
		OcspThenCrl,
		/// <summary>A CRL, or an OCSP response when there is none.</summary>
		CrlThenOcsp,
	}
}
