using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Ends dragging; nothing is dragged here, so it does nothing.</summary>
	internal sealed class SwfEndDragAction : SwfAction {

		public SwfEndDragAction() { }

		public override string ToString() {
			return "[EndDrag]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.EndDrag; }
		}

		public override SwfData Execute(SwfContext context) {
			return null;
		}
	}
}
