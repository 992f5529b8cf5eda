/*
 * Runs GetMember: takes the object and the member name from the stack, turns the name into a
 * string, boxes a primitive object and pushes the member's value.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a member name and an object and pushes the object's member (a primitive is boxed first).</summary>
	internal sealed class SwfGetMemberAction : SwfAction {

		public SwfGetMemberAction() { }

		public override string ToString() {
			return "[GetMember]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.GetMember; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData objData, nameData;
			var error = context.PopTwo(out objData, out nameData);
			string name = null;
			if (error == null)
				error = nameData._ToString(context, out name);
			// A pop or name-conversion error goes to PushUndefinedIfSilent, and its result becomes
			// the action's result.
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// Undefined or null objects are never boxed or looked up; they push undefined.
			if (objData == SwfData.Undefined.Instance || objData == SwfData.Null.Instance)
				return context.PushUndefined();
			SwfData.Object obj;
			error = objData.ToObject(context.GlobalObject, out obj);
			SwfData value = null;
			if (error == null)
				error = obj.Get(context, obj, name, out value, out _);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(value);
		}
	}
}
