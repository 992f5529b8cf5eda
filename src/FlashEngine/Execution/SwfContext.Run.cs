using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine.Execution {
	internal sealed partial class SwfContext {
		/// <summary>A piece of work run in another environment and scope (see Run).</summary>
		public delegate SwfData RunMethod(out SwfData value);

		private List<SwfAction> actionList;
		private uint actionIndex;
		private uint actionEnd;
		private SwfEnvironment environment;
		private SwfScopeChain scopeChain;
		private SwfData[] registers = new SwfData[4];
		private bool returning;
		private SwfData returnValue;
		private SwfSprite target;
		private readonly KeyValueList<SwfDisplayObject, SwfClipEventActions> childList = new KeyValueList<SwfDisplayObject, SwfClipEventActions>();
		private readonly List<SwfSpriteActions> spriteActionsList = new List<SwfSpriteActions>();
		private readonly List<SwfData> unhandled = new List<SwfData>();

		private readonly DateTime startTime = DateTime.UtcNow;

		/// <summary>When the context (the movie) started, for getTimer.</summary>
		public DateTime StartTime {
			get { return startTime; }
		}

		/// <summary>The clip the actions act on (tell target); its timeline variables are in scope.</summary>
		public SwfSprite Target {
			get { return target; }
			set { target = value; }
		}

		/// <summary>The actions being run.</summary>
		public List<SwfAction> ActionList {
			get { return actionList; }
		}

		/// <summary>The index of the next action to run.</summary>
		public uint ActionIndex {
			get { return actionIndex; }
		}

		public SwfEnvironment Environment {
			get { return environment; }
		}

		public SwfScopeChain ScopeChain {
			get { return scopeChain; }
		}

		/// <summary>The display objects whose clip events follow a frame, with their clip scripts.</summary>
		public KeyValueList<SwfDisplayObject, SwfClipEventActions> ChildList {
			get { return childList; }
		}

		/// <summary>What the timelines did in the current frame.</summary>
		public List<SwfSpriteActions> SpriteActionsList {
			get { return spriteActionsList; }
		}

		/// <summary>The errors scripts threw that nothing caught.</summary>
		public IList<SwfData> UnhandledExceptions {
			get { return unhandled; }
		}

		/// <summary>Records an error no script caught; the movie goes on.</summary>
		public void LogUnhandledException(SwfData error) {
			unhandled.Add(error);
			string text;
			if (error != null && error._ToString(this, out text) == null)
				Trace(text);
		}

		/// <summary>The activation a function defined now belongs to (null outside functions).</summary>
		public SwfScopeChain.LocalScopeChain GetScopeChainForFunctionDefinition() {
			for (var chain = scopeChain; chain != null; chain = chain.Parent) {
				var local = chain as SwfScopeChain.LocalScopeChain;
				if (local != null)
					return local;
			}
			return null;
		}

		/// <summary>Runs the actions of a frame script with a sprite as target and environment.</summary>
		public SwfData RunActions(SwfSprite sprite, List<SwfAction> actions) {
			var oldTarget = target;
			target = sprite;
			try {
				return Run(new SwfEnvironment(sprite), null, actions, 0, actions.Count, null, out _);
			}
			finally {
				target = oldTarget;
			}
		}

		/// <summary>
		/// Runs work in an environment and scope chain, then puts the old ones back: the actions
		/// from start for count actions (with registers of its own), or, with no actions, the body.
		/// </summary>
		public SwfData Run(SwfEnvironment env, SwfScopeChain scope, List<SwfAction> actions, int start, int count, RunMethod body) {
			return Run(env, scope, actions, start, count, body, out _);
		}

		internal SwfData Run(SwfEnvironment env, SwfScopeChain scope, List<SwfAction> actions, int start, int count, RunMethod body, out SwfData result) {
			return RunFunction(env, scope, actions, start, count, 4, null, body, out result);
		}

		/// <summary>Runs a function body with registerCount registers, which init fills first.</summary>
		internal SwfData RunFunction(SwfEnvironment env, SwfScopeChain scope, List<SwfAction> actions, int start, int count, int registerCount, Action<Action<int, SwfData>> init, out SwfData result) {
			return RunFunction(env, scope, actions, start, count, registerCount, init, null, out result);
		}

		private SwfData RunFunction(SwfEnvironment env, SwfScopeChain scope, List<SwfAction> actions, int start, int count, int registerCount, Action<Action<int, SwfData>> init, RunMethod body, out SwfData result) {
			var oldList = actionList;
			var oldIndex = actionIndex;
			var oldEnd = actionEnd;
			var oldEnv = environment;
			var oldScope = scopeChain;
			var oldRegisters = registers;
			var oldReturning = returning;
			var oldReturnValue = returnValue;
			environment = env;
			scopeChain = scope;
			result = SwfData.Undefined.Instance;
			try {
				if (actions == null)
					return body == null ? null : body(out result);
				actionList = actions;
				actionIndex = (uint)start;
				actionEnd = (uint)Math.Min(actions.Count, start + count);
				registers = new SwfData[Math.Max(4, registerCount)];
				if (init != null)
					init((index, value) => SetRegister(index, value));
				returning = false;
				returnValue = null;
				var error = Execute(actionEnd);
				if (returnValue != null)
					result = returnValue;
				return error;
			}
			finally {
				actionList = oldList;
				actionIndex = oldIndex;
				actionEnd = oldEnd;
				environment = oldEnv;
				scopeChain = oldScope;
				registers = oldRegisters;
				returning = oldReturning;
				returnValue = oldReturnValue;
			}
		}

		/// <summary>
		/// Runs actions until the index reaches end, a return or an error that is not silent (which
		/// is given back: a thrown value).
		/// </summary>
		private SwfData Execute(uint end) {
			while (actionIndex < end && !returning) {
				var action = actionList[(int)actionIndex++];
				var error = action.Execute(this);
				if (error != null && !(error is SwfData.SwfSilentError))
					return error;
			}
			return null;
		}

		public SwfData GetRegister(int index, out SwfData value) {
			value = index < registers.Length ? registers[index] ?? SwfData.Undefined.Instance : SwfData.Undefined.Instance;
			return null;
		}

		public SwfData SetRegister(int index, SwfData value) {
			if (index < registers.Length)
				registers[index] = value;
			return null;
		}

		/// <summary>Ends the running function with a value.</summary>
		public SwfData Return(SwfData value) {
			returnValue = value;
			returning = true;
			return null;
		}

		/// <summary>Skips count actions forward (backward when negative).</summary>
		public SwfData Jump(int count) {
			long index = actionIndex + (long)count;
			if (index < 0 || actionList == null || index > actionList.Count)
				return NewTypeErrorIn(false, "Jump out of the script");
			actionIndex = (uint)index;
			return null;
		}

		/// <summary>Throws a value: it goes back up as the error of the actions running.</summary>
		public SwfData Throw(SwfData value) {
			return value ?? SwfData.Undefined.Instance;
		}

		/// <summary>Runs the next count actions with obj innermost in the scope chain.</summary>
		public SwfData With(SwfData.Object obj, ushort count) {
			var oldScope = scopeChain;
			scopeChain = new SwfScopeChain(obj, scopeChain);
			try {
				uint end = (uint)Math.Min(actionList.Count, actionIndex + count);
				var error = Execute(end);
				if (!returning)
					actionIndex = end;
				return error;
			}
			finally {
				scopeChain = oldScope;
			}
		}

		/// <summary>
		/// try/catch/finally: runs the try block; an error thrown in it runs the catch block with
		/// the value in a register or variable; the finally block runs in any case.
		/// </summary>
		public SwfData Try(SwfTryAction action) {
			uint tryEnd = (uint)Math.Min(actionList.Count, actionIndex + action.TryActionCount);
			uint catchEnd = (uint)Math.Min(actionList.Count, tryEnd + action.CatchActionCount);
			uint finallyEnd = (uint)Math.Min(actionList.Count, catchEnd + action.FinallyActionCount);
			var error = Execute(tryEnd);
			if (error != null && !returning && action.ActionFlags.HasCatch) {
				if (action.ActionFlags.CatchInRegister)
					SetRegister(action.CatchRegisterIndex, error);
				else
					DefineLocalVariable(action.CatchParameter, error);
				actionIndex = tryEnd;
				error = Execute(catchEnd);
			}
			if (action.ActionFlags.HasFinally) {
				bool wasReturning = returning;
				returning = false;
				actionIndex = catchEnd;
				var finallyError = Execute(finallyEnd);
				returning |= wasReturning;
				error = finallyError ?? error;
			}
			if (!returning)
				actionIndex = finallyEnd;
			return error;
		}

		#region stack

		public SwfData Peek(out SwfData value) {
			value = stack.Count == 0 ? SwfData.Undefined.Instance : stack[stack.Count - 1];
			return null;
		}

		public SwfData SetTop(SwfData value) {
			if (stack.Count == 0)
				return Push(value);
			stack[stack.Count - 1] = value;
			return null;
		}

		public SwfData SetTop(double value) {
			return SetTop(new SwfData.Double(value));
		}

		public SwfData SetTop(string value) {
			return SetTop(new SwfData.String(value));
		}

		/// <summary>For a silent error puts undefined in place of the top value; any error is handed back.</summary>
		public SwfData SetTopToUndefinedIfSilent(SwfData error) {
			if (error is SwfData.SwfSilentError)
				return SetTop(SwfData.Undefined.Instance) ?? error;
			return error;
		}

		public SwfData PopString(out string value) {
			Pop(out var data);
			return data._ToString(this, out value);
		}

		public SwfData PopBoolean(out bool value) {
			Pop(out var data);
			value = data.ToBoolean();
			return null;
		}

		/// <summary>
		/// Pops two values and makes them primitive (objects through valueOf, or toString for a
		/// String hint): b is the top value, a the one below.
		/// </summary>
		public SwfData PopTwoPrimitive(out SwfData.Primitive a, out SwfData.Primitive b, SwfDataType hint, string message) {
			PopTwo(out var x, out var y);
			a = null;
			b = null;
			return x.ToPrimitive(this, hint, out a) ?? y.ToPrimitive(this, hint, out b);
		}

		public SwfData PopTwoPrimitive(out SwfData.Primitive a, out SwfData.Primitive b, string message) {
			return PopTwoPrimitive(out a, out b, SwfDataType.Number, message);
		}

		#endregion

		public SwfData NewNotImplementedError(bool pushUndefined, SwfAction action) {
			return global.NewNotImplementedError(pushUndefined ? this : null, action);
		}
	}
}
