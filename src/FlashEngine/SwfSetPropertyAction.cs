/*
 * Sets a display property by number: pops the value, then the index and the target path, and maps
 * the index through SwfGetPropertyAction.Names, so getting and setting agree on which index names
 * which property.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a value, a property index and a target path and sets that display property of the target.</summary>
	internal sealed class SwfSetPropertyAction : SwfAction {

		public SwfSetPropertyAction() { }

		public override string ToString() {
			return "[SetProperty]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.SetProperty; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData value = null, pathData = null, indexData = null;
			// PopTwo fills its first out with the deeper value, so the stack holds the path, then
			// the index, then the value on top.
			var error = context.Pop(out value) ?? context.PopTwo(out pathData, out indexData);
			string path = null;
			int index = 0;
			if (error == null)
				error = pathData._ToString(context, out path);
			if (error == null)
				error = indexData.ToInt32(context, out index);
			if (error != null)
				return error;
			var obj = SwfGetPropertyAction.ResolveTarget(context, path);
			// An unknown target, or an index such as -1 or one past the end of Names, does nothing
			// and reports no error.
			if (obj == null || index < 0 || index >= SwfGetPropertyAction.Names.Length)
				return null;
			return obj.Put(context, SwfGetPropertyAction.Names[index], value);
		}
	}
}
