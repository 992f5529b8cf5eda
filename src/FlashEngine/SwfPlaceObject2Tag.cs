namespace WebAlvetor.FlashEngine {
	/// <summary>PlaceObject2: places or changes the character at a depth.</summary>
	internal sealed class SwfPlaceObject2Tag : SwfPlaceObject2BaseTag {
		public SwfPlaceObject2Tag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.PlaceObject2; }
		}
	}
}
