using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Handles
{
	/// <summary>
	/// The graphics state a content stream scanner keeps: the current transformation matrix and
	/// the text state, with the text matrices of the current text object.
	/// </summary>
	internal class State
	{
		public MatrixD Transform = new MatrixD();
		public MatrixD TextMatrix = new MatrixD();
		public MatrixD TextLineMatrix = new MatrixD();

		public double CharSpacing;
		public double WordSpacing;
		public double HorizontalScaling = 1.0;
		public double Leading;
		public double Rise;
		public int RenderingMode;
		public FontObject Font;
		public double FontSize;

		/// <summary>
		/// A copy for q to save; the matrices are copied, the font object is shared.
		/// </summary>
		public State Clone()
		{
			var state = (State)MemberwiseClone();

			state.Transform = Transform.Clone();
			state.TextMatrix = TextMatrix.Clone();
			state.TextLineMatrix = TextLineMatrix.Clone();

			return state;
		}
	}
}
