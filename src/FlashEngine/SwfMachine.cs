using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// What runs a movie's scripts over time: its stage settings and the variables passed in.
	/// </summary>
	internal sealed class SwfMachine {
		private RefRectD frameBounds = new RefRectD();
		private double? noScaleWidth;
		private double? noScaleHeight;

		/// <summary>The movie's frame bounds in twips, which the stage shows.</summary>
		public RefRectD FrameBounds {
			get { return frameBounds; }
			set { frameBounds = value ?? new RefRectD(); }
		}

		/// <summary>Where the movie sits on the stage (Stage.align).</summary>
		public SwfData.StageAlign StageAlign { get; set; }

		/// <summary>How the movie is scaled to the stage (Stage.scaleMode).</summary>
		public SwfData.ScaleMode ScaleMode { get; set; }

		/// <summary>The stage width in twips used when the scale mode is NoScale.</summary>
		public void SetStageNoScaleWidth(double value) {
			noScaleWidth = value;
		}

		/// <summary>The stage height in twips used when the scale mode is NoScale.</summary>
		public void SetStageNoScaleHeight(double value) {
			noScaleHeight = value;
		}

		/// <summary>
		/// The stage in twips: the frame bounds, or with NoScale the set stage width and height
		/// from the frame's origin.
		/// </summary>
		public RefRectD StageBounds {
			get {
				var bounds = new RefRectD(frameBounds);
				if (ScaleMode == SwfData.ScaleMode.NoScale) {
					if (noScaleWidth.HasValue)
						bounds.Width = noScaleWidth.Value;
					if (noScaleHeight.HasValue)
						bounds.Height = noScaleHeight.Value;
				}
				return bounds;
			}
		}

		/// <summary>Variables passed in (FlashVars), set on the root clip when it starts.</summary>
		public readonly List<KeyValuePair<string, object>> FlashVars = new List<KeyValuePair<string, object>>();

		/// <summary>
		/// Removes a timer by id; isTimeout tells a timeout from an interval. No script can set a
		/// timer here (there is no setInterval or setTimeout), so there is none to remove.
		/// </summary>
		public void RemoveTimer(int id, bool isTimeout) {
		}
	}
}
