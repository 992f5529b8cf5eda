/*
 * Implements CallMethod. It pops the method name, the target object and the arguments, resolves a
 * function from them, calls it and returns whatever the call returns. Pop and conversion errors go
 * to PushUndefinedIfSilent, while a missing object or a value that is not a function raises a type
 * error.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a method name, an object, an argument count and the arguments, calls the method on the object and pushes its result; an empty or undefined name calls the object itself.</summary>
	internal sealed class SwfCallMethodAction : SwfAction {

		public SwfCallMethodAction() { }

		public override string ToString() {
			return "[CallMethod]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.CallMethod; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData nameData = null, objData = null;
			SwfData[] args = null;
			// The name is on top of the stack, with the object below it, followed by the arguments
			// read by SwfCallFunctionAction.PopArguments.
			var error = context.Pop(out nameData) ?? context.Pop(out objData);
			if (error == null)
				error = SwfCallFunctionAction.PopArguments(context, out args);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			SwfData.Object obj = null;
			// Undefined and null are never converted, so obj stays null for them.
			if (objData != SwfData.Undefined.Instance && objData != SwfData.Null.Instance)
				objData.ToObject(context.GlobalObject, out obj);
			SwfData.Function function;
			SwfData.Object thisObject = obj;
			SwfData.Object super = null;
			// An undefined or empty name calls obj itself as the function, with no this object.
			if (nameData == SwfData.Undefined.Instance || (nameData is SwfData.String && ((SwfData.String)nameData).Value.Length == 0)) {
				function = obj as SwfData.Function;
				thisObject = null;
			}
			else {
				string name;
				error = nameData._ToString(context, out name);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// A named method on undefined or null cannot be looked up, so it raises a type
				// error.
				if (obj == null)
					return context.NewTypeErrorIn(true, "CallMethod on undefined");
				SwfData functionData;
				SwfData.Object holder;
				error = obj.Get(context, obj, name, out functionData, out holder);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				function = functionData as SwfData.Function;
				// super is the prototype of the object where the property was found, which need
				// not be obj itself.
				super = holder == null ? null : holder.Prototype;
			}
			if (function == null)
				return context.NewTypeErrorIn(true, "CallMethod expects a function");
			// The arguments are passed through starting at index 0.
			var callArgs = new CallArgs(new Invocation(super, thisObject), new InternalArguments(args, 0));
			return function.Call(context, ref callArgs);
		}
	}
}
