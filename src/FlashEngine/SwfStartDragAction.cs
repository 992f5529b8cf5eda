using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops the drag target, the lock flag, the constrain flag and (when constrained) the four limits; there is no mouse here, so nothing is dragged.</summary>
	internal sealed class SwfStartDragAction : SwfAction {

		public SwfStartDragAction() { }

		public override string ToString() {
			return "[StartDrag]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.StartDrag; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData target, lockCenter;
			bool constrain = false;
			var error = context.Pop(out target) ?? context.Pop(out lockCenter) ?? context.PopBoolean(out constrain);
			if (error != null)
				return error;
			if (constrain) {
				for (int i = 0; i < 4 && error == null; i++)
					error = context.PopDiscard();
			}
			return error;
		}
	}
}
