namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// How a filled geometry relates to another shape. NotCalculated, the default, means the
	/// back end did not work it out.
	/// </summary>
	internal enum MediaIntersectionDetail
	{
		NotCalculated = 0,
		Empty,
		/// <summary>The geometry lies wholly inside the other shape.</summary>
		FullyInside,
		/// <summary>The geometry wholly contains the other shape.</summary>
		FullyContains,
		Intersects,
	}
}
