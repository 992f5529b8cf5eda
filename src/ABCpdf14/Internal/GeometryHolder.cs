namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A back end geometry (PathT of a proxy factory) held as an exported path's geometry or as
	/// a clip.
	/// </summary>
	internal sealed class GeometryHolder<PathT> : GeometryBase
	{
		public GeometryHolder(PathT geometry)
		{
			Geometry = geometry;
		}

		public PathT Geometry { get; private set; }
	}
}
