using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	internal partial struct SwfMorphStyleReader {
		sealed partial class Edge0Sink {
			/// <summary>
			/// Moves to the start edge the next end edge belongs to: the next edge of the current
			/// path, or the first edge of the next path (whose end start point is then set). False
			/// when the start shape has no edges left.
			/// </summary>
			bool AddEdge(PointI startPoint) {
				if (this.path == null)
					return false;
				if (this.edgeCount >= this.path.Edges.Count) {
					if (this.pathCount + 1 >= this.paths.Count)
						return false;
					this.path = this.paths[++this.pathCount];
					this.edgeCount = 0;
				}
				if (this.edgeCount == 0)
					this.path.StartPoint.Value1 = startPoint;
				return true;
			}
		}

		sealed partial class Edge1Sink {
			/// <summary>
			/// Starts a new path when the styles changed or the edge does not start where the last
			/// one ended.
			/// </summary>
			void AddEdge(SwfStyle<SwfMorphFillStyle, SwfMorphLineStyle> v, PointI startPoint) {
				if (this.path != null && !this.hasStyle && startPoint.Equals(this.endPoint))
					return;
				Close();
				this.style = v.Clone();
				this.path = new SwfMorphPath();
				this.path.Style = this.style;
				this.path.StartPoint.Value0 = startPoint;
				this.endPoint = startPoint;
				this.hasStyle = false;
			}
		}
	}
}
