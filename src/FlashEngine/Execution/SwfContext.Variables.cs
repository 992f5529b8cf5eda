namespace WebAlvetor.FlashEngine.Execution {
	internal sealed partial class SwfContext {
		/// <summary>The object the running timeline's variables live on.</summary>
		private SwfData.Object TimelineObject {
			get {
				if (environment != null && environment.Object != null)
					return environment.Object;
				if (target != null && target.ActionObject != null)
					return target.ActionObject;
				return global;
			}
		}

		private static bool IsPath(string name) {
			return name.IndexOf('/') >= 0 || name.IndexOf(':') >= 0 || name.IndexOf('.') > 0;
		}

		/// <summary>
		/// A name of the scope: the scope chain (innermost first), then the timeline, then the
		/// global object; with the special names this, _root, _global, _parent and _levelN.
		/// </summary>
		public SwfData GetVariable(string name, out SwfData value) {
			if (IsPath(name)) {
				int last = name.LastIndexOfAny(new[] { '/', ':', '.' });
				var error = GetData(name, last, out var parent);
				if (error != null) {
					value = SwfData.Undefined.Instance;
					return error;
				}
				var obj = parent as SwfData.Object;
				if (obj == null) {
					value = SwfData.Undefined.Instance;
					return null;
				}
				return obj.Get(this, obj, name.Substring(last + 1), out value, out _);
			}
			if (TryGetSpecial(name, out value))
				return null;
			for (var chain = scopeChain; chain != null; chain = chain.Parent) {
				var scope = chain.Scope;
				if (scope != null && scope.HasProperty(name))
					return scope.Get(this, scope, name, out value, out _);
			}
			var timeline = TimelineObject;
			if (timeline.HasProperty(name))
				return timeline.Get(this, timeline, name, out value, out _);
			return global.Get(this, global, name, out value, out _);
		}

		private bool TryGetSpecial(string name, out SwfData value) {
			var comparer = global.IdentifierComparer;
			value = null;
			if (comparer.Equals(name, "this")) {
				for (var chain = scopeChain; chain != null; chain = chain.Parent) {
					if (chain is SwfScopeChain.LocalScopeChain && chain.Scope.HasOwnProperty("this")) {
						chain.Scope.Get(this, chain.Scope, "this", out value, out _);
						return true;
					}
				}
				value = TimelineObject;
				return true;
			}
			if (comparer.Equals(name, "_root") || comparer.Equals(name, "_level0")) {
				value = RootSprite != null && RootSprite.ActionObject != null ? (SwfData)RootSprite.ActionObject : SwfData.Undefined.Instance;
				return true;
			}
			if (comparer.Equals(name, "_global")) {
				value = global;
				return true;
			}
			if (comparer.Equals(name, "_parent")) {
				var parent = target == null ? null : target.Parent;
				value = parent != null && parent.ActionObject != null ? (SwfData)parent.ActionObject : SwfData.Undefined.Instance;
				return true;
			}
			return false;
		}

		/// <summary>Sets a variable: where the scope chain has it, or else on the timeline.</summary>
		public SwfData SetVariable(string name, SwfData value) {
			if (IsPath(name)) {
				int last = name.LastIndexOfAny(new[] { '/', ':', '.' });
				var error = GetData(name, last, out var parent);
				if (error != null)
					return error;
				var obj = parent as SwfData.Object;
				return obj == null ? null : obj.Put(this, name.Substring(last + 1), value);
			}
			for (var chain = scopeChain; chain != null; chain = chain.Parent) {
				var scope = chain.Scope;
				if (scope != null && scope.HasProperty(name))
					return scope.Put(this, name, value);
			}
			return TimelineObject.Put(this, name, value);
		}

		/// <summary>SetVariable for a text value, giving the value set.</summary>
		public SwfData SetData(string name, string text, out SwfData value) {
			value = new SwfData.String(text);
			return SetVariable(name, value);
		}

		/// <summary>Declares a variable in the innermost function (or on the timeline outside functions).</summary>
		public SwfData DefineLocalVariable(string name, SwfData value) {
			var local = GetScopeChainForFunctionDefinition();
			var scope = local != null ? local.Scope : TimelineObject;
			return scope.DefineLocalVariable(this, name, value);
		}

		/// <summary>Deletes a variable from the first scope that has it; true when one was deleted.</summary>
		public bool DeleteVariable(string name) {
			for (var chain = scopeChain; chain != null; chain = chain.Parent) {
				var scope = chain.Scope;
				if (scope != null && scope.HasOwnProperty(name))
					return scope.Delete(name);
			}
			var timeline = TimelineObject;
			if (timeline.HasOwnProperty(name))
				return timeline.Delete(name);
			return global.Delete(name);
		}

		/// <summary>
		/// The object a path names up to index (exclusive): segments separated by '/', '.' or ':',
		/// a leading '/' starting at the root, "..", "_parent" and "_root" as in clip paths.
		/// </summary>
		public SwfData GetData(string path, int index, out SwfData value) {
			value = SwfData.Undefined.Instance;
			if (index < 0)
				index = path.Length;
			var text = path.Substring(0, index);
			SwfData current;
			int pos = 0;
			if (text.StartsWith("/", System.StringComparison.Ordinal)) {
				current = RootSprite != null ? (SwfData)RootSprite.ActionObject : global;
				pos = 1;
			}
			else {
				current = TimelineObject;
			}
			bool first = pos == 0;
			foreach (var segment in text.Substring(pos).Split('/', '.', ':')) {
				if (segment.Length == 0)
					continue;
				if (segment == "..") {
					var obj = current as SwfData.Object;
					var parent = obj != null && obj.DisplayObject != null ? obj.DisplayObject.Parent : null;
					current = parent != null ? (SwfData)parent.ActionObject : SwfData.Undefined.Instance;
					first = false;
					continue;
				}
				SwfData next;
				SwfData error;
				if (first)
					error = GetVariable(segment, out next);
				else {
					var obj = current as SwfData.Object;
					if (obj == null)
						return null;
					error = obj.Get(this, obj, segment, out next, out _);
				}
				if (error != null)
					return error;
				current = next;
				first = false;
			}
			value = current;
			return null;
		}

		/// <summary>
		/// For a name with a path, the object of its last segment's parent and the separator before
		/// the segment; a plain name gives a null parent.
		/// </summary>
		public SwfData GetDataParent(string name, out SwfData parent, out char separator) {
			int last = name.LastIndexOfAny(new[] { '/', ':', '.' });
			if (last < 0) {
				parent = null;
				separator = '\0';
				return null;
			}
			separator = name[last];
			return GetData(name, last, out parent);
		}

		/// <summary>The display object a clip path names up to index.</summary>
		public SwfDisplayObject GetDisplayObject(string path, int index) {
			if (GetData(path, index, out var value) != null)
				return null;
			var obj = value as SwfData.Object;
			return obj == null ? null : obj.DisplayObject;
		}
	}
}
