using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A script run on an event (of a button or a placed clip), with the key of a key-press event.</summary>
	internal sealed class SwfEventAction {
		public List<SwfAction> Actions;

		public SwfEventAction() { }

		public SwfKeyCode KeyCode { get; set; }
	}
}
