/*
 * Builds an array through SwfData.Array.NewInitializedArray, which works on the context directly,
 * and pushes it; on failure the error goes through PushUndefinedIfSilent and no array is pushed.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {

    internal sealed class SwfInitArrayAction : SwfAction {

        // methods
        public SwfInitArrayAction() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "action={}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.InitArray;
            }
        }

        public override SwfData Execute(SwfContext context) {
            SwfData.Array value;
            SwfData exception = SwfData.Array.NewInitializedArray(context, out value);
            if (exception != null) {
                return context.PushUndefinedIfSilent(exception);
            }
            return context.Push(value);
        }
// ReSharper restore RedundantAssignment

    }

}
