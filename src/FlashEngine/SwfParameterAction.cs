using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>An action with data that the engine does not know: its data is kept and it does nothing.</summary>
	internal sealed class SwfParameterAction : SwfAction {
		private readonly SwfActionType actionType;
		public byte[] Parameters;

		public SwfParameterAction(SwfActionType actionType) {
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
