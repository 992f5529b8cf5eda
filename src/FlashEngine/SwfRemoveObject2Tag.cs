namespace WebAlvetor.FlashEngine {
	/// <summary>Removes whatever character stands at a depth of the display list.</summary>
	internal sealed class SwfRemoveObject2Tag : SwfTag {

		public ushort Depth;

		public SwfRemoveObject2Tag() { }

		public override SwfTagType TagType {
			get {
				return SwfTagType.RemoveObject2;
			}
		}
	}
}
