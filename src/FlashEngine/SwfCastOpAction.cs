/*
 * Runs a cast. The action pops the constructor and the value, asks the constructor's HasInstance
 * about the value, and pushes either the value or null. Errors from the pop or from HasInstance go
 * through PushUndefinedIfSilent.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops an object and a constructor and pushes the object when it is an instance of the constructor, null otherwise.</summary>
	internal sealed class SwfCastOpAction : SwfAction {

		public SwfCastOpAction() { }

		public override string ToString() {
			return "[CastOp]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.CastOp; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData constructorData, value;
			var error = context.PopTwo(out constructorData, out value);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			var constructor = constructorData as SwfData.Function;
			// A non-function constructor gives a type error instead of a null result.
			if (constructor == null)
				return context.NewTypeErrorIn(true, "CastOp expects a constructor function");
			bool result;
			error = constructor.HasInstance(context, value, out result);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(result ? value : SwfData.Null.Instance);
		}
	}
}
