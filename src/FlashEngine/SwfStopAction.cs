/*
 * Stops the current target's timeline by clearing its Playing flag, so later Advance calls leave
 * its frame where it is.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Stops the target's timeline.</summary>
	internal sealed class SwfStopAction : SwfAction {

		public SwfStopAction() { }

		public override string ToString() {
			return "[Stop]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Stop; }
		}

		public override SwfData Execute(SwfContext context) {
			var target = context.Target;
			// With no target, the action does nothing and reports no error.
			if (target == null)
				return null;
			target.Playing = false;
			return null;
		}
	}
}
