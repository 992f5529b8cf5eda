/*
 * Stops the current target's timeline and moves it back one frame. With no target the action does
 * nothing.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Shows the target's previous frame and stops.</summary>
	internal sealed class SwfPreviousFrameAction : SwfAction {

		public SwfPreviousFrameAction() { }

		public override string ToString() {
			return "[PreviousFrame]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.PreviousFrame; }
		}

		public override SwfData Execute(SwfContext context) {
			var target = context.Target;
			if (target == null)
				return null;
			target.Playing = false;
			// At index 0 the index stays put, so the timeline just stops on its first frame.
			if (target.CurrentFrameIndex > 0)
				target.CurrentFrameIndex = target.CurrentFrameIndex - 1;
			return null;
		}
	}
}
