using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	internal partial struct SwfStyleReader {
		private sealed partial class EdgeSink {
			/// <summary>
			/// Starts a new path when the styles changed or the edge does not start where the last
			/// one ended (a move); the new path takes a copy of the current styles.
			/// </summary>
			private void DupStyle(SwfStyle<SwfFillStyle, SwfLineStyle> style, PointI fromPoint) {
				if (_Current != null && !_StylesChanged && fromPoint.Equals(_CurrentLocation))
					return;
				Close();
				_Style = style.Clone();
				_Current = new SwfPath();
				_Current.Style = _Style;
				_Current.StartPoint = fromPoint;
				_CurrentLocation = fromPoint;
				_StylesChanged = false;
			}
		}
	}
}
