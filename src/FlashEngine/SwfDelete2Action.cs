/*
 * Carries out Delete2: it pops a path string, deletes the variable or property the path names and
 * pushes the result of that delete.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
    internal sealed class SwfDelete2Action : SwfAction {
        public SwfDelete2Action() { }

        public override string ToString() {
            return "Delete2";
        }

        public override SwfActionType ActionType {
            get { return SwfActionType.Delete2; }
        }

        public override SwfData Execute(WebAlvetor.FlashEngine.Execution.SwfContext context) {
            SwfData res;
            string v;

            res = context.PopString(out v);
            if (res != null) {
                return context.PushUndefinedIfSilent(res);
            }

            // A colon splits a target path: the part before the last colon resolves to the owner
            // and the part after it is the name, so for "a:b" index is 1 and "b" is deleted.
            int index = v.LastIndexOf(':');
            if (index < 0) {
                char ch;
                SwfData actionParent;
                // Without a colon, GetDataParent finds the owner and the separator it split at; no
                // owner means a plain variable, which DeleteVariable removes from the scope.
                res = context.GetDataParent(v, out actionParent, out ch);
                if (res != null) {
                    return context.PushUndefinedIfSilent(res);
                }

                if (actionParent == null) {
                    return context.Push(context.DeleteVariable(v));
                }

                // An owner that is not an object has no property to delete, and true is pushed.
                SwfData.Object actionObj = actionParent as SwfData.Object;
                if (actionObj == null) {
                    return context.Push(true);
                }
                // The name is whatever follows the last occurrence of the separator ch in the
                // path.
                return context.Push(actionObj.Delete(v.Substring(v.LastIndexOf(ch) + 1)));
            } else {
                SwfData actionParent;
                res = context.GetData(v, index, out actionParent);
                if (res != null) {
                    return context.PushUndefinedIfSilent(res);
                }

                SwfData.Object actionObj = actionParent as SwfData.Object;
                if (actionObj == null) {
                    return context.Push(true);
                }
                return context.Push(actionObj.Delete(v.Substring(index + 1)));
            }
        }
    }
}
