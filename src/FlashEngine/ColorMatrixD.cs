namespace WebAlvetor.FlashEngine {
	/// <summary>The combination of two colour transforms that gives a full colour matrix.</summary>
	internal sealed class ColorMatrixD : MatrixColorTransformD {

		// methods
		public ColorMatrixD(ISwfColorTransform v0, ISwfColorTransform v1) : base(v0, v1) { }

		private ColorMatrixD(ColorMatrixD other) : base(other) { }

		public override ColorTransformD Clone() {
			return new ColorMatrixD(this);
		}

		// properties
		public override SwfColorTransformType TransformType {
			get {
				return SwfColorTransformType.MatrixD;
			}
		}
	}
}
