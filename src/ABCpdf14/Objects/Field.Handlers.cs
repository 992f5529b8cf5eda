namespace WebAlvetor.ABCpdf14.Objects
{
	public partial class Field
	{
		/// <summary>
		/// Writes a change of the cached text color back into the default appearance.
		/// </summary>
		private void TextColorChanged(XColor color)
		{
			TextColor = color;
		}
	}
}
