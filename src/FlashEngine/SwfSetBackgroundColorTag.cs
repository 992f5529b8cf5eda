namespace WebAlvetor.FlashEngine {
	/// <summary>The background colour of the movie.</summary>
	internal sealed class SwfSetBackgroundColorTag : SwfTag {

		public Argb Color;

		public SwfSetBackgroundColorTag() { }

		public override SwfTagType TagType {
			get {
				return SwfTagType.SetBackgroundColor;
			}
		}
	}
}
