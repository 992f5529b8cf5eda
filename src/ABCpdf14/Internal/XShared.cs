namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Names and messages shared by the object classes.
	/// </summary>
	internal static class XShared
	{
		/// <summary>The subtype of a CIDFont holding a CFF font program (the sibling of CIDFontType2).</summary>
		public const string CIDFontType0 = "CIDFontType0";

		/// <summary>The message of the exception thrown when the engine returns no result.</summary>
		public const string NoResultMessage = "The engine returned no result: out of memory.";
	}
}
