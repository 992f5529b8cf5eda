using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Handles
{
	/// <summary>
	/// Text space as the PDF content stream operators define it.
	/// </summary>
	internal static class Text
	{
		/// <summary>
		/// The text rendering matrix: font size, horizontal scaling and rise, then the text
		/// matrix, then the current transformation matrix. It maps glyph space, in units of one
		/// em, to the page.
		/// </summary>
		public static XTransform GetTextRenderingMatrix(State state)
		{
			var trm = new MatrixD(state.FontSize * state.HorizontalScaling, 0.0, 0.0, state.FontSize, 0.0, state.Rise);

			trm.PostMultiply(state.TextMatrix, null);
			trm.PostMultiply(state.Transform, null);

			return new XTransform(trm.Matrix00, trm.Matrix01, trm.Matrix10, trm.Matrix11, trm.Matrix20, trm.Matrix21);
		}
	}
}
