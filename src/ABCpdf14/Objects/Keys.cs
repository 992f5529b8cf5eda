namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// Entry names and info-path parts used by IndirectObject. A path is a chain of entry names
	/// joined by Delim; a part starting with '@' asks for the value in a particular form
	/// (Id = object ID of a reference, Null = set to null, Text/String = text string, Name = name,
	/// Integer = number, Date = date string, Boolean = true or false).
	/// </summary>
	internal static class Keys
	{
		public const string Delim = "/";
		public const string AsRef = "/@Id";
		public const string AsNull = "/@Null";
		public const string AsText = "/@Text";
		public const string AsBinary = "/@String";
		public const string AsName = "/@Name";
		public const string AsNumber = "/@Integer";
		public const string AsDate = "/@Date";
		public const string AsBool = "/@Boolean";
		public const string True = "true";
		public const string False = "false";
		public const string Resources = "Resources";
		public const string Parent = "Parent";
		public const string Annots = "Annots";
		public const string N = "N";
		public const string ColorSpace = "ColorSpace";
		public const string ExtGState = "ExtGState";
		public const string Pattern = "Pattern";
		public const string Font = "Font";
		public const string Properties = "Properties";
		public const string XObject = "XObject";
		public const string Shading = "Shading";
		public const string ProcSet = "ProcSet";
	}
}
