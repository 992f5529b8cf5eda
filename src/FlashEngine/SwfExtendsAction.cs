/*
 * Links two constructor functions. A new object is made whose prototype is the superclass's
 * prototype, the superclass is recorded on it under __constructor__, and it becomes the subclass's
 * prototype property.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a superclass and a subclass constructor and makes the subclass's prototype inherit from the superclass's prototype.</summary>
	internal sealed class SwfExtendsAction : SwfAction {

		public SwfExtendsAction() { }

		public override string ToString() {
			return "[Extends]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Extends; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData subData, superData;
			var error = context.PopTwo(out subData, out superData);
			if (error != null)
				return error;
			var sub = subData as SwfData.Function;
			var super = superData as SwfData.Function;
			// If either operand is not a function, a type error is raised and nothing is changed.
			if (sub == null || super == null)
				return context.NewTypeErrorIn(false, "Extends expects two constructor functions");
			SwfData superPrototype;
			error = super.Get(context, super, "prototype", out superPrototype, out _);
			if (error != null)
				return error;
			var prototype = new SwfData.Object(context.GlobalObject);
			// A superclass prototype that is not an object leaves the new prototype with no chain.
			prototype.Prototype = superPrototype as SwfData.Object;
			// Marked DontEnum so that __constructor__ stays out of enumeration.
			prototype.AddProperty("__constructor__", super, SwfData.Object.PropertyAttributes.DontEnum);
			// The result of Put is returned, so a failed write becomes the action's error.
			return sub.Put(context, "prototype", prototype);
		}
	}
}
