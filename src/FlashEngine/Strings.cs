namespace WebAlvetor.FlashEngine {
	/// <summary>Messages of the SWF action reader and the add actions.</summary>
	internal static class Strings {
		public const string FlashMalformed = "The SWF action data is malformed.";
		public const string FlashInvalid = "The SWF action data is invalid.";
		public const string CriticalCreationError = "The SWF action reader could not be created.";
		public const string ErrorAdd2 = "Add2 expects primitive operands";
		public const string TraceAdd = "[Add]";
		public const string TraceAdd2 = "[Add2]";
	}
}
