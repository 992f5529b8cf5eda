using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	/// <summary>A sprite's initialisation script: run once, before the sprite's first frame.</summary>
	internal sealed class SwfDoInitActionTag : SwfInitActionTag {
		/// <summary>The sprite whose first use runs the script (null when the id names none).</summary>
		public SwfDefineSpriteTag Character;

		public SwfDoInitActionTag() { }

		public override SwfTagType TagType {
			get { return SwfTagType.DoInitAction; }
		}
	}
}
