using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Makes the clip named by its path the target of the actions that follow.</summary>
	internal sealed class SwfSetTargetAction : SwfAction {
		public string TargetPath;

		public SwfSetTargetAction() { }

		public override string ToString() {
			return "[SetTarget]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.SetTarget; }
		}

		public override SwfData Execute(SwfContext context) {
			return SetTarget(context, TargetPath);
		}

		/// <summary>Makes the clip a path names the target; an empty path (or one naming no clip) goes back to the root.</summary>
		internal static SwfData SetTarget(SwfContext context, string path) {
			SwfSprite sprite = null;
			if (!string.IsNullOrEmpty(path))
				sprite = context.GetDisplayObject(path, path.Length) as SwfSprite;
			context.Target = sprite ?? context.RootSprite;
			return null;
		}
	}
}
