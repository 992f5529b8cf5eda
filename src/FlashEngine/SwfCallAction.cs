/*
 * Implements the Call action. It pops a frame reference and runs that frame's scripts on the
 * current target. It does nothing when there is no target or when the label is unknown.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a frame (number or label) and runs that frame's scripts on the target.</summary>
	internal sealed class SwfCallAction : SwfAction {

		public SwfCallAction() { }

		public override string ToString() {
			return "[Call]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Call; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData frameData;
			var error = context.Pop(out frameData);
			if (error != null)
				return error;
			var target = context.Target;
			if (target == null)
				return null;
			int frame;
			string label;
			// A value that is not a number and whose string does not read as an integer is looked
			// up as a frame label. Numbers, numeric strings and strings that fail to convert take
			// the else branch.
			if (!(frameData is SwfData.Number) && frameData._ToString(context, out label) == null && !SwfContext.TryTruncateToInt32(label, out frame)) {
				if (!target.Symbol.FrameControlList.FrameLabelIndexDictionary.TryGetValue(label, out frame))
					return null;
			}
			else {
				frameData.ToInt32(context, out frame);
				// The popped number is treated as 1-based, so 3 runs frame index 2; label lookups
				// are not shifted.
				frame -= 1;
			}
			return target.RunFrameScripts(context, frame);
		}
	}
}
