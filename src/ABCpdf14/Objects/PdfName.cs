namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// PDF names the object classes use. Annotation subtypes are given as written in a dictionary
	/// (with the slash), since Annotation puts them into its dictionary as they are; object types
	/// and the document information keys are given without it.
	/// </summary>
	internal static class PdfName
	{
		public const string Line = "/Line";
		public const string Link = "/Link";
		public const string ink = "/Ink";
		public const string Metadata = "Metadata";
		public const string Title = "Title";
		public const string Author = "Author";
		public const string Subject = "Subject";
		public const string Keywords = "Keywords";
		public const string Creator = "Creator";
		public const string Producer = "Producer";
		public const string CreationDate = "CreationDate";
		public const string ModDate = "ModDate";
	}
}
