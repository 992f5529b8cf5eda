/*
 * Subclass of GeometryBase whose constructor marks its geometry type as lines.
 */
namespace WebAlvetor.ABCpdf14.Internal {
	internal sealed class LineSet : GeometryBase {
		public LineSet() {
			GeometryType = WebAlvetor.ABCpdf14.Exporters.PathObject.GeometryType.Lines;
		}
	}
}
