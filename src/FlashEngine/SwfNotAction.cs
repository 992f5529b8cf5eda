/*
 * Pops one value as a boolean and pushes its negation. A failed pop hands its error to
 * PushUndefinedIfSilent, and that result is returned.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a value and pushes its boolean opposite.</summary>
	internal sealed class SwfNotAction : SwfAction {

		public SwfNotAction() { }

		public override string ToString() {
			return "[Not]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Not; }
		}

		public override SwfData Execute(SwfContext context) {
			bool value;
			var error = context.PopBoolean(out value);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(!value);
		}
	}
}
