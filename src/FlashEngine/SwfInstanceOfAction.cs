/*
 * Tests whether a value is an instance of a constructor. It pops the value and the constructor,
 * requires the constructor to be a function, and pushes the boolean that the function's
 * HasInstance returns.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {

    internal sealed class SwfInstanceOfAction : SwfAction {

        // methods
        public SwfInstanceOfAction() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "action={}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.InstanceOf;
            }
        }

        public override SwfData Execute(SwfContext context) {
            SwfData value, prototype;
            SwfData exception = context.PopTwo(out value, out prototype);
            if (exception != null) {
                return context.PushUndefinedIfSilent(exception);
            }
            SwfData.Function ctor;
            if ((ctor = prototype as SwfData.Function) == null) {
                // A non-function is returned as a type error directly, without going through
                // PushUndefinedIfSilent as the other failure paths do.
                return context.NewTypeErrorIn(true, "InstanceOf expects a constructor function");
            }
            bool result;
            exception = ctor.HasInstance(context, value, out result);
            if (exception != null) {
                return context.PushUndefinedIfSilent(exception);
            }
            return context.Push(result);
        }
// ReSharper restore RedundantAssignment

    }

}
