namespace WebAlvetor.FlashEngine {
	/// <summary>A transform as read from a movie, or one already in double precision.</summary>
	internal interface ISwfMatrix {

		MatrixD ToMatrixD();
	}
}
