using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a depth, a new name and a source clip; clips are not duplicated here, so only the values are taken.</summary>
	internal sealed class SwfCloneSpriteAction : SwfAction {

		public SwfCloneSpriteAction() { }

		public override string ToString() {
			return "[CloneSprite]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.CloneSprite; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData depth, target, source;
			return context.Pop(out depth) ?? context.Pop(out target) ?? context.Pop(out source);
		}
	}
}
