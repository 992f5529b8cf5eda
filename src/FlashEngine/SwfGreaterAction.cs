/*
 * Greater-than comparison that pops two primitive operands and reuses SwfLess2Action's comparison
 * with the operands swapped; a failed pop goes through PushUndefinedIfSilent.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfGreaterAction : SwfAction {

        // methods
        public SwfGreaterAction() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "action={}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.Greater;
            }
        }

        public override SwfData Execute(SwfContext context) {
            SwfData.Primitive v0, v1;
            SwfData exception = context.PopTwoPrimitive(out v0, out v1, SwfDataType.Number, "Greater expects primitive operands");
            if (exception != null) {
                return context.PushUndefinedIfSilent(exception);
            }
            // Swapping turns Less2's v0 < v1 test into v1 < v0, that is v0 > v1, and keeps its
            // string and undefined results.
            return SwfLess2Action.Execute(context, v1, v0);
        }
// ReSharper restore RedundantAssignment

    }

}
