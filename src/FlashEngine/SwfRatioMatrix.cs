namespace WebAlvetor.FlashEngine {
	/// <summary>A matrix with a start and an end value in a morph; each term is interpolated.</summary>
	internal struct SwfRatioMatrix {

		public SwfMatrix Value0;
		public SwfMatrix Value1;

		public MatrixD Interpolate(ushort ratio) {
			MatrixD m0 = Value0.ToMatrixD();
			MatrixD m1 = Value1.ToMatrixD();
			return new MatrixD(
				RatioMath.Interpolate(ratio, m0.Matrix00, m1.Matrix00),
				RatioMath.Interpolate(ratio, m0.Matrix01, m1.Matrix01),
				RatioMath.Interpolate(ratio, m0.Matrix10, m1.Matrix10),
				RatioMath.Interpolate(ratio, m0.Matrix11, m1.Matrix11),
				RatioMath.Interpolate(ratio, m0.Matrix20, m1.Matrix20),
				RatioMath.Interpolate(ratio, m0.Matrix21, m1.Matrix21));
		}
	}
}
