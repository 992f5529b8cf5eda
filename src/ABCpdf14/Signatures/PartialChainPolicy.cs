namespace WebAlvetor.ABCpdf14.Signatures
{
	/// <summary>
	/// What long-term validation does with a certificate chain that does not end in a root. The
	/// values are those of Signature.PartialChainPolicy (Error, Skip, Use), which is cast to this type.
	/// </summary>
	internal enum PartialChainPolicy
	{
		/// <summary>Fail with an error.</summary>
		Fail,
		/// <summary>Leave the chain out.</summary>
		Skip,
		/// <summary>Use the chain as far as it goes.</summary>
		Use,
	}
}
