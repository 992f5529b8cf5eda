/*
 * Attaches a list of interface functions to the object found in a constructor function's prototype
 * property. Execute pops the constructor and an interface count, resolves the prototype, then pops
 * that many values and stores them in pop order as that object's Interfaces. Once the count is
 * known, every counted value is popped even if an earlier step failed, and the first error is
 * returned.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {

    internal sealed class SwfImplementsOpAction : SwfAction {

        // methods
        public SwfImplementsOpAction() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "action={}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.ImplementsOp;
            }
        }

        public override SwfData Execute(SwfContext context) {
            SwfData exception;
            int i;
            SwfData.Object constructor;
            SwfData.Function[] interfaces;
            int interfaceCount;
            SwfData other;
            SwfData popException;
            SwfData ctorData, interfaceData;
            if ((exception = context.PopTwo(out interfaceData, out ctorData)) != null) {
                return exception;
            }
            bool _;
            if ((exception = interfaceData.TryTruncateToInt32(context, out _, out interfaceCount)) != null) {
                return exception;
            }
            constructor = null;
            if (exception == null) {
                SwfData.Function ctorFunction;
                if ((ctorFunction = ctorData as SwfData.Function) == null) {
                    exception = context.NewTypeErrorIn(false, "ImplementsOp expects a constructor function");
                } else {
                    SwfData.Object owner;
                    // The prototype property is read with the function as both holder and
                    // receiver, and a non-object result is reported as a type error.
                    exception = ctorFunction.Get(context, ctorFunction, "prototype", out other, out owner);
                    if (exception == null && (constructor = other as SwfData.Object) == null) {
                        exception = context.NewTypeErrorIn(false, "ImplementsOp expects a constructor function");
                    }
                }
            }
            // A count of zero or below pops nothing further and leaves Interfaces unchanged.
            if (interfaceCount <= 0) {
                return exception;
            }
            // After an earlier error no array is made, but the loop still pops the counted values.
            interfaces = exception == null ? new SwfData.Function[interfaceCount] : null;
            for (i = 0; i < interfaceCount; ++i) {
                popException = context.Pop(out other);
                if (popException != null) {
                    // An earlier error takes precedence over a failure to pop here.
                    return exception ?? popException;
                }
                if (exception == null) {
                    interfaces[i] = other as SwfData.Function;
                    if (interfaces[i] == null) {
                        // After this point, later entries are still popped but are no longer
                        // checked or stored.
                        exception = context.NewTypeErrorIn(false, "ImplementsOp expects a constructor function");
                    }
                }
            }
            if (exception != null) {
                return exception;
            }
            constructor.Interfaces = interfaces;
            return null;
        }
// ReSharper restore RedundantAssignment

    }

}
