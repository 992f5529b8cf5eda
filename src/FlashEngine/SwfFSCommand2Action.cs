using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops an argument count and the command with its arguments; there is no host, so it pushes undefined.</summary>
	internal sealed class SwfFSCommand2Action : SwfAction {

		public SwfFSCommand2Action() { }

		public override string ToString() {
			return "[FSCommand2]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.FSCommand2; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData[] args;
			var error = SwfCallFunctionAction.PopArguments(context, out args);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.PushUndefined();
		}
	}
}
