/*
 * Runs GetVariable: pops one value as a string and pushes the value of the variable it names.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a variable name (or path) and pushes its value.</summary>
	internal sealed class SwfGetVariableAction : SwfAction {

		public SwfGetVariableAction() { }

		public override string ToString() {
			return "[GetVariable]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.GetVariable; }
		}

		public override SwfData Execute(SwfContext context) {
			string name;
			var error = context.PopString(out name);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			SwfData value;
			// The context's GetVariable resolves the name or path; a lookup error, like a pop
			// error, goes to PushUndefinedIfSilent instead of a push.
			error = context.GetVariable(name, out value);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(value);
		}
	}
}
