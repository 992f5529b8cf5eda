/*
 * Pops the value to enumerate and hands it to SwfEnumerateAction.PushNames, which pushes null and
 * then each distinct enumerable name along the prototype chain.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops an object and pushes null followed by its enumerable member names (for..in).</summary>
	internal sealed class SwfEnumerate2Action : SwfAction {

		public SwfEnumerate2Action() { }

		public override string ToString() {
			return "[Enumerate2]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Enumerate2; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData value;
			var error = context.Pop(out value);
			// A failed pop is returned as is, and nothing is pushed.
			if (error != null)
				return error;
			// A value that is not an object, such as a number, gets only the null pushed.
			return SwfEnumerateAction.PushNames(context, value as SwfData.Object);
		}
	}
}
