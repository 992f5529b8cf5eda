/*
 * Removes the top stack value and discards it. Whatever PopDiscard returns, such as an error, is
 * the action's result.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Drops the top value.</summary>
	internal sealed class SwfPopAction : SwfAction {

		public SwfPopAction() { }

		public override string ToString() {
			return "[Pop]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Pop; }
		}

		public override SwfData Execute(SwfContext context) {
			return context.PopDiscard();
		}
	}
}
