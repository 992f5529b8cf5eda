namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The 4 x 5 matrix of a colour matrix filter. MatrixIO is the weight of input I (0 red,
	/// 1 green, 2 blue, 3 alpha, 4 a constant in 0-255 units) in output channel O (0 red ...
	/// 3 alpha).
	/// </summary>
	internal struct SwfColorMatrix : ISwfColorTransform {

		public float Matrix00, Matrix10, Matrix20, Matrix30, Matrix40;
		public float Matrix01, Matrix11, Matrix21, Matrix31, Matrix41;
		public float Matrix02, Matrix12, Matrix22, Matrix32, Matrix42;
		public float Matrix03, Matrix13, Matrix23, Matrix33, Matrix43;

		public SwfColorTransformType TransformType {
			get {
				return SwfColorTransformType.Matrix;
			}
		}
	}
}
