/*
 * Runs the new-object action. It pops a constructor name, then its arguments, and looks the name
 * up as a variable. If the variable holds a function, the action returns what calling it as a
 * constructor gives.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a constructor name, an argument count and the arguments, and pushes the object the constructor makes.</summary>
	internal sealed class SwfNewObjectAction : SwfAction {

		public SwfNewObjectAction() { }

		public override string ToString() {
			return "[NewObject]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.NewObject; }
		}

		public override SwfData Execute(SwfContext context) {
			string name;
			SwfData[] args = null;
			var error = context.PopString(out name);
			if (error == null)
				error = SwfCallFunctionAction.PopArguments(context, out args);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			SwfData constructorData;
			error = context.GetVariable(name, out constructorData);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			var constructor = constructorData as SwfData.Function;
			// A name bound to anything but a function gives a type error instead of a call.
			if (constructor == null)
				return context.NewTypeErrorInNew(true, name);
			var callArgs = new CallArgs(new Invocation(null, null), new InternalArguments(args, 0));
			return constructor.New(context, ref callArgs);
		}
	}
}
