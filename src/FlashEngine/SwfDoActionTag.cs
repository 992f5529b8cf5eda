using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A frame script: run when its frame is shown.</summary>
	internal sealed class SwfDoActionTag : SwfDoActionBaseTag {

		public SwfDoActionTag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DoAction; }
		}
	}
}
