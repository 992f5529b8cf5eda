/*
 * Less-than comparison that follows string and number rules. Execute pops two primitives, and the
 * static overload, which SwfGreaterAction also calls, compares them and pushes the result.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {

    internal sealed class SwfLess2Action : SwfAction {

        // methods
        public SwfLess2Action() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "action={}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.Less2;
            }
        }

        public override SwfData Execute(SwfContext context) {
            SwfData.Primitive v0, v1;
            SwfData exception = context.PopTwoPrimitive(out v0, out v1, SwfDataType.Number, "Less2 expects primitive operands");
            if (exception != null) {
                return context.PushUndefinedIfSilent(exception);
            }
            return Execute(context, v0, v1);
        }

        public static SwfData Execute(SwfContext context, SwfData.Primitive v0, SwfData.Primitive v1) {
            // Only when both operands are strings is the comparison ordinal by character code, so
            // "B" < "a" is true; otherwise both are converted to doubles.
            if ((v0 as SwfData.String) != null && (v1 as SwfData.String) != null) {
                return context.Push(string.CompareOrdinal(v0._ToString(context.GlobalObject), v1._ToString(context.GlobalObject)) < 0);
            } else {
                double v0_ = v0.ToDouble(context.GlobalObject);
                double v1_ = v1.ToDouble(context.GlobalObject);
                if (v0_ < v1_) {
                    return context.Push(true);
                } else if (v0_ >= v1_) {
                    return context.Push(false);
                } else {
                    // Neither < nor >= holds only when a value is NaN, for example 1 against NaN,
                    // and then undefined is pushed instead of a boolean.
                    return context.PushUndefined();
                }
            }
        }
// ReSharper restore RedundantAssignment

    }

}
