/*
 * Pops the value from the top and the name beneath it, turns the name into a string and hands both
 * to the context to set the variable.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a value and a variable name (or path) and sets the variable.</summary>
	internal sealed class SwfSetVariableAction : SwfAction {

		public SwfSetVariableAction() { }

		public override string ToString() {
			return "[SetVariable]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.SetVariable; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData nameData, value;
			var error = context.PopTwo(out nameData, out value);
			string name = null;
			if (error == null)
				error = nameData._ToString(context, out name);
			// A pop or conversion error is returned before SetVariable runs; otherwise the
			// context's result is the action's result.
			return error ?? context.SetVariable(name, value);
		}
	}
}
