/*
 * Builds script-defined functions and runs their bodies. Each instance keeps what was captured
 * when it was defined: the environment, the scope chain, the action list, the start index, and one
 * of the two define actions. Call builds a fresh locals object on top of the captured scope chain.
 * It binds this, arguments and the parameters, hands the action range to the context to run, then
 * pushes the result. Which define field is non-null decides the binding path: the DefineFunction
 * path uses only named locals, while the DefineFunction2 path can also place values in registers.
 */
using System.Collections.Generic;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public partial class Function
	{
		/// <summary>
		/// A function defined by script (DefineFunction or DefineFunction2): its body is a run of
		/// actions of the script that defined it, run in a new activation inside the scope chain
		/// and environment of the definition.
		/// </summary>
		public sealed class ActionFunction : Function
		{
			readonly SwfEnvironment environment;
			readonly SwfScopeChain scopeChain;
			readonly List<SwfAction> actionList;
			readonly uint firstActionIndex;
			readonly SwfDefineFunctionAction define;
			readonly SwfDefineFunction2Action define2;

			/// <summary>
			/// Shared by both public constructors. Length is the declared parameter count, or 0
			/// when Parameters is null. A fresh prototype object gets a DontEnum constructor
			/// property pointing back to this function and is stored as this function's DontEnum
			/// prototype.
			/// </summary>
			ActionFunction(SwfEnvironment environment, GlobalObject global, SwfScopeChain scopeChain, List<SwfAction> actionList, uint firstActionIndex, int length)
				: base(global, length)
			{
				this.environment = environment;
				this.scopeChain = scopeChain;
				this.actionList = actionList;
				this.firstActionIndex = firstActionIndex;
				var prototype = new Object(global);
				prototype.AddProperty("constructor", this, PropertyAttributes.DontEnum);
				AddProperty("prototype", prototype, PropertyAttributes.DontEnum);
			}

			/// <summary>
			/// Exactly one of define and define2 is set per instance, and Call tests define for
			/// null to choose its path.
			/// </summary>
			public ActionFunction(SwfEnvironment environment, GlobalObject global, SwfDefineFunctionAction define, SwfScopeChain scopeChain, List<SwfAction> actionList, uint firstActionIndex)
				: this(environment, global, scopeChain, actionList, firstActionIndex, define.Parameters == null ? 0 : define.Parameters.Length)
			{
				this.define = define;
			}

			public ActionFunction(SwfEnvironment environment, GlobalObject global, SwfDefineFunction2Action define, SwfScopeChain scopeChain, List<SwfAction> actionList, uint firstActionIndex)
				: this(environment, global, scopeChain, actionList, firstActionIndex, define.Parameters == null ? 0 : define.Parameters.Length)
			{
				define2 = define;
			}

			public SwfEnvironment Environment => environment;

			public SwfScopeChain ScopeChain => scopeChain;

			/// <summary>
			/// Runs the body: the arguments become local variables (or registers), with this and
			/// arguments; the function's return value is pushed (undefined without one).
			/// </summary>
			public override SwfData Call(SwfContext context, ref CallArgs args)
			{
				var global = context.GlobalObject;
				var locals = new Object(global.ConstructInfo, null, null);
				var arguments = new Array(global);
				// Every argument passed is copied into the arguments array, including any beyond
				// the declared parameters.
				for (int i = 0; i < args.Length; i++) {
					args.Get(context, i, out var value);
					arguments.Elements.Add(value);
				}
				SwfData thisValue = args.Object ?? (SwfData)Undefined.Instance;
				// The new scope's parent is the chain captured at definition, not the caller's, so
				// names in the body resolve where the function was written.
				var local = new SwfScopeChain.LocalScopeChain(locals, scopeChain);
				int count = define != null ? define.ActionCount : define2.ActionCount;
				SwfData result;
				SwfData error;
				if (define != null) {
					locals.AddProperty("this", thisValue, PropertyAttributes.DontEnum);
					locals.AddProperty("arguments", arguments, PropertyAttributes.DontEnum);
					var names = define.Parameters ?? new string[0];
					// Parameters without a matching argument get undefined. For example, with
					// parameters (a, b) and one argument, a gets it and b is undefined.
					for (int i = 0; i < names.Length; i++)
						locals.AddProperty(names[i], arguments.Elements.Count > i ? arguments.Elements[i] : Undefined.Instance, PropertyAttributes.None);
					error = context.Run(environment, local, actionList, (int)firstActionIndex, count, null, out result);
				}
				else {
					// Preloaded values are collected in a fixed order: this, arguments, super,
					// root, parent, global. Register numbers therefore depend on which flags are
					// set; with only PreloadThis and PreloadGlobal, this lands in register 1 and
					// global in register 2. A preload flag wins over its suppress flag, and a
					// preloaded value is not also added as a local.
					var flags = define2.ActionFlags;
					var preload = new List<SwfData>();
					if (flags.PreloadThis)
						preload.Add(thisValue);
					else if (!flags.SuppressThis)
						locals.AddProperty("this", thisValue, PropertyAttributes.DontEnum);
					if (flags.PreloadArguments)
						preload.Add(arguments);
					else if (!flags.SuppressArguments)
						locals.AddProperty("arguments", arguments, PropertyAttributes.DontEnum);
					if (flags.PreloadSuper)
						preload.Add(args.Invocation.Super ?? (SwfData)Undefined.Instance);
					if (flags.PreloadRoot)
						preload.Add(context.RootSprite != null ? (SwfData)context.RootSprite.ActionObject : Undefined.Instance);
					if (flags.PreloadParent) {
						var parent = context.Target == null ? null : context.Target.Parent;
						preload.Add(parent != null ? (SwfData)parent.ActionObject : Undefined.Instance);
					}
					if (flags.PreloadGlobal)
						preload.Add(global);
					var names = define2.Parameters ?? new string[0];
					// A parameter whose register index is 0, or which lies past RegisterIndices,
					// becomes a named local instead.
					var registers = define2.RegisterIndices ?? new byte[0];
					SwfData runResult = Undefined.Instance;
					error = context.RunFunction(environment, local, actionList, (int)firstActionIndex, count, define2.RegisterCount, reg => {
						// The preloaded values take registers 1, 2, ... in the order of the flags.
						for (int i = 0; i < preload.Count; i++)
							reg(i + 1, preload[i]);
						// Parameters are written after the preloads, so a parameter register that
						// equals a preload register overwrites the preloaded value.
						for (int i = 0; i < names.Length; i++) {
							var value = arguments.Elements.Count > i ? arguments.Elements[i] : Undefined.Instance;
							if (i < registers.Length && registers[i] != 0)
								reg(registers[i], value);
							else
								locals.AddProperty(names[i], value, PropertyAttributes.None);
						}
					}, out runResult);
					result = runResult;
				}
				// An error that is neither null nor silent is returned in place of a push;
				// otherwise a null result is pushed as undefined.
				if (!context.ErrorIsNullOrSilent(error))
					return error;
				return context.Push(result ?? Undefined.Instance);
			}
		}
	}
}
