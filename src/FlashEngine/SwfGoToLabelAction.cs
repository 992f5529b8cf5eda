/*
 * Moves the context's current target to a frame index stored in the action, leaving its play state
 * as it was.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {

    internal sealed class SwfGoToLabelAction : SwfAction {


        // fields
        public int FrameIndex;

        // methods
        public SwfGoToLabelAction() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "frameIndex=" + FrameIndex.ToString() + "}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.GoToLabel;
            }
        }

        public override SwfData Execute(SwfContext context) {
            // A negative FrameIndex makes the action a no-op, while zero and above are used as
            // given.
            if (FrameIndex >= 0) {
                context.Target.CurrentFrameIndex = FrameIndex;
            }
            return null;
        }
// ReSharper restore RedundantAssignment

    }

}
