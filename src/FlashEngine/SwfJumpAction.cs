/*
 * Unconditional branch that hands ActionCount to the context's Jump and returns whatever error
 * that gives, without touching the stack.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {

    internal sealed class SwfJumpAction : SwfBranchAction {

        // methods
        public SwfJumpAction() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "actionCount=" + ActionCount.ToString() + "}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.Jump;
            }
        }

        public override SwfData Execute(SwfContext context) {
            return context.Jump(ActionCount);
        }
// ReSharper restore RedundantAssignment

    }

}
