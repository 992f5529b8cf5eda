namespace WebAlvetor.FlashEngine {
	/// <summary>Messages of the SWF shape style readers.</summary>
	internal static class SR {
		public const string PrematureEndOfFile = "The SWF data ends too early.";
		public const string InvalidData = "The SWF shape data is invalid.";
	}
}
