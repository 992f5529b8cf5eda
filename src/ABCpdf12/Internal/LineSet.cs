/*
 * Marks a geometry object as a set of lines by setting its geometry type when it is constructed.
 */
using WebAlvetor.ABCpdf12.Internal.Text;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class LineSet : GeometryBase
	{
		public LineSet()
		{
			GeometryType = Exporters.PathObject.GeometryType.Lines;
		}
	}
}
