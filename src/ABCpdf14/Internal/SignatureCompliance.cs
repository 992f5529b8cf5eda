namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The PAdES baseline level a signature meets (ETSI EN 319 142-1).</summary>
	internal enum SignatureCompliance
	{
		None = 0,
		PAdES_B_B = 1,
		PAdES_B_T = 2,
		PAdES_B_LT = 3,
		PAdES_B_LTA = 4
	}
}
