namespace WebAlvetor.ABCpdf14.Objects
{
	public partial class ColorSpace
	{
		/// <summary>
		/// Writes a change of the cached white point back into the color space.
		/// </summary>
		private void WhitePointChanged(XColor color)
		{
			WhitePoint = color;
		}

		/// <summary>
		/// Writes a change of the cached black point back into the color space.
		/// </summary>
		private void BlackPointChanged(XColor color)
		{
			BlackPoint = color;
		}
	}
}
