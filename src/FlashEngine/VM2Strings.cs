namespace WebAlvetor.FlashEngine {
	/// <summary>Class names and fixed values the script engine reports.</summary>
	internal static class VM2Strings {
		public const string Error = "Error";
		public const string Math = "Math";
		public const string String = "String";
		/// <summary>What typeof gives for a string.</summary>
		public const string StringTypeName = "string";
		/// <summary>The player version the engine reports ($version).</summary>
		public const string FlashPlayer9 = "WIN 9,0,0,0";
		public const string ShowAll = "showAll";
		public const string NoBorder = "noBorder";
		public const string ExactFit = "exactFit";
		public const string NoScale = "noScale";
	}
}
