using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>The tags that carry a script (a list of actions).</summary>
	internal abstract class SwfDoActionBaseTag : SwfTag {
		public List<SwfAction> Actions;

		protected SwfDoActionBaseTag() { }
	}
}
