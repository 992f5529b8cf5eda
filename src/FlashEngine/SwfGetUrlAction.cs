using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Asks the host to load a URL into a window; there is no host here, so it does nothing.</summary>
	internal sealed class SwfGetUrlAction : SwfAction {
		public string Url;
		public string Target;

		public SwfGetUrlAction() { }

		public override string ToString() {
			return "[GetUrl]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.GetUrl; }
		}

		public override SwfData Execute(SwfContext context) {
			return null;
		}
	}
}
