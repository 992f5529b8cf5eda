namespace WebAlvetor.FlashEngine.Execution {
	/// <summary>
	/// The timeline a script runs on: its sprite, whose script object holds the timeline's
	/// variables.
	/// </summary>
	internal sealed class SwfEnvironment {
		private readonly SwfSprite sprite;

		public SwfEnvironment(SwfSprite sprite) {
			this.sprite = sprite;
		}

		public SwfSprite Sprite {
			get { return sprite; }
		}

		/// <summary>The object timeline variables live on.</summary>
		public SwfData.Object Object {
			get { return sprite == null ? null : sprite.ActionObject; }
		}
	}
}
