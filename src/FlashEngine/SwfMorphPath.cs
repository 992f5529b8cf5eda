using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// A path of a morph shape: each point is held for the start shape and for the end shape. An
	/// edge that is a line in one shape and a curve in the other is a LineCurve or CurveLine.
	/// </summary>
	internal sealed class SwfMorphPath {
		public SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> Style;
		public RatioPointI StartPoint;
		public List<Edge> Edges = new List<Edge>();

		public abstract class Edge {
			public RatioPointI EndPoint;
		}

		/// <summary>A line in both shapes.</summary>
		public sealed class Line : Edge {
		}

		/// <summary>A curve in both shapes.</summary>
		public sealed class Curve : Edge {
			public RatioPointI ControlPoint;
		}

		/// <summary>A line in the start shape, a curve through ControlPoint1 in the end shape.</summary>
		public sealed class LineCurve : Edge {
			public PointI ControlPoint1;
		}

		/// <summary>A curve through ControlPoint0 in the start shape, a line in the end shape.</summary>
		public sealed class CurveLine : Edge {
			public PointI ControlPoint0;
		}
	}
}
