using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A run of connected shape edges drawn with one set of styles: a start point and the edges
	/// (lines and quadratic curves), each ending where the next begins. Points are in twips.
	/// </summary>
	internal sealed class SwfPath {
		public SwfStyle<SwfFillStyle, SwfLineStyle> Style;
		public PointI StartPoint;
		public List<Edge> Edges = new List<Edge>();

		/// <summary>An edge, ending at EndPoint.</summary>
		public abstract class Edge {
			public PointI EndPoint;
		}

		/// <summary>A straight edge.</summary>
		public sealed class Line : Edge {
		}

		/// <summary>A quadratic curve through ControlPoint.</summary>
		public sealed class Curve : Edge {
			public PointI ControlPoint;
		}
	}
}
