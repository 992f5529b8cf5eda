using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>The scripts of a placed clip by clip event (19 events).</summary>
	internal struct SwfClipEventActions {
		public static readonly SwfClipEventActions Empty = new SwfClipEventActions();

		public SwfClipEventFlags EventFlags;
		public List<SwfEventAction>[] EventActions;
	}
}
