using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>An entry of a display list: something placed at a depth, with bounds and a hit area.</summary>
	internal interface ISwfDisplayTag {
		/// <summary>The bounds under the matrix (null for none), in twips.</summary>
		RefRectD GetBounds(SwfContext context, MatrixD matrix);
		bool HitTest(SwfContext context, double x, double y);
		bool HitTest(SwfContext context, RefRectD rect);
	}
}
