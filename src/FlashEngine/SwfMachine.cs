using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// What runs a movie's scripts over time: the interval and timeout timers scripts have set.
	/// </summary>
	internal sealed class SwfMachine {
		private readonly Dictionary<int, bool> timers = new Dictionary<int, bool>();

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
