using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Stops all sounds; there is no sound here, so it does nothing.</summary>
	internal sealed class SwfStopSoundsAction : SwfAction {

		public SwfStopSoundsAction() { }

		public override string ToString() {
			return "[StopSounds]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.StopSounds; }
		}

		public override SwfData Execute(SwfContext context) {
			return null;
		}
	}
}
