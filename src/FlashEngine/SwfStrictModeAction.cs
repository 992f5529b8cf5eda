/*
 * Keeps the strict mode action's Mode byte, but executing it changes nothing and always succeeds.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Sets the strict mode flag; it changes nothing here.</summary>
	internal sealed class SwfStrictModeAction : SwfAction {
		/// <summary>
		/// The mode byte read with the action; Execute does not look at it.
		/// </summary>
		public byte Mode;

		public SwfStrictModeAction() { }

		public override string ToString() {
			return "[StrictMode]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.StrictMode; }
		}

		public override SwfData Execute(SwfContext context) {
			return null;
		}
	}
}
