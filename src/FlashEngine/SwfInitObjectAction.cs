/*
 * Builds a plain object from the stack. It pops a property count, then pops that many name-value
 * pairs, converts each name to a string and puts the value under it, and finally pushes the
 * object.
 */
using System;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {

    internal sealed class SwfInitObjectAction : SwfAction {

        // methods
        public SwfInitObjectAction() { }

// ReSharper disable RedundantAssignment
        public override string ToString() {
            return "action={}";
        }

        public override SwfActionType ActionType {
            get {
                return SwfActionType.InitObject;
            }
        }

        public override SwfData Execute(SwfContext context) {
            SwfData exception;
            double inputCount;
            if ((exception = context.PopDouble(out inputCount)) != null) {
                return context.PushUndefinedIfSilent(exception);
            }
            uint i;
            SwfData.Object value;
            uint count;
            // The count must be a whole number from 0 to uint.MaxValue. NaN fails the first test,
            // and 2.5 truncates to 2, which differs from 2.5, so both raise a range error.
            if (!(inputCount >= 0) || !(inputCount <= uint.MaxValue) || (count = (uint)Math.Truncate(inputCount)) != inputCount) {
                return context.NewRangeErrorInInit(true, "InitObject expects a valid property count");
            }
            value = new SwfData.Object(context.GlobalObject);
            for (i = 0; i < count; ++i) {
                SwfData data0, value0;
                if ((exception = context.PopTwo(out data0, out value0)) != null) {
                    return context.PushUndefinedIfSilent(exception);
                }
                string name0;
                // With ??, Put runs only when the name converted without error; the first failure
                // stops the loop and the partly built object is not pushed.
                if ((exception = data0._ToString(context, out name0) ?? value.Put(context, name0, value0)) != null) {
                    return context.PushUndefinedIfSilent(exception);
                }
            }
            return context.Push(value);
        }
// ReSharper restore RedundantAssignment

    }

}
