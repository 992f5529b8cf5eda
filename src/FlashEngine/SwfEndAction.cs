/*
 * The action that ends a script: Execute pushes nothing, changes no state and returns null, the
 * no-error result.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Marks the end of a script; does nothing.</summary>
	internal sealed class SwfEndAction : SwfAction {

		public SwfEndAction() { }

		public override string ToString() {
			return "[End]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.End; }
		}

		public override SwfData Execute(SwfContext context) {
			return null;
		}
	}
}
