using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	/// <summary>
	/// What a function is called with: the this object (and where super lookups start) and the
	/// argument values.
	/// </summary>
	internal struct CallArgs {
		public readonly Invocation Invocation;
		public readonly InternalArguments Arguments;

		public CallArgs(Invocation invocation, InternalArguments arguments) {
			Invocation = invocation;
			Arguments = arguments;
		}

		/// <summary>The this object; null when the function was called without one.</summary>
		public SwfData.Object Object {
			get { return Invocation.This; }
		}

		/// <summary>The number of arguments.</summary>
		public int Length {
			get { return Arguments.Count; }
		}

		/// <summary>The argument at index; undefined past the end.</summary>
		public SwfData Get(SwfContext context, uint index, out SwfData value) {
			return Get(context, index > int.MaxValue ? int.MaxValue : (int)index, out value);
		}

		/// <summary>The argument at index; undefined past the end.</summary>
		public SwfData Get(SwfContext context, int index, out SwfData value) {
			value = Arguments.Get(index);
			return null;
		}
	}
}
