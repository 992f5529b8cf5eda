namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// What the place-object tags have in common: the depth, the transform and colour transform
	/// and the instance name of the placed character.
	/// </summary>
	internal abstract class SwfPlaceObjectBaseTag : SwfTag {
		public ushort Depth;
		public SwfMatrix Matrix;
		public ISwfColorTransform ColorTransform;
		public string Name;
	}
}
