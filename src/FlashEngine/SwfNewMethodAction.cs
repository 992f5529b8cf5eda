/*
 * Pops the method name, then the object, then the arguments; the constructor is the object itself
 * when the name is undefined or an empty string, otherwise the value read from the object under
 * that name, and it is then run with New on the popped arguments.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a method name, an object, an argument count and the arguments, and pushes the object the object's method makes as a constructor (the object itself when the name is empty).</summary>
	internal sealed class SwfNewMethodAction : SwfAction {

		public SwfNewMethodAction() { }

		public override string ToString() {
			return "[NewMethod]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.NewMethod; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData nameData = null, objData = null;
			SwfData[] args = null;
			// The ?? stops at the first failed pop, so objData stays null then.
			var error = context.Pop(out nameData) ?? context.Pop(out objData);
			if (error == null)
				error = SwfCallFunctionAction.PopArguments(context, out args);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			var obj = objData as SwfData.Object;
			SwfData.Function constructor = null;
			if (nameData == SwfData.Undefined.Instance || (nameData is SwfData.String && ((SwfData.String)nameData).Value.Length == 0)) {
				constructor = obj as SwfData.Function;
			}
			else if (obj != null) {
				string name;
				// A name that is not a string, such as a number, is converted here.
				error = nameData._ToString(context, out name);
				SwfData value = null;
				if (error == null)
					error = obj.Get(context, obj, name, out value, out _);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				constructor = value as SwfData.Function;
			}
			// Also reached when objData is not an object and the name is non-empty, since neither
			// branch sets a constructor.
			if (constructor == null)
				return context.NewTypeErrorInNew(true, "NewMethod");
			var callArgs = new CallArgs(new Invocation(null, null), new InternalArguments(args, 0));
			return constructor.New(context, ref callArgs);
		}
	}
}
