namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A MATRIX record: scale and rotate-skew terms as 16.16 fixed values, translation in twips.
	/// A point (x, y) maps to (x ScaleX + y RotateSkew1 + TranslateX, x RotateSkew0 + y ScaleY + TranslateY).
	/// </summary>
	internal struct SwfMatrix : ISwfMatrix {

		public Fixed32 ScaleX;
		public Fixed32 ScaleY;
		public Fixed32 RotateSkew0;
		public Fixed32 RotateSkew1;
		public int TranslateX;
		public int TranslateY;

		public MatrixD ToMatrixD() {
			return new MatrixD(ScaleX.Double, RotateSkew0.Double, RotateSkew1.Double, ScaleY.Double, TranslateX, TranslateY);
		}
	}
}
