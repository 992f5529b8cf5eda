namespace WebAlvetor.FlashEngine {
	/// <summary>Something a timeline did in a frame that the frame's scripts and events follow up.</summary>
	internal abstract class SwfSpriteActions {
		protected SwfSpriteActions() { }
	}
}
