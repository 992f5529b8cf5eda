namespace WebAlvetor.FlashEngine {
	/// <summary>A point of a morph shape: where it is in the start shape (Value0) and in the end shape (Value1).</summary>
	internal struct RatioPointI {
		public PointI Value0;
		public PointI Value1;
	}
}
