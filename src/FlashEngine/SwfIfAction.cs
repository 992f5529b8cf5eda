/*
 * Conditional branch that pops a boolean and, only when it is true, jumps by ActionCount through
 * the context; false falls through to the next action.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {

    internal sealed class SwfIfAction : SwfBranchAction {

        // methods
        public SwfIfAction() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "actionCount=" + ActionCount.ToString() + "}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.If;
            }
        }

        public override SwfData Execute(SwfContext context) {
            bool condition;
            SwfData exception = context.PopBoolean(out condition);
            if (exception == null) {
                if (!condition) {
                    return null;
                }
                // Errors from the pop or from the jump itself are returned to the caller
                // unchanged.
                exception = context.Jump(ActionCount);
            }
            return exception;
        }
// ReSharper restore RedundantAssignment

    }

}
