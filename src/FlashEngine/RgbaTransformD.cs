namespace WebAlvetor.FlashEngine {
	/// <summary>The combination of two colour transforms that gives a scale and translation of each channel, alpha included.</summary>
	internal sealed class RgbaTransformD : MatrixColorTransformD {

		// methods
		public RgbaTransformD(ISwfColorTransform v0, ISwfColorTransform v1) : base(v0, v1) { }

		private RgbaTransformD(RgbaTransformD other) : base(other) { }

		public override ColorTransformD Clone() {
			return new RgbaTransformD(this);
		}

		// properties
		public override SwfColorTransformType TransformType {
			get {
				return SwfColorTransformType.RgbaD;
			}
		}
	}
}
