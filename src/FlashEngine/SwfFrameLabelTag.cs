namespace WebAlvetor.FlashEngine {
	/// <summary>Names the current frame; an anchor label can also be reached from outside the movie.</summary>
	internal sealed class SwfFrameLabelTag : SwfTag {

		public string Label;
		public bool IsAnchor;

		public SwfFrameLabelTag() { }

		public override SwfTagType TagType {
			get {
				return SwfTagType.FrameLabel;
			}
		}
	}
}
