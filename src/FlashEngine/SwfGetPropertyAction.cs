using System;
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>Pops a property index and a target path and pushes that display property of the target.</summary>
	internal sealed class SwfGetPropertyAction : SwfAction {

		public SwfGetPropertyAction() { }

		public override string ToString() {
			return "[GetProperty]";
		}

		public override SwfActionType ActionType {
			get { return SwfActionType.GetProperty; }
		}

		public override SwfData Execute(SwfContext context) {
			SwfData pathData, indexData;
			var error = context.PopTwo(out pathData, out indexData);
			string path = null;
			int index = 0;
			if (error == null)
				error = pathData._ToString(context, out path);
			if (error == null)
				error = indexData.ToInt32(context, out index);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			var obj = ResolveTarget(context, path);
			if (obj == null || index < 0 || index >= Names.Length)
				return context.PushUndefined();
			SwfData value;
			error = obj.Get(context, obj, Names[index], out value, out _);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(value);
		}

		/// <summary>The display properties by index (_x = 0 ... _ymouse = 21).</summary>
		internal static readonly string[] Names = {
			"_x", "_y", "_xscale", "_yscale", "_currentframe", "_totalframes", "_alpha", "_visible", "_width", "_height", "_rotation",
			"_target", "_framesloaded", "_name", "_droptarget", "_url", "_highquality", "_focusrect", "_soundbuftime", "_quality", "_xmouse", "_ymouse"
		};

		/// <summary>The script object a target path names (the current target for an empty path).</summary>
		internal static SwfData.Object ResolveTarget(SwfContext context, string path) {
			if (string.IsNullOrEmpty(path))
				return context.Target == null ? null : context.Target.ActionObject;
			SwfData value;
			if (context.GetData(path, path.Length, out value) != null)
				return null;
			return value as SwfData.Object;
		}
	}
}
