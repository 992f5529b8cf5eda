/*
 * Pops a clip path, resolves it to a display object and asks that object's parent container to
 * drop its placement from the display list.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a clip path and removes the clip from its parent's display list.</summary>
	internal sealed class SwfRemoveSpriteAction : SwfAction {

		public SwfRemoveSpriteAction() { }

		public override string ToString() {
			return "[RemoveSprite]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.RemoveSprite; }
		}

		public override SwfData Execute(SwfContext context) {
			string path;
			var error = context.PopString(out path);
			// A failed pop returns before the path is read, so path is never used when it was not
			// set.
			if (error != null)
				return error;
			var sprite = context.GetDisplayObject(path, path.Length);
			var parent = sprite == null ? null : sprite.Parent as SwfDisplayContainerObject;
			// Nothing happens if no object matches the path, the parent is not a container, or the
			// object has no placement tag.
			if (parent != null && sprite.PlaceTag != null)
				parent.RemoveChildVisual(context, sprite.PlaceTag);
			return null;
		}
	}
}
