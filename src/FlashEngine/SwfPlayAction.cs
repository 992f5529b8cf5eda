/*
 * Sets the current target's timeline playing and leaves the frame index as it is. With no target
 * nothing happens.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Starts the target's timeline.</summary>
	internal sealed class SwfPlayAction : SwfAction {

		public SwfPlayAction() { }

		public override string ToString() {
			return "[Play]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Play; }
		}

		public override SwfData Execute(SwfContext context) {
			var target = context.Target;
			if (target == null)
				return null;
			target.Playing = true;
			return null;
		}
	}
}
