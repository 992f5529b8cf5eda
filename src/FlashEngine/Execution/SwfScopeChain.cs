using System.Collections.Generic;

namespace WebAlvetor.FlashEngine.Execution {
	/// <summary>
	/// The objects a name is looked up in before the timeline and the global object, innermost
	/// first: with-objects and function activations.
	/// </summary>
	internal class SwfScopeChain {
		private readonly SwfData.Object scope;
		private readonly SwfScopeChain parent;

		public SwfScopeChain(SwfData.Object scope, SwfScopeChain parent) {
			this.scope = scope;
			this.parent = parent;
		}

		/// <summary>The innermost object.</summary>
		public SwfData.Object Scope {
			get { return scope; }
		}

		public SwfScopeChain Parent {
			get { return parent; }
		}

		/// <summary>A chain with a sprite's script object added innermost.</summary>
		public SwfScopeChain NewSpriteScopeChain(SwfData.Object spriteObject) {
			return new SwfScopeChain(spriteObject, this);
		}

		/// <summary>
		/// A function activation: the object holding the function's arguments and local
		/// variables; it also remembers the functions defined in it, so a definition run again in
		/// the same activation gives the same function object.
		/// </summary>
		internal sealed class LocalScopeChain : SwfScopeChain {
			private readonly Dictionary<SwfAction, SwfData.Function> functions = new Dictionary<SwfAction, SwfData.Function>();

			public LocalScopeChain(SwfData.Object locals, SwfScopeChain parent) : base(locals, parent) {
			}

			public void AddFunction(SwfAction action, SwfData.Function function) {
				functions[action] = function;
			}

			public SwfData.Function FindFunction(SwfAction action) {
				SwfData.Function function;
				return functions.TryGetValue(action, out function) ? function : null;
			}
		}
	}
}
