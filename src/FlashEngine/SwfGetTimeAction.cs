/*
 * Pushes the whole milliseconds between the context's StartTime and DateTime.UtcNow, rounded down,
 * so 1234.9 ms elapsed pushes 1234.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pushes the milliseconds since the movie started.</summary>
	internal sealed class SwfGetTimeAction : SwfAction {

		public SwfGetTimeAction() { }

		public override string ToString() {
			return "[GetTime]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.GetTime; }
		}

		public override SwfData Execute(SwfContext context) {
			return context.Push(Math.Floor((DateTime.UtcNow - context.StartTime).TotalMilliseconds));
		}
	}
}
