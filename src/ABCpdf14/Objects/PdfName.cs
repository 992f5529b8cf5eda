namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// PDF names the object classes use, given without the slash: Annotation puts the slash before
	/// an annotation subtype when it writes it into its dictionary.
	/// </summary>
	internal static class PdfName
	{
		public const string Line = "Line";
		public const string Link = "Link";
		public const string Ink = "Ink";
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
