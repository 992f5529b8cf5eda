/*
 * Pops a value as a double and pushes it plus one; for example, 2 gives 3 and NaN stays NaN.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {

    internal sealed class SwfIncrementAction : SwfAction {

        // methods
        public SwfIncrementAction() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "action={}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.Increment;
            }
        }

        public override SwfData Execute(SwfContext context) {
            double v;
            SwfData exception = context.PopDouble(out v);
            if (exception != null) {
                // A failed conversion goes through PushUndefinedIfSilent instead of pushing a
                // number.
                return context.PushUndefinedIfSilent(exception);
            }
            return context.Push(v + 1);
        }
// ReSharper restore RedundantAssignment

    }

}
