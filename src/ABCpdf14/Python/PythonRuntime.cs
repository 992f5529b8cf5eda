/*
 * Lets .NET code drive an embedded Python interpreter while a GIL state is held. It sets how the
 * interpreter is initialized and where its standard output and error go. PythonRuntime hands out
 * PythonScope objects. Its AutoInitializeRuntime runs initialization through one of those scopes,
 * installs text sinks into the core and keeps the sinks it replaced so Dispose can put them back.
 * PythonRuntimeOptions is the caller-driven path: it checks the Python names it needs, then either
 * returns the initialization code or runs it in a scope and marks the runtime user-initialized.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.PythonCore;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Python {
	/// <summary>
	/// Owns the GIL state it was created with; the redirection properties only record targets in
	/// asInScope, and AutoInitializeRuntime turns those into sinks through GetTextSink.
	/// </summary>
	public sealed class PythonRuntime : IDisposable {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Py.GILState gil;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly PythonEnvironment env;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		RuntimeOverride asInScope;
		/// <summary>
		/// Sinks the core held before the first AutoInitializeRuntime call, kept so Dispose can
		/// hand them back to the core.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		TextSink outSink, errSink;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		PythonCore? core;
		/// <summary>
		/// Bit flags; value 2 means outSink and errSink hold saved originals not yet given back.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int actions;

		internal PythonRuntime(PythonEnvironment env, Py.GILState gil) {
			this.gil = gil;
			this.env = env;
		}

		/// <summary>
		/// Releases the GIL state first. When bit 2 is set and bit 1 is clear, it passes the core
		/// both the installed sink and the saved one for each stream. It then flags the installed
		/// sinks disposed and drops every sink reference, so a second Dispose has nothing left to
		/// restore.
		/// </summary>
		public void Dispose() {
			gil?.Dispose();
			if ((actions & 3) == 2) {
				if (asInScope.StdOutSink != null) {
					core!.SetStdOut(asInScope.StdOutSink, outSink);
				}
				if (asInScope.StdErrSink != null) {
					core!.SetStdErr(asInScope.StdErrSink, errSink);
				}
			}
			actions &= ~2;
			if (asInScope.StdOutSink != null) {
				asInScope.StdOutSink.IsDisposed = true;
				asInScope.StdOutSink = null;
			}
			if (asInScope.StdErrSink != null) {
				asInScope.StdErrSink.IsDisposed = true;
				asInScope.StdErrSink = null;
			}
			outSink = null;
			errSink = null;
		}

		internal PythonCore Core => gil.Core;

		public PythonEnvironment Env => env;

		public Action<string>? StdOutCallback {
			get => asInScope.StdOutCallback;
			set => asInScope.StdOutCallback = value;
		}
		public Action<string>? StdErrCallback {
			get => asInScope.StdErrCallback;
			set => asInScope.StdErrCallback = value;
		}

		public StringBuilder? StdOut {
			get => asInScope.StdOut;
			set => asInScope.StdOut = value;
		}

		public StringBuilder? StdErr {
			get => asInScope.StdErr;
			set => asInScope.StdErr = value;
		}

		public TextWriter? StdOutWriter {
			get => asInScope.StdOutWriter;
			set => asInScope.StdOutWriter = value;
		}
		public TextWriter? StdErrWriter {
			get => asInScope.StdErrWriter;
			set => asInScope.StdErrWriter = value;
		}

		public PythonScope CreateScope(string? name = null) {
			// A disposed GIL state is reported as PythonEnvironment.Env being disposed.
			if (gil.IsDisposed) throw new ObjectDisposedException(nameof(PythonEnvironment) + "." + nameof(Env));
			return new PythonScope(this, name == null ? Py.CreateScope() : Py.CreateScope(name));
		}

		public bool AutoInitializeRuntime(PythonScope scope, string? venvPath = null) {
			if (scope == null) throw new ArgumentNullException(nameof(scope));
			if (scope.Runtime.env != env) throw new ArgumentException(nameof(Env), nameof(scope));
			if (gil.IsDisposed) throw new ObjectDisposedException(nameof(PythonEnvironment) + "." + nameof(Env));
			RuntimeInitializationState init = env.RuntimeIsInitializedInternal;
			// Only an uninitialized or previously auto-initialized runtime goes on; any other
			// state returns false before any sink is read or installed.
			if (init != RuntimeInitializationState.Uninitialized && init != RuntimeInitializationState.AutoInitialized) return false;
			asInScope.GetTextSink(out TextSink? stdout, out TextSink? stderr);
			core = scope.Runtime.Core;
			// RuntimeOptions is built and run only when a sink exists or HasVEnvPath says a
			// virtual environment applies; otherwise the state is still set to AutoInitialized
			// below.
			if (stdout != null || stderr != null || RuntimeOptions.HasVEnvPath((PythonCore.RuntimeInitializationState)init, venvPath)) {
				RuntimeOptions ropts = new RuntimeOptions {
					VEnvPath = venvPath,
					StdOutCallback = stdout == null ? null : core.GetStdOutCallback(),
					StdErrCallback = stderr == null ? null : core.GetStdErrCallback(),
				};
				Exception? err = ropts.ResolveNames((PythonCore.RuntimeInitializationState)init, false);
				if (err != null) throw err;
				if (ropts.InitializeRuntime(scope.Module)) {
					ropts.Options.PostInitialization(scope.Module, false, in ropts.Options);
				}
			}
			PythonCore.RuntimeIsInitialized = PythonCore.RuntimeInitializationState.AutoInitialized;
			// Originals are saved on the first call only. If a second call installs new sinks, bit
			// 2 is already set, so Dispose still restores the sinks from before the first call.
			if ((actions & 2) == 0) {
				outSink = core.StdOutSink;
				errSink = core.StdErrSink;
				actions |= 2;
			}
			// Each new sink goes into both the core and asInScope, so Dispose can later find it
			// and flag it disposed.
			if (stdout != null) {
				asInScope.StdOutSink = core.StdOutSink = stdout;
			}
			if (stderr != null) {
				asInScope.StdErrSink = core.StdErrSink = stderr;
			}
			return true;
		}

	}

	public sealed class PythonRuntimeOptions : ICloneable {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string? vEnvPath;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Action<string>? stdOutCallback, stdErrCallback;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		RuntimeNameOptions options;

		public PythonRuntimeOptions() { }

		public string? VEnvPath {
			get => vEnvPath;
			set => vEnvPath = value;
		}
		public Action<string>? StdOutCallback {
			get => stdOutCallback;
			set => stdOutCallback = value;
		}
		public Action<string>? StdErrCallback {
			get => stdErrCallback;
			set => stdErrCallback = value;
		}

		public string? VarVEnvPath {
			get => options.VarVEnvPath;
			set => options.VarVEnvPath = value;
		}
		public string? VarStdOutCallback {
			get => options.VarStdOutCallback;
			set => options.VarStdOutCallback = value;
		}
		public string? VarStdErrCallback {
			get => options.VarStdErrCallback;
			set => options.VarStdErrCallback = value;
		}
		public string? ConsoleClassName {
			get => options.ConsoleClassName;
			set => options.ConsoleClassName = value;
		}

		public PythonRuntimeOptions Clone() => (PythonRuntimeOptions)MemberwiseClone();
		object ICloneable.Clone() => MemberwiseClone();

		/// <summary>
		/// Returns the property name of the first Python name that IdentifierIsOK rejects, or null
		/// if none is rejected. A name is checked only when the value it carries is set:
		/// VarVEnvPath is ignored while VEnvPath is null or empty. ConsoleClassName is checked only
		/// if at least one callback exists.
		/// </summary>
		string? CheckNames() {
			if (stdOutCallback != null || stdErrCallback != null) {
				if (stdOutCallback != null && !PythonCore.IdentifierIsOK(options.VarStdOutCallback, false)) return nameof(VarStdOutCallback);
				if (stdErrCallback != null && !PythonCore.IdentifierIsOK(options.VarStdErrCallback, false)) return nameof(VarStdErrCallback);
				if (!PythonCore.IdentifierIsOK(options.ConsoleClassName, false)) return nameof(ConsoleClassName);
			}
			if (!string.IsNullOrEmpty(vEnvPath)) {
				if (!PythonCore.IdentifierIsOK(options.VarVEnvPath, false)) return nameof(VarVEnvPath);
			}
			return null;
		}

		/// <summary>
		/// Checks names, resolves them against the environment's current initialization state and
		/// returns what GetInitCode produces, passing code through; nothing runs. Resolved names go
		/// back into options only when GetInitCode returns true and updateNames is set.
		/// </summary>
		public string? GetInitializationCode(PythonEnvironment env, bool updateNames = false, bool alwaysUseProvidedNames = false, StringBuilder? code = null) {
			string? check = CheckNames();
			if (check != null) throw new ArgumentException(string.Format(Resources.ERR_BadPythonNames, check), check);
			RuntimeOptions nameless = new RuntimeOptions { VEnvPath = vEnvPath, StdOutCallback = stdOutCallback, StdErrCallback = stdErrCallback, Options = options };
			Exception? err = nameless.ResolveNames((PythonCore.RuntimeInitializationState)env.RuntimeIsInitialized, alwaysUseProvidedNames);
			if (err != null) throw err;
			if (nameless.Options.GetInitCode(code, out string? res) && updateNames) {
				options.PostInitialization(null, updateNames, in nameless.Options);
			}
			return res;
		}

		/// <summary>
		/// Uses the same checks and name resolution as GetInitializationCode, but runs the code in
		/// the scope's module. The global state becomes UserInitialized even when InitializeRuntime
		/// returns false, but not when an earlier check throws.
		/// </summary>
		public bool InitializeRuntime(PythonScope scope, bool updateNames = false, bool alwaysUseProvidedNames = false) {
			if (scope == null) throw new ArgumentNullException(nameof(scope));
			string? check = CheckNames();
			if (check != null) throw new ArgumentException(string.Format(Resources.ERR_BadPythonNames, check), check);
			RuntimeOptions nameless = new RuntimeOptions { VEnvPath = vEnvPath, StdOutCallback = stdOutCallback, StdErrCallback = stdErrCallback, Options = options };
			Exception? err = nameless.ResolveNames((PythonCore.RuntimeInitializationState)scope.Runtime.Env.RuntimeIsInitialized, alwaysUseProvidedNames);
			if (err != null) throw err;
			bool res = nameless.InitializeRuntime(scope.Module);
			if (res) { options.PostInitialization(scope.Module, updateNames, in nameless.Options); }
			PythonCore.RuntimeIsInitialized = PythonCore.RuntimeInitializationState.UserInitialized;
			return res;
		}

	}

}
