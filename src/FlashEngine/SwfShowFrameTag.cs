namespace WebAlvetor.FlashEngine {
	/// <summary>Ends a frame: the display list is shown; one shared instance.</summary>
	internal sealed class SwfShowFrameTag : SwfTag {

		public static readonly SwfShowFrameTag Instance = new SwfShowFrameTag();

		private SwfShowFrameTag() { }

		public override SwfTagType TagType {
			get {
				return SwfTagType.ShowFrame;
			}
		}
	}
}
