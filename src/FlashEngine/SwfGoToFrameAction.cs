/*
 * Carries a fixed frame index and, when run, stops the context's current target and moves it
 * straight to that index, with no stack use and no offset.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {

    internal sealed class SwfGoToFrameAction : SwfAction {

        // fields
        public ushort FrameIndex;

        // methods
        public SwfGoToFrameAction() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "frameIndex=" + FrameIndex.ToString() + "}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.GoToFrame;
            }
        }

        public override SwfData Execute(SwfContext context) {
            SwfSprite target = context.Target;
            // Playback is always switched off here, whatever the target was doing before.
            target.Playing = false;
            target.CurrentFrameIndex = FrameIndex;
            return null;
        }
// ReSharper restore RedundantAssignment

    }

}
