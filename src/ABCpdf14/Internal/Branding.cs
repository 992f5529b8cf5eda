namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Error messages of the object classes.
	/// </summary>
	internal static class Branding
	{
		/// <summary>Unicode was asked for where only a single-byte encoding can be given.</summary>
		public const string ERR_2 = "There is no single-byte encoding for Unicode.";

		/// <summary>The engine gave a result in an unexpected form.</summary>
		public const string ERR_10 = "The engine returned a result in an unexpected form.";
	}
}
