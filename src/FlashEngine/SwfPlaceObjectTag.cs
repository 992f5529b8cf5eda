namespace WebAlvetor.FlashEngine {
	/// <summary>PlaceObject: places a character at a depth with a transform.</summary>
	internal sealed class SwfPlaceObjectTag : SwfPlaceObjectBaseTag {
		public SwfPlaceObjectTag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.PlaceObject; }
		}
	}
}
