using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a variable name and pushes null followed by the enumerable member names of the object it holds (for..in).</summary>
	internal sealed class SwfEnumerateAction : SwfAction {

		public SwfEnumerateAction() { }

		public override string ToString() {
			return "[Enumerate]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.Enumerate; }
		}

		public override SwfData Execute(SwfContext context) {
			string name;
			var error = context.PopString(out name);
			if (error != null)
				return error;
			SwfData value;
			error = context.GetVariable(name, out value);
			if (error != null)
				return error;
			return PushNames(context, value as SwfData.Object);
		}

		/// <summary>Pushes null and then the enumerable names of the object and its prototypes.</summary>
		internal static SwfData PushNames(SwfContext context, SwfData.Object obj) {
			var error = context.Push(SwfData.Null.Instance);
			if (error != null || obj == null)
				return error;
			var seen = new HashSet<string>(obj.IdentifierComparer);
			for (var o = obj; o != null; o = o.Prototype) {
				foreach (var name in o.AllOwnEnumerableKeys) {
					if (seen.Add(name)) {
						error = context.Push(name);
						if (error != null)
							return error;
					}
				}
			}
			return null;
		}
	}
}
