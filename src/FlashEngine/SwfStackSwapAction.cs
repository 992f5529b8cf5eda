/*
 * Swaps the top two stack values.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Swaps the two top values.</summary>
	internal sealed class SwfStackSwapAction : SwfAction {

		public SwfStackSwapAction() { }

		public override string ToString() {
			return "[StackSwap]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.StackSwap; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData a, b;
			// PopTwo gives the deeper value first, so pushing b and then a leaves a on top; the
			// first failing step ends the chain.
			return context.PopTwo(out a, out b) ?? context.Push(b) ?? context.Push(a);
		}
	}
}
