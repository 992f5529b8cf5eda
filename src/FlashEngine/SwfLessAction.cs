/*
 * Numeric less-than that pops two values, converts each to a double in order and pushes the C#
 * result of v0 < v1, with no string comparison.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfLessAction : SwfAction {

        // methods
        public SwfLessAction() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "action={}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.Less;
            }
        }

        public override SwfData Execute(SwfContext context) {
            SwfData data0, data1;
            double v0, v1;
            SwfData exception = context.PopTwo(out data0, out data1);
            if (exception != null) {
                return context.PushUndefinedIfSilent(exception);
            }
            // data0 is converted first, so if both conversions would fail, only its error is
            // reported.
            if ((exception = data0.ToDouble(context, out v0)) != null) {
                return context.PushUndefinedIfSilent(exception);
            }
            if ((exception = data1.ToDouble(context, out v1)) != null) {
                return context.PushUndefinedIfSilent(exception);
            }
            // Any NaN makes the C# < false, so false is pushed and never undefined; for example,
            // NaN < 1 gives false.
            return context.Push(v0 < v1);
        }
// ReSharper restore RedundantAssignment

    }

}
