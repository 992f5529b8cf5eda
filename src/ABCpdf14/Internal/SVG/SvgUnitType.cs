namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	/// <summary>
	/// The unit of an SVG length. Empty is the default value and marks a length that was given
	/// as an empty string.
	/// </summary>
	internal enum SvgUnitType
	{
		Empty = 0,
		Pixel,
		Point,
		Pica,
		Inch,
		Mm,
		Cm,
		Percentage,
	}
}
