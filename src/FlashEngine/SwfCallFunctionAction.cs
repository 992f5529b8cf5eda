/*
 * Runs a script function call. The action pops the function name, then the argument count and the
 * arguments through PopArguments, looks the name up as a variable, and calls the result when it is
 * a function object. Any pop or lookup error goes to PushUndefinedIfSilent, and a name that holds
 * no function pushes undefined.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a function name, an argument count and the arguments, calls the function and pushes its result.</summary>
	internal sealed class SwfCallFunctionAction : SwfAction {

		public SwfCallFunctionAction() { }

		public override string ToString() {
			return "[CallFunction]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.CallFunction; }
		}

		public override SwfData Execute(SwfContext context) {
			string name;
			SwfData[] args = null;
			var error = context.PopString(out name);
			if (error == null)
				error = PopArguments(context, out args);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			SwfData functionData;
			error = context.GetVariable(name, out functionData);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			var function = functionData as SwfData.Function;
			if (function == null)
				return context.PushUndefined();
			// The call's receiver is the target's action object, or null when there is no target.
			// The argument list starts at index 0.
			var callArgs = new CallArgs(new Invocation(null, context.Target == null ? null : context.Target.ActionObject), new InternalArguments(args, 0));
			return function.Call(context, ref callArgs);
		}

		/// <summary>Pops an argument count and that many arguments (the first popped is the first argument).</summary>
		internal static SwfData PopArguments(SwfContext context, out SwfData[] args) {
			double count;
			args = new SwfData[0];
			var error = context.PopDouble(out count);
			if (error != null)
				return error;
			// Counts outside 1 to 65535, including NaN, give no arguments. A fractional count
			// truncates, so 3.7 pops 3 values.
			int n = count > 0 && count < 65536 ? (int)count : 0;
			args = new SwfData[n];
			for (int i = 0; i < n; i++) {
				error = context.Pop(out args[i]);
				if (error != null)
					return error;
			}
			return null;
		}
	}
}
