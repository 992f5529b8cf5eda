namespace WebAlvetor.FlashEngine {
	/// <summary>A display object removed in a frame.</summary>
	internal sealed class SwfDisplayRemovalSpriteActions : SwfSpriteActions {
		public readonly SwfDisplayObject Sprite;

		public SwfDisplayRemovalSpriteActions(SwfDisplayObject sprite) {
			Sprite = sprite;
		}
	}
}
