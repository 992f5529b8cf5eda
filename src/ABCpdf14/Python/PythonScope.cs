/*
 * Exposes a Python module to .NET code: named variables can be tested, removed, set and read as
 * .NET types, expressions can be evaluated and statements run. The variable and Eval methods first
 * reject a module whose Reference is null with ObjectDisposedException. Methods that take a name
 * then check it with PythonCore.IdentifierIsOK before handing the work to PythonCore. Errors from
 * the Python side come back through out parameters and are thrown here. Each evaluation result is
 * a NewReference that is released in a finally block, whether conversion succeeds or not.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.PythonCore;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Python {
	/// <summary>
	/// Pairs a module with the runtime that created it; AutoInitializeRuntime compares this
	/// runtime's environment with its own before using the module.
	/// </summary>
	public sealed class PythonScope : IDisposable {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		PythonRuntime runtime;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal readonly PyModule Module;

		internal PythonScope(PythonRuntime runtime, PyModule module) {
			this.runtime = runtime;
			this.Module = module;
		}

		/// <summary>
		/// Disposes the module only; the owning runtime and its GIL state stay as they are.
		/// </summary>
		public void Dispose() {
			Module?.Dispose();
		}

		public PythonRuntime Runtime => runtime;

		public bool Contains(string name) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			// A null name raises ArgumentNullException, and any other name IdentifierIsOK rejects
			// raises ArgumentException; every name-taking method below opens with the same two
			// checks.
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			return PythonCore.Contains(Module, name);
		}

		public void Remove(string name) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			PythonCore.Remove(Module, name);
		}

		/// <summary>
		/// The SetValue overloads differ only in the .NET type passed to PythonCore.SetValue; the
		/// ulong ones are marked non-CLS-compliant because ulong is not a CLS type.
		/// </summary>
		public void SetValue(string name, string value) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			PythonCore.SetValue(Module, name, value);
		}
		public void SetValue(string name, bool value) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			PythonCore.SetValue(Module, name, value);
		}
		public void SetValue(string name, int value) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			PythonCore.SetValue(Module, name, value);
		}
		public void SetValue(string name, long value) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			PythonCore.SetValue(Module, name, value);
		}
		[CLSCompliant(false)]
		public void SetValue(string name, ulong value) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			PythonCore.SetValue(Module, name, value);
		}
		public void SetValue(string name, double value) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			PythonCore.SetValue(Module, name, value);
		}

		/// <summary>
		/// Each getter receives any failure from PythonCore through err and throws it, so a value
		/// is returned only when err is null.
		/// </summary>
		public string? GetStringValue(string name) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			string? res = PythonCore.GetStringValue(Module, name, out Exception? err);
			if (err != null) throw err;
			return res;
		}
		public bool GetBooleanValue(string name) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			bool res = PythonCore.GetBoolValue(Module, name, out Exception? err);
			if (err != null) throw err;
			return res;
		}
		public int GetInt32Value(string name) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			int res = PythonCore.GetInt32Value(Module, name, out Exception? err);
			if (err != null) throw err;
			return res;
		}
		public long GetInt64Value(string name) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			long res = PythonCore.GetInt64Value(Module, name, out Exception? err);
			if (err != null) throw err;
			return res;
		}
		[CLSCompliant(false)]
		public ulong GetUInt64Value(string name) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			ulong res = PythonCore.GetUInt64Value(Module, name, out Exception? err);
			if (err != null) throw err;
			return res;
		}
		public double GetDoubleValue(string name) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			double res = PythonCore.GetDoubleValue(Module, name, out Exception? err);
			if (err != null) throw err;
			return res;
		}

		/// <summary>
		/// Evaluates expr in evalScope, or in this scope when evalScope is null, and stores the
		/// result under name here. For example, with another scope as evalScope, names inside expr
		/// resolve in that scope but the value lands in this one. The evaluated reference is
		/// disposed in finally whether storing succeeds or throws.
		/// </summary>
		public void SetAfterEval(string name, string expr, PythonScope? evalScope = null, in PythonRunOptions options = default) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			if (!PythonCore.IdentifierIsOK(name, true)) throw name == null ? new ArgumentNullException(nameof(name)) : new ArgumentException(Resources.ERR_BadIdentifier, nameof(name));
			// options arrives by readonly reference; the default argument is a zero-initialized
			// PythonRunOptions.
			NewReference res = options.V.Eval(nameof(PythonScope), (evalScope ?? this).Module, expr, out Exception? err);
			try {
				if (err != null) throw err;
				PythonCore.SetPyValue(Module, name, PythonCore.BorrowNullable(in res));
			} finally {
				res.Dispose();
			}
		}

		/// <summary>
		/// Evaluates in this module and converts with AsString. A failure from either the
		/// evaluation or the conversion reaches the single throw, and temp is disposed after it in
		/// every case.
		/// </summary>
		public string? EvalString(string expr, in PythonRunOptions options = default) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			NewReference temp = options.V.Eval(nameof(PythonScope), Module, expr, out Exception? err);
			try {
				if (err == null) {
					string res = PythonCore.AsString(PythonCore.BorrowNullable(in temp), out err);
					if (err == null) return res;
				}
				throw err;
			} finally {
				temp.Dispose();
			}
		}
		/// <summary>
		/// Same flow as EvalString, converting with AsBool.
		/// </summary>
		public bool EvalBoolean(string expr, in PythonRunOptions options = default) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			NewReference temp = options.V.Eval(nameof(PythonScope), Module, expr, out Exception? err);
			try {
				if (err == null) {
					bool res = PythonCore.AsBool(PythonCore.BorrowNullable(in temp), out err);
					if (err == null) return res;
				}
				throw err;
			} finally {
				temp.Dispose();
			}
		}
		/// <summary>
		/// Same flow, converting with AsInt32.
		/// </summary>
		public int EvalInt32(string expr, in PythonRunOptions options = default) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			NewReference temp = options.V.Eval(nameof(PythonScope), Module, expr, out Exception? err);
			try {
				if (err == null) {
					int res = PythonCore.AsInt32(PythonCore.BorrowNullable(in temp), out err);
					if (err == null) return res;
				}
				throw err;
			} finally {
				temp.Dispose();
			}
		}
		/// <summary>
		/// Same flow, converting with AsInt64.
		/// </summary>
		public long EvalInt64(string expr, in PythonRunOptions options = default) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			NewReference temp = options.V.Eval(nameof(PythonScope), Module, expr, out Exception? err);
			try {
				if (err == null) {
					long res = PythonCore.AsInt64(PythonCore.BorrowNullable(in temp), out err);
					if (err == null) return res;
				}
				throw err;
			} finally {
				temp.Dispose();
			}
		}
		[CLSCompliant(false)]
		public ulong EvalUInt64(string expr, in PythonRunOptions options = default) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			NewReference temp = options.V.Eval(nameof(PythonScope), Module, expr, out Exception? err);
			try {
				if (err == null) {
					ulong res = PythonCore.AsUInt64(PythonCore.BorrowNullable(in temp), out err);
					if (err == null) return res;
				}
				throw err;
			} finally {
				temp.Dispose();
			}
		}
		/// <summary>
		/// Same flow, converting with AsDouble.
		/// </summary>
		public double EvalDouble(string expr, in PythonRunOptions options = default) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			NewReference temp = options.V.Eval(nameof(PythonScope), Module, expr, out Exception? err);
			try {
				if (err == null) {
					double res = PythonCore.AsDouble(PythonCore.BorrowNullable(in temp), out err);
					if (err == null) return res;
				}
				throw err;
			} finally {
				temp.Dispose();
			}
		}
		/// <summary>
		/// Unlike EvalString, converts with PythonCore.ToString, and the result may be null.
		/// </summary>
		public string? EvalToString(string expr, in PythonRunOptions options = default) {
			if (Module.Reference.IsNull) throw new ObjectDisposedException(nameof(PythonScope));
			NewReference temp = options.V.Eval(nameof(PythonScope), Module, expr, out Exception? err);
			try {
				if (err == null) {
					string? res = PythonCore.ToString(PythonCore.BorrowNullable(in temp), out err);
					if (err == null) return res;
				}
				throw err;
			} finally {
				temp.Dispose();
			}
		}

		/// <summary>
		/// Runs code in this module through options.V.Exec and throws any err it reports; nothing
		/// is returned, so values it creates must be read afterwards with the getters.
		/// </summary>
		public void Exec(string code, in PythonRunOptions options = default) {
			options.V.Exec(nameof(PythonScope), Module, code, out Exception? err);
			if (err != null) throw err;
		}

	}

}
