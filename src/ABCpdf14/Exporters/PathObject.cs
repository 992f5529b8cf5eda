namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// The kinds that describe an exported path object: what its geometry holds and how its
	/// stroke ends and joins (the PDF line cap and line join styles).
	/// </summary>
	internal static class PathObject
	{
		public enum GeometryType
		{
			Path,
			Lines,
		}

		/// <summary>In the order of the PDF line cap numbers 0, 1 and 2.</summary>
		public enum LineCapType
		{
			Butt,
			Round,
			Square,
		}

		/// <summary>In the order of the PDF line join numbers 0, 1 and 2.</summary>
		public enum LineJoinType
		{
			Miter,
			Round,
			Bevel,
		}
	}
}
