namespace WebAlvetor.FlashEngine {
	/// <summary>A placement made in a frame.</summary>
	internal sealed class SwfDisplaySpriteActions : SwfSpriteActions {
		public readonly ISwfDisplayTag DisplayTag;

		public SwfDisplaySpriteActions(ISwfDisplayTag displayTag) {
			DisplayTag = displayTag;
		}
	}
}
