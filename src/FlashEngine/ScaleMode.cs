namespace WebAlvetor.FlashEngine {
	/// <summary>How the stage scales the movie (Stage.scaleMode).</summary>
	internal enum ScaleMode {
		ShowAll,
		NoBorder,
		ExactFit,
		NoScale,
	}
}
