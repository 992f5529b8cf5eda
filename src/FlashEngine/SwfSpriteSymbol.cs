/*
 * Holds a sprite definition's control tags and its frame count for the clips that play it;
 * SwfSprite.Place builds one by counting the list's ShowFrame tags, and GoToFrame clamps frames to
 * this count.
 */
namespace WebAlvetor.FlashEngine {
	/// <summary>A sprite definition of a movie, as a symbol: its timeline.</summary>
	internal sealed class SwfSpriteSymbol : SwfSymbol {
		private readonly SwfFrameControlList frameControlList;
		private readonly int frameCount;

		public SwfSpriteSymbol(SwfMovie movie, string assetName, SwfFrameControlList frameControlList, int frameCount) : base(movie, assetName) {
			this.frameControlList = frameControlList;
			// The count is stored as given and is not recounted from the list.
			this.frameCount = frameCount;
		}

		public SwfFrameControlList FrameControlList {
			get { return frameControlList; }
		}

		public int FrameCount {
			get { return frameCount; }
		}
	}
}
