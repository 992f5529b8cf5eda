using System;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Messages read through <c>LocalizableText</c>, each worked out from its name.
	/// </summary>
	internal static class LocalizableText
	{
		public const string mDocumentDataCorrupt = "The document data is corrupt.";
		public const string mArgNull = "Argument is null.";
	}
}
