using System.IO;
using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Internal.HTML;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The drawing back ends the exporters and renderers work through. A proxy factory works on
	/// the back end's own geometry type (PathT): it transforms a geometry, sets its fill rule and
	/// tests it against a rectangle, so the shared code needs to know nothing of the back end.
	/// </summary>
	internal static class ProxyObjects
	{
		/// <summary>
		/// Settings of one rendering through a proxy back end.
		/// </summary>
		public sealed class ProxyOptions
		{
		}

		/// <summary>
		/// The geometry operations of a back end, made with new() wherever they are needed.
		/// </summary>
		public interface IProxyFactory<FactoryT, PathT>
			where FactoryT : IProxyFactory<FactoryT, PathT>, new()
		{
			/// <summary>False for the default (no geometry), which stands for no clip.</summary>
			bool HasValue(PathT geometry);
			/// <summary>The geometry transformed by matrix (unchanged for a null matrix).</summary>
			PathT TransformedGeometry(PathT geometry, MatrixD matrix);
			void SetFillRule(PathT geometry, MediaFillRule rule);
			/// <summary>How the filled geometry relates to the rectangle.</summary>
			MediaIntersectionDetail FillContainsWithDetail(PathT geometry, RectD rect);
			/// <summary>
			/// Writes the path's outline as canvas script: the back end hands its own geometry
			/// types to canvas.WriteRegion.
			/// </summary>
			void HTMLCanvasWriteRegion(Canvas<FactoryT, PathT> canvas, TextWriter writer, PathObject<FactoryT, PathT> path, bool fill, bool stroke);
		}
	}
}
