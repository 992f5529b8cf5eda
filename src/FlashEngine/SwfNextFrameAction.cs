/*
 * Stops the current target's timeline and moves it one frame on. With no target the action does
 * nothing.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Shows the target's next frame and stops.</summary>
	internal sealed class SwfNextFrameAction : SwfAction {

		public SwfNextFrameAction() { }

		public override string ToString() {
			return "[NextFrame]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.NextFrame; }
		}

		public override SwfData Execute(SwfContext context) {
			var target = context.Target;
			if (target == null)
				return null;
			target.Playing = false;
			// This method checks the raised index against no frame count.
			target.CurrentFrameIndex = target.CurrentFrameIndex + 1;
			return null;
		}
	}
}
