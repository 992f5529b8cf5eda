/*
 * Carries out Delete: it pops a target and a name, deletes that property of the target and pushes
 * the result of the delete.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDeleteAction : SwfAction {
        public SwfDeleteAction() { }

        public override string ToString() {
            return "Delete";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.Delete; }
        }

        public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
            SwfData res;
            SwfData target, nameData;

            res = context.PopTwo(out target, out nameData);
            if (res != null) {
                return context.PushUndefinedIfSilent(res);
            }

            // A target that is neither an object nor undefined pushes true without deleting
            // anything. An undefined target falls back to the global object, so the name is
            // deleted there.
            SwfData.Object actionObj = target as SwfData.Object;
            if (actionObj == null) {
                if (target != SwfData.Undefined.Instance) {
                    return context.Push(true);
                }
                actionObj = context.GlobalObject;
            }

            string name;

            // Converting the name can run script code (valueOf or toString). For a non-object
            // target other than undefined this never happens, because the method returns above. A
            // conversion error is handled like a pop error.
            res = nameData._ToString(context, out name);
            if (res != null) {
                return context.PushUndefinedIfSilent(res);
            }

            return context.Push(actionObj.Delete(name));
        }
    }
}
