/*
 * Pops two values and pushes true when either converts to true. A failed pop hands its error to
 * PushUndefinedIfSilent.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops two values and pushes whether either is true (SWF 4 logical or).</summary>
	internal sealed class SwfOrAction : SwfAction {

		public SwfOrAction() { }

		public override string ToString() {
			return "[Or]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Or; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData a, b;
			var error = context.PopTwo(out a, out b);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// ToBoolean takes no context and reports no error. The || skips b's conversion when a
			// is already true.
			return context.Push(a.ToBoolean() || b.ToBoolean());
		}
	}
}
