namespace WebAlvetor.FlashEngine {
	/// <summary>The fixed texts SwfStringHelper gives by index.</summary>
	internal enum SwfStringIndex {
		/// <summary>The name of the root movie's level ("_level0").</summary>
		Level0,
	}
}
