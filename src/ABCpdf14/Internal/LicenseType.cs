namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The kinds of licence the software can run under.
	/// </summary>
	public enum LicenseType
	{
		/// <summary>A trial licence, or no licence.</summary>
		Trial = 0,
		/// <summary>A standard licence.</summary>
		Standard = 1,
		/// <summary>A professional licence.</summary>
		Professional = 2,
	}
}
