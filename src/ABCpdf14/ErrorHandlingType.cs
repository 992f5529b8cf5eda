namespace WebAlvetor.ABCpdf14
{
	/// <summary>What a read does when it meets an error in the source.</summary>
	public enum ErrorHandlingType
	{
		/// <summary>Stop with an exception.</summary>
		Throw,
		/// <summary>Keep what was read up to the error.</summary>
		OutputUntilError,
	}
}
