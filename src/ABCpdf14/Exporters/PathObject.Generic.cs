using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Exporters
{
	/// <summary>
	/// One exported path: its geometry in the back end's form with its bounds, and how it is
	/// filled (a colour or an image pattern) and stroked. Id gives the drawing order.
	/// </summary>
	internal sealed class PathObject<ProxyFactoryT, PathT>
		where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
	{
		public uint Id;
		public GeometryHolder<PathT> Geometry;
		public RectD Rect;
		public bool EvenOdd;

		public bool Filled;
		public Argb? FillColor;
		/// <summary>The image a fill repeats, instead of FillColor; null for none.</summary>
		public object FillPattern;

		public bool Stroked;
		public Argb? StrokeColor;
		public object StrokePattern;
		public double LineWidth = 1;
		public StrokeInfo StrokeInfo;

		/// <summary>Alpha of the fill and stroke, 0 to 1.</summary>
		public double Opacity = 1;
	}
}
