using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a target and a URL; there is no host here, so nothing is loaded.</summary>
	internal sealed class SwfGetUrl2Action : SwfAction {
		public SwfGetUrl2ActionFlags ActionFlags;

		public SwfGetUrl2Action() { }

		public override string ToString() {
			return "[GetUrl2]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.GetUrl2; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData url, target;
			return context.PopTwo(out url, out target);
		}
	}
}
