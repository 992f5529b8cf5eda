namespace WebAlvetor.FlashEngine {
	/// <summary>PlaceObject3: PlaceObject2 with a class name, filters, blend mode and bitmap caching.</summary>
	internal sealed class SwfPlaceObject3Tag : SwfPlaceObject2BaseTag {
		public string ClassName;
		public ISwfFilter[] Filters;
		public SwfBlendMode BlendMode;
		public byte CacheAsBitmap;

		public SwfPlaceObject3Tag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.PlaceObject3; }
		}
	}
}
