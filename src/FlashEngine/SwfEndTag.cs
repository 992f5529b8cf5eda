namespace WebAlvetor.FlashEngine {
	/// <summary>Marks the end of a movie or sprite; one shared instance.</summary>
	internal sealed class SwfEndTag : SwfTag {

		public static readonly SwfEndTag Instance = new SwfEndTag();

		private SwfEndTag() { }

		public override SwfTagType TagType {
			get {
				return SwfTagType.End;
			}
		}
	}
}
