namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Which points a geometry fills: the even-odd rule or the nonzero winding rule.
	/// </summary>
	internal enum MediaFillRule
	{
		EvenOdd,
		Nonzero,
	}
}
