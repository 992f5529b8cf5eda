using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>An action without data that the engine does not know; it does nothing.</summary>
	internal sealed class SwfGenericAction : SwfAction {
		private readonly SwfActionType actionType;

		public SwfGenericAction(SwfActionType actionType) {
			this.actionType = actionType;
		}

		public override string ToString() {
			return "[" + actionType.ToString() + "]";
		}

		public override SwfActionType ActionType {
			get { return actionType; }
		}

		public override SwfData Execute(SwfContext context) {
			return null;
		}
	}
}
