/*
 * Runs the frame jump that takes its frame from the stack. PopTargetFrameIndex pops one value and
 * turns it into a target sprite and a zero-based frame index. Execute then sets the sprite's play
 * state from the Play flag and moves it to that index plus SceneBias. A number picks a frame of
 * the context's current target, while a string may name another sprite before its last colon and
 * give a frame number or label after it. An index of -1 means no frame was found, so the move is
 * skipped, though the play state is still set.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfGoToFrame2Action : SwfAction {

        // fields
        public SwfGoToFrame2ActionFlags ActionFlags;
        public ushort SceneBias;

        // methods
        public SwfGoToFrame2Action() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "flags=" + ActionFlags.ToString() + ", sceneBias=" + SceneBias.ToString() + "}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.GoToFrame2;
            }
        }

        public override SwfData Execute(SwfContext context) {
            SwfSprite target;
            int targetFrameIndex;
            SwfData exception = PopTargetFrameIndex(context, out target, out targetFrameIndex);
            // A null target with no error means the path named something that isn't a sprite, and
            // the action then does nothing.
            if (exception != null || target == null) {
                return exception;
            }
            target.Playing = ActionFlags.Play;
            if (targetFrameIndex >= 0) {
                // SceneBias is added to the zero-based index; for example, a popped 3 with bias 10
                // gives 2 + 10 = 12.
                target.CurrentFrameIndex = targetFrameIndex + SceneBias;
            }
            return null;
        }

        /// <summary>
        /// Both outputs are set on every return path; on an error the target is null, the index is
        /// -1 and the error is returned.
        /// </summary>
        public static SwfData PopTargetFrameIndex(SwfContext context, out SwfSprite outTarget, out int outFrameIndex) {
            SwfData exception;
            string s;
            int last;
            SwfData.Number targetFrameNumber;
            SwfData targetFrame;
            exception = context.Pop(out targetFrame);
            if (exception != null) {
                outTarget = null;
                outFrameIndex = -1;
                return exception;
            }
            if ((targetFrameNumber = (targetFrame as SwfData.Number)) != null) {
                outTarget = context.Target;
                // Popped numbers are one-based, so 5 becomes index 4; a value that can't be
                // truncated to an int yields -1.
                if (!targetFrameNumber.TryTruncateToInt32(out outFrameIndex)) {
                    outFrameIndex = -1;
                } else {
                    --outFrameIndex;
                }
                return null;
            }
            exception = targetFrame._ToString(context, out s);
            if (exception != null) {
                outTarget = null;
                outFrameIndex = -1;
                return exception;
            }
            // Only the last colon splits path from frame, so in "a:b:7" the path part is "a:b" and
            // the frame part is "7".
            last = s.LastIndexOf(':');
            if (last < 0) {
                outTarget = context.Target;
            } else {
                outTarget = context.GetDisplayObject(s, last) as SwfSprite;
                if (outTarget == null) {
                    outFrameIndex = -1;
                    return null;
                }
                s = s.Substring(last + 1);
            }
            // The frame part is tried first as an integer and only then as a frame label of the
            // target's symbol. Either result is made zero-based by the decrement, and if both fail
            // the index is -1.
            if (!SwfContext.TryTruncateToInt32(s, out outFrameIndex) && !outTarget.Symbol.FrameControlList.FrameLabelIndexDictionary.TryGetValue(s, out outFrameIndex)) {
                outFrameIndex = -1;
            } else {
                --outFrameIndex;
            }
            return null;
        }
// ReSharper restore RedundantAssignment

    }

}
