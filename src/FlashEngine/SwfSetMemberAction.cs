using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a value, a member name and an object and sets the object's member (nothing happens for a primitive).</summary>
	internal sealed class SwfSetMemberAction : SwfAction {

		public SwfSetMemberAction() { }

		public override string ToString() {
			return "[SetMember]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.SetMember; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData value = null, nameData = null, objData = null;
			var error = context.Pop(out value) ?? context.PopTwo(out objData, out nameData);
			string name = null;
			if (error == null)
				error = nameData._ToString(context, out name);
			if (error != null)
				return error;
			var obj = objData as SwfData.Object;
			return obj == null ? null : obj.Put(context, name, value);
		}
	}
}
