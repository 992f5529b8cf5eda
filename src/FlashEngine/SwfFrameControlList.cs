using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// The control tags of a timeline (placements, removals, scripts, labels) in order, each frame
	/// ending with a ShowFrame tag.
	/// </summary>
	internal sealed class SwfFrameControlList {
		public List<SwfTag> ControlList = new List<SwfTag>();
		/// <summary>The frame index (from 0) of each frame label.</summary>
		public Dictionary<string, int> FrameLabelIndexDictionary = new Dictionary<string, int>();

		public SwfFrameControlList() { }
	}
}
