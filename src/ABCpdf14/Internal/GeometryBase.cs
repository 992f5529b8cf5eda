using WebAlvetor.ABCpdf14.Exporters;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Base of the geometry holders of exported paths; a derived holder says what kind of
	/// geometry it holds.
	/// </summary>
	internal abstract class GeometryBase
	{
		public PathObject.GeometryType GeometryType { get; protected set; }
	}
}
