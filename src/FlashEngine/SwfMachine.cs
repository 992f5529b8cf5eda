using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// What runs a movie's scripts over time: the interval and timeout timers scripts have set.
	/// </summary>
	internal sealed class SwfMachine {
		private readonly Dictionary<int, bool> timers = new Dictionary<int, bool>();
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
		/// Removes a timer by id; isTimeout tells a timeout from an interval. An id that is not
		/// set does nothing.
		/// </summary>
		public void RemoveTimer(int id, bool isTimeout) {
			bool timeout;
			if (timers.TryGetValue(id, out timeout) && timeout == isTimeout)
				timers.Remove(id);
		}
	}
}
