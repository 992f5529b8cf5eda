namespace WebAlvetor.FlashEngine {
	/// <summary>The combination of two colour transforms that gives a transform of the colour channels only (alpha kept).</summary>
	internal sealed class RgbTransformD : MatrixColorTransformD {

		// methods
		public RgbTransformD(ISwfColorTransform v0, ISwfColorTransform v1) : base(v0, v1) { }

		private RgbTransformD(RgbTransformD other) : base(other) { }

		public override ColorTransformD Clone() {
			return new RgbTransformD(this);
		}

		// properties
		public override SwfColorTransformType TransformType {
			get {
				return SwfColorTransformType.RgbD;
			}
		}
	}
}
