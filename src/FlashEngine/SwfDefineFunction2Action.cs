using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// DefineFunction2: defines a function whose arguments and this, arguments, super, _root,
	/// _parent and _global can be put straight into registers.
	/// </summary>
	internal sealed class SwfDefineFunction2Action : SwfAction {
		public string FunctionName;
		public string[] Parameters;
		/// <summary>The register of each parameter (0: none, the parameter is a local variable).</summary>
		public byte[] RegisterIndices;
		public byte RegisterCount;
		public SwfDefineFunction2ActionFlags ActionFlags;
		public ushort ActionCount;

		public SwfDefineFunction2Action() { }

		public bool ReadActionArray(ushort count) {
			ActionCount = count;
			return true;
		}

		public override string ToString() {
			return "DefineFunction2 " + ActionCount + " :: " + FunctionName + "(" + string.Join(", ", Parameters ?? new string[0]) + ")";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.DefineFunction2; }
		}

		public override SwfData Execute(SwfContext context) {
			uint firstActionIndex = context.ActionIndex;
			var res = context.Jump(ActionCount);
			if (res != null)
				return context.PushUndefinedIfSilent(res);
			var function = new SwfData.Function.ActionFunction(context.Environment, context.GlobalObject, this, context.ScopeChain, context.ActionList, firstActionIndex);
			if (!string.IsNullOrEmpty(FunctionName))
				return context.DefineLocalVariable(FunctionName, function);
			return context.Push(function);
		}
	}
}
