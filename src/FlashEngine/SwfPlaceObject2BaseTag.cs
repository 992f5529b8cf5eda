namespace WebAlvetor.FlashEngine {
	/// <summary>What PlaceObject2 and PlaceObject3 have in common: the flags, ratio, clip depth and clip scripts.</summary>
	internal abstract class SwfPlaceObject2BaseTag : SwfPlaceObjectBaseTag {
		public SwfPlacementFlags PlacementFlags;
		/// <summary>The morph ratio of a morph shape.</summary>
		public ushort Ratio;
		/// <summary>The depth up to which this placement masks the ones above it.</summary>
		public ushort ClipDepth;
		public SwfClipEventActions ClipActions;

		protected SwfPlaceObject2BaseTag() { }
	}
}
