using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using WebAlvetor.PythonNet.Runtime;
using WebAlvetor.ABCpdf14.Internal.Python;

#pragma warning disable CA2213
#pragma warning disable CS0162
#pragma warning disable CS8618

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>Borrowed reference to a Python object.</summary>
    using PyObject = BorrowedReference;

    /// <summary>Support class for the Python runtime.</summary>
    internal sealed class PythonCore
    {
        /// <summary>Used to destroy the core when no more RefCounts are held.</summary>
        public int RefCount;
        /// <summary>Not disposable, just reset to <see langword="null"/></summary>
        public TextSink StdOutSink;
        /// <summary>Not disposable, just reset to <see langword="null"/></summary>
        public TextSink StdErrSink;
        private Action<string> _stdOutCallback;
        private Action<string> _stdErrCallback;
        /// <summary>Single active core.</summary>
        private static WeakReference<PythonCore> _core;
        /// <summary>Prevent intercept races with the initializeation state.</summary>
        private static InitializationState _state;
        /// <summary>Global initialization state</summary>
        public static RuntimeInitializationState RuntimeIsInitialized;
        /// <summary>
        /// Instances are only created through Get.
        /// </summary>
        private PythonCore() { }

        /// <summary>Increment RefCount for this core so that is won't be cleaned up when we still need it.</summary>
        public void IncRef() => Interlocked.Increment(ref RefCount);
        /// <summary>Decrement RefCount for this core (so it can deallocate its resources, if no more calls are active).</summary>
        public void DecRef() => Interlocked.Decrement(ref RefCount);

        /// <summary>Atomic swap between expectations</summary>
        public bool SetStdOut(TextSink? from, TextSink? to) => ReferenceEquals(Interlocked.CompareExchange(ref StdOutSink, to, from), from);
        /// <summary>Atomic swap between expectations</summary>
        public bool SetStdErr(TextSink? from, TextSink? to) => ReferenceEquals(Interlocked.CompareExchange(ref StdErrSink, to, from), from);

        /// <summary>Cache callback method reference for future use in the python runtime.</summary>
        public Action<string> GetStdOutCallback() => _stdOutCallback ?? Interlocked.CompareExchange(ref _stdOutCallback, StdOutCallback, null) ?? _stdOutCallback;
        /// <summary>Cache callback method reference for future use in the python runtime.</summary>
        public Action<string> GetStdErrCallback() => _stdErrCallback ?? Interlocked.CompareExchange(ref _stdErrCallback, StdErrCallback, null) ?? _stdErrCallback;

        /// <summary>
        /// Read the sink once so a concurrent SetStdOut swap cannot change it partway through one
        /// write. Only one target gets the text, in this order: Callback, then Builder, then
        /// Writer. A sink that is null or disposed drops the text silently.
        /// </summary>
        private void StdOutCallback(string data) { var sink = StdOutSink; if (sink is null || sink.IsDisposed) return; if (sink.Callback is not null) sink.Callback(data); else if (sink.Builder is not null) sink.Builder.Append(data); else sink.Writer?.Write(data); }
        /// <summary>
        /// Same rules as StdOutCallback: one read of the sink, then Callback before Builder before
        /// Writer, and nothing is written when the sink is null or disposed.
        /// </summary>
        private void StdErrCallback(string data) { var sink = StdErrSink; if (sink is null || sink.IsDisposed) return; if (sink.Callback is not null) sink.Callback(data); else if (sink.Builder is not null) sink.Builder.Append(data); else sink.Writer?.Write(data); }

        /// <summary>Finalization lock.</summary>
        public static object SyncRoot => _core ?? Interlocked.CompareExchange(ref _core, new WeakReference<PythonCore>(null), null) ?? _core;
        /// <summary>Get the Python runtime core without increasing the ref count.</summary>
        public static bool TryGet([NotNullWhen(true)] out PythonCore? core)
        {
            if (_core is null) { core = null; return false; }
            // The target may already have been collected, in which case false is returned and no
            // new core is created.
            return _core.TryGetTarget(out core);
        }
        /// <summary>Used by all execution contexts to get the reference to the current core.</summary>
        public static PythonCore Get()
        {
            PythonCore instance;
            // Keep the same WeakReference and only retarget it, because SyncRoot hands that object
            // out as the lock. Replacing it would give later callers a different lock. A new core
            // starts with RefCount 0.
            if (_core is null) { instance = new(); _core = new(instance); }
            else if (!_core.TryGetTarget(out instance)) { instance = new(); _core.SetTarget(instance); }
            return instance;
        }

        /// <summary>Global Python.NET initialization state tracking.</summary>
        public static InitializationState IsInitialized => _state;
        /// <summary>Sets up the Python runtime to use the given Python library.</summary>
        public static void SetUp(string pythonDLL) => WebAlvetor.PythonNet.Runtime.Runtime.SetUp(pythonDLL);
        /// <summary>Initializes the Python engine and tracks the initialization state.</summary>
        public static void Initialize(bool setNoSiteFlag, IEnumerable<string> args)
        {
            // Publish Initializing before the engine starts so other threads see the transition.
            // The barrier orders the write ahead of the engine call.
            _state = InitializationState.Initializing;
            Thread.MemoryBarrier();
            try
            {
                // The flag passed to the engine follows whether an argument list was supplied at
                // all, not whether it is empty.
                var enabled = args is not null;
                PythonEngine.Initialize(setNoSiteFlag, args, enabled, false);
            }
            finally
            {
                Thread.MemoryBarrier();
                // Derive the final state from the engine itself, so a failed or throwing
                // Initialize falls back to Uninitialized rather than staying at Initializing.
                _state = PythonEngine.IsInitialized ? InitializationState.Initialized : InitializationState.Uninitialized;
                // Release the GIL only after a successful start, so other threads can acquire it
                // later.
                if (_state == InitializationState.Initialized)
                    PythonEngine.BeginAllowThreads();
            }
        }
        /// <summary>Shuts down the Python engine and tracks the initialization state.</summary>
        public static void Shutdown()
        {
            _state = InitializationState.ShuttingDown;
            Thread.MemoryBarrier();
            try { PythonEngine.Shutdown(); }
            finally
            {
                Thread.MemoryBarrier();
                // If Shutdown throws and the engine is still running, the state reverts to
                // Initialized.
                _state = PythonEngine.IsInitialized ? InitializationState.Initialized : InitializationState.Uninitialized;
                // RuntimeIsInitialized is only cleared once the engine has really stopped.
                if (_state != InitializationState.Initialized)
                    RuntimeIsInitialized = RuntimeInitializationState.Uninitialized;
            }
        }

        /// <summary>All names are Python identifiers ([a-z|A-Z|_][0-9|a-z|A-Z|_]*) unless otherwise specified.</summary>
        public static bool IdentifierIsOK(string s, bool identifierOnly = false)
        {
            // Null or empty is accepted unless identifierOnly is set, allowing "use default".
            if (string.IsNullOrEmpty(s)) return !identifierOnly;
            var c = s[0];
            // ASCII letters and '_' only: "_a1" passes, while "1a" and non-ASCII letters fail.
            if ((c < 'A' || c > 'Z') && (c < 'a' || c > 'z') && c != '_') return false;
            for (int i = 1, n = s.Length; i < n; i++) { c = s[i]; if ((c < 'A' || c > 'Z') && (c < 'a' || c > 'z') && c != '_' && (c < '0' || c > '9')) return false; }
            return true;
        }

        // NewReference always methods

        /// <summary>Borrow <see cref="NewReference"/> as <see cref="BorrowedReference"/> if it is not <see cref="NewReference.IsNull(in NewReference)"/></summary>
        /// <param name="reference">A reference borrowed from <see cref="NewReference"/></param>
        public static PyObject BorrowNullable(in NewReference reference) => reference.BorrowNullable();

        /// <summary>Borrow <see cref="NewReference"/> as <see cref="BorrowedReference"/> if it is not <see cref="NewReference.IsNull(in NewReference)"/></summary>
        /// <param name="reference">A reference borrowed from <see cref="NewReference"/></param>
        /// <remarks>If the reference is <see langword="null"/> a <see cref="PythonException"/> is thrown.</remarks>
        public static PyObject BorrowOrThrow(in NewReference reference) => reference.BorrowOrThrow();

        // BorrowedReference always methods

        /// <summary>Returns true if a Python module has a variable with the given name.</summary>
        public static bool Contains(PyModule module, string name)
        {
            // A nonzero result from PyMapping_HasKey means the key is present.
            using var item = Runtime.PyString_FromString(name); return Runtime.PyMapping_HasKey(module.VarsRef, BorrowOrThrow(item)) != 0;
        }

        /// <summary>Deletes a variable in a Python module.</summary>
        public static void Remove(PyModule module, string name)
        {
            using var item = Runtime.PyString_FromString(name);
            // A negative return means a Python error has been set, which is then rethrown as a CLR
            // exception.
            if (Runtime.PyObject_DelItem(module.VarsRef, BorrowOrThrow(item)) >= 0) return;
            throw PythonException.ThrowLastAsClrException();
        }

        /// <summary>Invokes <see cref="PyScope.SetPyValue(string, PyObject)"/></summary>
        public static void SetPyValue(PyModule module, string name, PyObject value)
        {
            using var item = Runtime.PyString_FromString(name);
            // A negative return means a Python error has been set, which is then rethrown as a CLR
            // exception.
            if (Runtime.PyObject_SetItem(module.VarsRef, BorrowOrThrow(item), value) >= 0) return;
            throw PythonException.ThrowLastAsClrException();
        }
        /// <summary>Invokes <see cref="PyScope.Set(string, string?)"/> (native string not <see cref="PyObject"/>)</summary>
        public static void SetValue(PyModule module, string name, string? value)
        {
            // A null string is stored as Python None.
            if (value is null) { SetPyValue(module, name, Runtime.PyNone); return; }
            using var item = Runtime.PyString_FromString(value); SetPyValue(module, name, BorrowOrThrow(item));
        }
        /// <summary>Invokes <see cref="PyScope.Set(string, bool)"/> (native boolean not <see cref="PyObject"/>)</summary>
        public static void SetValue(PyModule module, string name, bool value) => SetPyValue(module, name, value ? Runtime.PyTrue : Runtime.PyFalse);
        /// <summary>Invokes <see cref="PyScope.Set(string, int)"/> (native integer not <see cref="PyObject"/>)</summary>
        public static void SetValue(PyModule module, string name, int value) { using var item = Runtime.PyLong_FromLongLong(value); SetPyValue(module, name, BorrowOrThrow(item)); }
        /// <summary>Invokes <see cref="PyScope.Set(string, long)"/> (native long not <see cref="PyObject"/>)</summary>
        public static void SetValue(PyModule module, string name, long value) { using var item = Runtime.PyLong_FromLongLong(value); SetPyValue(module, name, BorrowOrThrow(item)); }
        /// <summary>Invokes <see cref="PyScope.Set(string, ulong)"/> (native unsigned long not <see cref="PyObject"/>)</summary>
        public static void SetValue(PyModule module, string name, ulong value) { using var item = Runtime.PyLong_FromUnsignedLongLong(value); SetPyValue(module, name, BorrowOrThrow(item)); }
        /// <summary>Invokes <see cref="PyScope.Set(string, double)"/> (native double not <see cref="PyObject"/>)</summary>
        public static void SetValue(PyModule module, string name, double value) { using var item = Runtime.PyFloat_FromDouble(value); SetPyValue(module, name, BorrowOrThrow(item)); }

        /// <summary>An <see cref="InvalidCastException"/> exception thrown when a Python to Native conversion fails.</summary>
        private static Exception GetInvalidCastException(in BorrowedReference reference, Type type)
        { var ptn = Runtime.PyObject_GetTypeName(reference); return new InvalidCastException($"{nameof(PyObject)} {ptn} cannot be cast to {type}."); }
        /// <summary>An <see cref="InvalidCastException"/> exception thrown when a Python to Native conversion fails.</summary>
        private static Exception GetInvalidCastException(in BorrowedReference reference, Type type, out ExceptionDispatchInfo? inner)
        { var ptn = Runtime.PyObject_GetTypeName(reference); return new InvalidCastException($"{nameof(PyObject)} {ptn} cannot be cast to {type}.", PythonException.FetchCurrentOrNull(out inner)); }

        /// <summary>Invokes <see cref="PyScope.ToString(PyObject)"/> (returns native string not <see cref="PyObject"/>)</summary>
        public static string? ToString(PyObject reference, out Exception? exc) { if (reference == Runtime.PyNone) { exc = null; return null; } using var item = Runtime.PyObject_Str(reference); return AsString(BorrowOrThrow(item), out exc); }
        /// <summary>Invokes <see cref="PyScope.AsString(PyObject)"/> (returns native string not <see cref="PyObject"/>)</summary>
        public static string? AsString(PyObject reference, out Exception? exc) { if (reference == Runtime.PyNone) { exc = null; return null; } var v = Runtime.GetManagedString(in reference); exc = v is null ? GetInvalidCastException(in reference, typeof(string)) : null; return v; }
        /// <summary>Invokes <see cref="PyScope.AsBool(PyObject)"/> (returns native boolean not <see cref="PyObject"/>)</summary>
        public static bool AsBool(PyObject reference, out Exception? exc) { if (reference == Runtime.PyFalse) { exc = null; return false; } if (reference == Runtime.PyTrue) { exc = null; return true; } exc = GetInvalidCastException(in reference, typeof(bool)); return false; }
        /// <summary>Invokes <see cref="PyScope.AsInt32(PyObject)"/> (returns native integer not <see cref="PyObject"/>)</summary>
        public static int AsInt32(PyObject reference, out Exception? exc) { var v = Runtime.PyLong_AsSignedSize_t(reference); if (v == Utilities.MinusOnePtr && Exceptions.ErrorOccurred()) { exc = GetInvalidCastException(in reference, typeof(int), out _); return 0; } exc = null; return v.ToInt32(); }
        /// <summary>Invokes <see cref="PyScope.AsInt64(PyObject)"/> (returns native long not <see cref="PyObject"/>)</summary>
        public static long AsInt64(PyObject reference, out Exception? exc) { if (Runtime.Is32Bit) { if (!Runtime.PyInt_Check(reference)) { exc = GetInvalidCastException(in reference, typeof(long)); return default; } var v = Runtime.PyLong_AsLongLong(reference); exc = v is null ? GetInvalidCastException(in reference, typeof(long), out _) : null; return v ?? default; } else { var v = Runtime.PyLong_AsSignedSize_t(reference); if (v == Utilities.MinusOnePtr && Exceptions.ErrorOccurred()) { exc = GetInvalidCastException(in reference, typeof(long), out _); return default; } exc = null; return v.ToInt64(); } }
        /// <summary>Invokes <see cref="PyScope.AsDouble(PyObject)"/> (returns native double not <see cref="PyObject"/>)</summary>
        public static double AsDouble(PyObject reference, out Exception? exc) { if (!(Runtime.PyFloat_Check(reference) || Runtime.PyInt_Check(reference))) { exc = GetInvalidCastException(in reference, typeof(double)); return default; } var v = Runtime.PyFloat_AsDouble(reference); if (v == -1 && Exceptions.ErrorOccurred()) { exc = GetInvalidCastException(in reference, typeof(double), out _); return default; } exc = null; return v; }
        /// <summary>Invokes <see cref="PyScope.AsUInt64(PyObject)"/> (returns native unsigned long not <see cref="PyObject"/>)</summary>
        public static ulong AsUInt64(PyObject reference, out Exception? exc) { var v = Runtime.PyLong_AsUnsignedLongLong(reference); exc = v is null ? GetInvalidCastException(in reference, typeof(ulong), out _) : null; return v ?? default; }

        /// <summary>Invokes <see cref="PyScope.GetStringValue(string)"/></summary>
        public static string? GetStringValue(PyModule module, string name, out Exception? exc) { using var item = Runtime.PyString_FromString(name); using var value = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(item)); return AsString(BorrowOrThrow(value), out exc); }
        /// <summary>Invokes <see cref="PyScope.GetBoolValue(string)"/></summary>
        public static bool GetBoolValue(PyModule module, string name, out Exception? exc) { using var item = Runtime.PyString_FromString(name); using var value = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(item)); return AsBool(BorrowOrThrow(value), out exc); }
        /// <summary>Invokes <see cref="PyScope.GetInt32Value(string)"/></summary>
        public static int GetInt32Value(PyModule module, string name, out Exception? exc) { using var item = Runtime.PyString_FromString(name); using var value = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(item)); return AsInt32(BorrowOrThrow(value), out exc); }
        /// <summary>Invokes <see cref="PyScope.GetInt64Value(string)"/></summary>
        public static long GetInt64Value(PyModule module, string name, out Exception? exc) { using var item = Runtime.PyString_FromString(name); using var value = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(item)); return AsInt64(BorrowOrThrow(value), out exc); }
        /// <summary>Invokes <see cref="PyScope.GetUInt64Value(string)"/></summary>
        public static ulong GetUInt64Value(PyModule module, string name, out Exception? exc) { using var item = Runtime.PyString_FromString(name); using var value = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(item)); return AsUInt64(BorrowOrThrow(value), out exc); }
        /// <summary>Invokes <see cref="PyScope.GetDoubleValue(string)"/></summary>
        public static double GetDoubleValue(PyModule module, string name, out Exception? exc) { using var item = Runtime.PyString_FromString(name); using var value = Runtime.PyObject_GetItem(module.VarsRef, BorrowOrThrow(item)); return AsDouble(BorrowOrThrow(value), out exc); }

        /// <summary>Invokes <see cref="Python.TryGetDictItem(PyObject, string)"/></summary>
        public static PyObject TryGetDictItem(PyObject dict, string key) { using var item = Runtime.PyString_FromString(key); var value = Runtime.PyDict_GetItemWithError(dict, BorrowOrThrow(item)); if (value.IsNull && Exceptions.ErrorOccurred()) throw PythonException.ThrowLastAsClrException(); return value; }
        /// <summary>Invokes <see cref="Python.GetDictItem(PyObject, string)"/></summary>
        public static PyObject GetDictItem(PyObject dict, string key) { var value = TryGetDictItem(dict, key); if (value.IsNull) throw new KeyNotFoundException($"Key \u201C{key}\u201D not found"); return value; }
        /// <summary>Invokes <see cref="Python.SetDictItem(PyObject, string, PyObject)"/></summary>
        public static void SetDictItem(PyObject dict, string key, PyObject value) { using var item = Runtime.PyString_FromString(key); if (Runtime.PyDict_SetItem(dict, BorrowOrThrow(item), value) >= 0) return; throw PythonException.ThrowLastAsClrException(); }
        /// <summary>Invokes <see cref="Python.SetDictItem(PyObject, string, string)"/></summary>
        public static void SetDictItem(PyObject dict, string key, string value) { using var item = Runtime.PyString_FromString(value); SetDictItem(dict, key, BorrowOrThrow(item)); }

        /// <summary>Options used when invoking Python calls (should never be reused outside the scope call, it is pass-by-value anyway).</summary>
        public struct RunOptions
        {
            /// <inheritdoc cref="PythonEngine.RunSimpleString(string?)"/>
            public PyObject Locals;
            /// <inheritdoc cref="PythonEngine.Eval()"/>
            public NewReference Eval(string? scopeClassName, PyModule scope, string? code, out Exception? exc)
            {
                var global = scope.Reference;
                // A disposed scope has a null reference, and this check comes before argument
                // validation.
                if (global.IsNull) { exc = new ObjectDisposedException(scopeClassName ?? nameof(PyScope)); return default; }
                if (code is null) { exc = new ArgumentNullException(nameof(code)); return default; }
                var scopeVars = scope.VarsRef;
                // With no explicit locals, the globals double as locals, so assignments land in
                // the module variables.
                var result = Runtime.PyRun_String(code, RunFlagType.Eval, scopeVars, Locals.IsNull ? scopeVars : Locals);
                // A null result means a Python error is pending. It is converted to a CLR
                // exception and returned through exc rather than thrown.
                if (NewReference.IsNull(result)) { exc = PythonException.ThrowLastAsClrException(); return default; }
                exc = null; return result;
            }
            /// <inheritdoc cref="PythonEngine.RunSimpleString(string?)"/>
            public void Exec(string? scopeClassName, PyModule scope, string? code, out Exception? exc)
            {
                var global = scope.Reference;
                if (global.IsNull) { exc = new ObjectDisposedException(scopeClassName ?? nameof(PyScope)); return; }
                if (code is null) { exc = new ArgumentNullException(nameof(code)); return; }
                var scopeVars = scope.VarsRef;
                // File mode returns None on success, so the result is only disposed.
                using var result = Runtime.PyRun_String(code, RunFlagType.File, scopeVars, Locals.IsNull ? scopeVars : Locals);
                // Errors are reported through exc, as in Eval.
                if (NewReference.IsNull(result)) { exc = PythonException.ThrowLastAsClrException(); return; }
                exc = null;
            }
        }
        /// <summary>Options collected &amp; resolved when invoked.</summary>
        public struct RuntimeNameOptions
        {
            /// <summary>Prefix when name is auto-generated</summary>
            public const string NamePrefix = "ABCpdf";
            /// <summary>Name to used for the virtual environment name (<see langword="null"/> for default)</summary>
            public string? VarVEnvPath;
            /// <summary>Name to used for the std output callback name (<see langword="null"/> for default)</summary>
            public string? VarStdOutCallback;
            /// <summary>Name to used for the std error callback name (<see langword="null"/> for default)</summary>
            public string? VarStdErrCallback;
            /// <summary>Unfortunately unique runtime name for the internal console class wrapper class</summary>
            public string? ConsoleClassName;
            /// <summary>Resolve names <see cref="ConsoleClassName"/>, <see cref="VarVEnvPath"/>, <see cref="VarStdOutCallback"/> and <see cref="VarStdErrCallback"/></summary>
            public Exception? ResolveNames(bool hasVEnvPath, bool hasStdOutCallback, bool hasStdErrCallback, bool StdOutCallbacksAreSame, bool alwaysUseProvidedNames)
            {
                // empty strings and callbacks not supplied are not allowed
                if (VarStdOutCallback is not null && (VarStdOutCallback.Length <= 0 || !hasStdOutCallback)) VarStdOutCallback = null;
                // Empty names, or names for a callback that was not supplied, are discarded and
                // regenerated later.
                if (VarStdErrCallback is not null && (VarStdErrCallback.Length <= 0 || !hasStdErrCallback)) VarStdErrCallback = null;
                if (VarVEnvPath is not null && (VarVEnvPath.Length <= 0 || !hasVEnvPath)) VarVEnvPath = null;
                // The console class is only needed when at least one callback exists.
                if (ConsoleClassName is not null && (ConsoleClassName.Length <= 0 || !hasStdOutCallback && !hasStdErrCallback)) ConsoleClassName = null;
                // ensure all names are unique (remove a name if the collision is auto-generated...)
                if (ConsoleClassName is not null)
                {
                    // When provided names must be kept, a collision is returned as an error.
                    // Otherwise the provided callback name is dropped and regenerated further
                    // down.
                    if (VarStdOutCallback == ConsoleClassName) { if (alwaysUseProvidedNames) return new ArgumentException(nameof(ConsoleClassName), nameof(RuntimeOverride.StdOutCallback)); else VarStdOutCallback = null; }
                    if (VarStdErrCallback == ConsoleClassName) { if (alwaysUseProvidedNames) return new ArgumentException(nameof(ConsoleClassName), nameof(RuntimeOverride.StdErrCallback)); else VarStdErrCallback = null; }
                    if (VarVEnvPath == ConsoleClassName) { if (alwaysUseProvidedNames) return new ArgumentException(nameof(ConsoleClassName), nameof(RuntimePaths.VEnvPath)); else VarVEnvPath = null; }
                }
                if (VarVEnvPath is not null)
                {
                    if (VarStdOutCallback == VarVEnvPath) { if (alwaysUseProvidedNames) return new ArgumentException(nameof(VarVEnvPath), nameof(RuntimeOverride.StdOutCallback)); else VarStdOutCallback = null; }
                    if (VarStdErrCallback == VarVEnvPath) { if (alwaysUseProvidedNames) return new ArgumentException(nameof(VarVEnvPath), nameof(RuntimeOverride.StdErrCallback)); else VarStdErrCallback = null; }
                }
                // Both streams may share one variable name only when they use the same delegate.
                if (VarStdOutCallback is not null && VarStdOutCallback == VarStdErrCallback && !StdOutCallbacksAreSame) { if (alwaysUseProvidedNames) return new ArgumentException(nameof(VarStdOutCallback), nameof(RuntimeOverride.StdErrCallback)); else VarStdErrCallback = null; }
                // define sensibles names for non-provided names and resolve conflicts
                char n;
                if (ConsoleClassName is null && (hasStdOutCallback || hasStdErrCallback)) { ConsoleClassName = nameof(RuntimeOverride); n = '2'; while (ConsoleClassName == VarVEnvPath || ConsoleClassName == VarStdOutCallback || ConsoleClassName == VarStdErrCallback) ConsoleClassName = $"{nameof(RuntimeOverride)}{n++}"; }
                if (hasVEnvPath && VarVEnvPath is null) { VarVEnvPath = nameof(ConsoleClassName); n = '2'; while (VarVEnvPath == ConsoleClassName || VarVEnvPath == VarStdOutCallback || VarVEnvPath == VarStdErrCallback) VarVEnvPath = $"{nameof(ConsoleClassName)}{n++}"; }
                // define remaining names, and if one callback is the same as the other then distribute as required
                if (VarStdOutCallback is null && hasStdOutCallback)
                {
                    // When one delegate serves both streams, stdout reuses the stderr variable so
                    // a single Python object backs both.
                    if (StdOutCallbacksAreSame && VarStdErrCallback is not null) { VarStdOutCallback = VarStdErrCallback; }
                    else { VarStdOutCallback = nameof(VarStdOutCallback); n = '2'; while (VarStdOutCallback == ConsoleClassName || VarStdOutCallback == VarVEnvPath || VarStdOutCallback == VarStdErrCallback) VarStdOutCallback = $"{nameof(VarStdOutCallback)}{n++}"; if (StdOutCallbacksAreSame) VarStdErrCallback = VarStdOutCallback; }
                }
                if (VarStdErrCallback is null && hasStdErrCallback)
                {
                    // The mirror case: stderr takes the stdout name when the delegates are the
                    // same.
                    if (VarStdOutCallback is not null && StdOutCallbacksAreSame) { VarStdErrCallback = VarStdOutCallback; }
                    else { VarStdErrCallback = nameof(VarStdErrCallback); n = '2'; while (VarStdErrCallback == ConsoleClassName || VarStdErrCallback == VarVEnvPath || VarStdErrCallback == VarStdOutCallback) VarStdErrCallback = $"{nameof(VarStdErrCallback)}{n++}"; }
                }
                return null;
            }

            /// <summary>Initialization code to wire the necessary dependencies into the python runtime global scope.</summary>
            public bool GetInitCode(StringBuilder? code, out string? v)
            {
                // nothing to do if no runtime int dependencies exist
                if (string.IsNullOrEmpty(VarVEnvPath) && string.IsNullOrEmpty(VarStdOutCallback) && string.IsNullOrEmpty(VarStdErrCallback)) { v = null; return false; }
                // With a caller-supplied builder the code is appended there, and v is returned as
                // null.
                var newLine = Environment.NewLine; var w = code is null ? new() : code;
                w.Append($"import sys, os {newLine}");
                if (!string.IsNullOrEmpty(VarStdOutCallback) || !string.IsNullOrEmpty(VarStdErrCallback))
                {
                    // The generated class buffers writes and only calls back when the buffer ends
                    // with a newline, so callbacks receive whole lines. A trailing partial line
                    // stays buffered, and flush leaves it there.
                    w.Append(newLine).Append($"class ").Append(ConsoleClassName).Append($":{newLine}")
                     .Append($"    def __init__(self, callback):{newLine}")
                     .Append($"        self._callback = callback; self._line = u''{newLine}").Append(newLine)
                     .Append($"    def flush(self): pass{newLine}").Append(newLine)
                     .Append($"    def write(self, m):{newLine}")
                     .Append($"        self._line += m{newLine}").Append(newLine)
                     .Append($"        if self._line.endswith(u'\\n'):{newLine}")
                     .Append($"            self._callback(self._line); self._line = u''{newLine}").Append(newLine);
                    // This reassigns sys.stdout for the whole interpreter, not just this scope.
                    if (!string.IsNullOrEmpty(VarStdOutCallback)) w.Append($"sys.stdout = ").Append(ConsoleClassName).Append('(').Append(VarStdOutCallback).Append($"){newLine}");
                    if (!string.IsNullOrEmpty(VarStdErrCallback)) w.Append($"sys.stderr = ").Append(ConsoleClassName).Append('(').Append(VarStdErrCallback).Append($"){newLine}");
                }
                if (!string.IsNullOrEmpty(VarVEnvPath))
                {
                    // These assignments point the interpreter paths at the value stored in the
                    // venv variable.
                    w.Append($"{newLine}sys.executable = ").Append(VarVEnvPath);
                    w.Append($"{newLine}sys.prefix = ").Append(VarVEnvPath);
                    // On Windows the base prefixes also take the venv path. Elsewhere they copy
                    // sys.prefix.
                    w.Append($"{newLine}{newLine}if os.name == 'nt':{newLine}    sys.base_prefix = ").Append(VarVEnvPath).Append("; sys.base_exec_prefix = ").Append(VarVEnvPath);
                    w.Append($"{newLine}else:{newLine}    sys.base_prefix = sys.exec_prefix = sys.prefix{newLine}");
                }
                v = code is null ? w.ToString() : null;
                return true;
            }
            /// <summary>Gets called when the runtime is called (if any are required, otherwise not called).</summary>
            public void PostInitialization(PyModule scope, bool updateNames, in RuntimeNameOptions options)
            {
                // This runs after the init code and deletes the helper variables from the scope,
                // because sys already holds what it needs.
                if (updateNames && options.ConsoleClassName is not null) ConsoleClassName = options.ConsoleClassName;
                if (options.VarVEnvPath is not null) { if (updateNames) VarVEnvPath = options.VarVEnvPath; scope?.Remove(options.VarVEnvPath); }
                // A name shared by both streams is skipped here and deleted once under stdout.
                // Deleting the same name twice would raise a Python error.
                if (options.VarStdErrCallback is not null) { if (updateNames) VarStdErrCallback = options.VarStdErrCallback; if (scope is not null && options.VarStdOutCallback != options.VarStdErrCallback) scope.Remove(options.VarStdErrCallback); }
                if (options.VarStdOutCallback is not null) { if (updateNames) VarStdOutCallback = options.VarStdOutCallback; scope?.Remove(options.VarStdOutCallback); }
            }
        }
        /// <summary>Options collected &amp; resolved when invoked.</summary>
        public struct RuntimeOptions
        {
            /// <inheritdoc cref="RuntimePaths.VEnvPath"/>
            public string? VEnvPath;
            /// <inheritdoc cref="RuntimeOverride.StdOutCallback"/>
            public Delegate? StdOutCallback;
            /// <inheritdoc cref="RuntimeOverride.StdErrCallback"/>
            public Delegate? StdErrCallback;
            /// <summary>Turn the runtime and callbacks into python objects by naming them appropriately.</summary>
            public RuntimeNameOptions Options;
            /// <summary>Does this runtime has a provided VEnv path?</summary>
            public static bool HasVEnvPath(RuntimeInitializationState initState, string? venvPath) => initState == RuntimeInitializationState.Uninitialized && !string.IsNullOrEmpty(venvPath);
            /// <summary>Resolves names into app-unique ones.</summary>
            public Exception? ResolveNames(RuntimeInitializationState initState, bool alwaysUseProvidedNames) => Options.ResolveNames(HasVEnvPath(initState, VEnvPath), StdOutCallback is not null, StdErrCallback is not null, StdOutCallback == StdErrCallback, alwaysUseProvidedNames);
            /// <summary>Adds the objects to the runtime.</summary>
            public bool InitializeRuntime(PyModule scope)
            {
                // A null code string means there are no venv or callback names, so there is
                // nothing to wire.
                Options.GetInitCode(null, out var globalCode);
                if (globalCode is null) return false;
                if (Options.VarStdOutCallback is not null)
                {
                    // Callbacks are wrapped as CLR objects and placed in the scope under the
                    // resolved names before the init code runs, because that code refers to those
                    // names.
                    using var pyDelegate = CLRObject.GetReference(new SerObj(StdOutCallback, null));
                    var pyDelegateBorrowed = pyDelegate.Borrow();
                    PythonCore.SetPyValue(scope, /* name: */ Options.VarStdOutCallback, /* value: */ pyDelegateBorrowed);
                    // A shared delegate under two different names gets the same wrapper stored
                    // twice.
                    if (StdOutCallback == StdErrCallback && Options.VarStdOutCallback != Options.VarStdErrCallback)
                        PythonCore.SetPyValue(scope, /* name: */ Options.VarStdErrCallback, /* value: */ pyDelegateBorrowed);
                }
                // A separate wrapper is made only when the error delegate differs from the output
                // delegate.
                if (Options.VarStdErrCallback is not null && StdErrCallback != StdOutCallback) { using var pyDelegate = CLRObject.GetReference(new SerObj(StdErrCallback, null)); PythonCore.SetPyValue(scope, /* name: */ Options.VarStdErrCallback, /* value: */ pyDelegate.Borrow()); }
                if (Options.VarVEnvPath is not null) PythonCore.SetValue(scope, /* name: */ Options.VarVEnvPath, /* value: */ VEnvPath);
                // This must run last, after the variables it reads are set.
                scope.Exec(globalCode, null);
                return true;
            }
        }
        /// <summary>Provides a console I/O abstraction for <see cref="PyScript"/> so that you can add your own logging.</summary>
        public struct RuntimeOverride
        {
            /// <summary>Standard output as a "write" stream, depleted by flush operations.</summary>
            public Action<string>? StdOutCallback;
            /// <summary>Standard error as a "write" stream, depleted by flush operations.</summary>
            public Action<string>? StdErrCallback;
            /// <summary>Standard output as a single stringbuilder, reset by calling <see cref="StringBuilder.Clear()"/>.</summary>
            public StringBuilder? StdOut;
            /// <summary>Standard error as a single stringbuilder, reset by calling <see cref="StringBuilder.Clear()"/>.</summary>
            public StringBuilder? StdErr;
            /// <summary>Standard output as writer, reset by calling <see cref="TextWriter.Flush()"/>.</summary>
            public TextWriter? StdOutWriter;
            /// <summary>Standard error as writer, reset by calling <see cref="TextWriter.Flush()"/>.</summary>
            public TextWriter? StdErrWriter;
            /// <summary>Internal structure for efficient reuse of the callbacks.</summary>
            public TextSink? StdOutSink;
            /// <summary>Internal structure for efficient reuse of the callbacks.</summary>
            public TextSink? StdErrSink;
            /// <summary>Get the sink to the callbacks to avoid lots of "is null" checks (or retain reuse of object).</summary>
            public readonly void GetTextSink(out TextSink? stdOutSink, out TextSink? stdErrSink)
            {
                StringBuilder? sb1 = StdOut; StringBuilder? sb2 = StdErr; TextWriter? w1 = StdOutWriter; TextWriter? w2 = StdErrWriter;
                Action<string>? f = StdOutCallback;
                // Keep the existing sink only when it points at the same targets. A callback
                // matches on delegate equality, and a builder or writer matches by reference. With
                // no existing sink and no targets at all, the result is the null sink. Otherwise a
                // new TextSink is built, or null is returned when the old sink exists but every
                // target is now null.
                stdOutSink = (StdOutSink is not null ? StdOutSink.Callback == f && (f is not null || (ReferenceEquals(StdOutSink.Builder, sb1) && (sb1 is not null || ReferenceEquals(StdOutSink.Writer, w1)))) : f is null && sb1 is null && w1 is null) ? StdOutSink
                                    : StdOutSink is null || f is not null || sb1 is not null || w1 is not null ? new TextSink { Callback = f, Builder = sb1, Writer = w1 } : null;
                f = StdErrCallback;
                // Same reuse rule as stdout, applied to the error callback, builder and writer.
                stdErrSink = (StdErrSink is not null ? StdErrSink.Callback == f && (f is not null || (ReferenceEquals(StdErrSink.Builder, sb2) && (sb2 is not null || ReferenceEquals(StdErrSink.Writer, w2)))) : f is null && sb2 is null && w2 is null) ? StdErrSink
                                       : StdErrSink is null || f is not null || sb2 is not null || w2 is not null ? new TextSink { Callback = f, Builder = sb2, Writer = w2 } : null;
            }
        }
        /// <summary>Internal type.</summary>
        public sealed class TextSink
        {
            /// <inheritdoc cref="PyScope.IsDisposed"/>
            public bool IsDisposed;
            /// <summary>Standard output or error as a "write" stream, depleted by flush operations.</summary>
            public Action<string>? Callback;
            /// <summary>Standard output or error as a single stringbuilder, reset by calling <see cref="StringBuilder.Clear()"/>.</summary>
            public StringBuilder? Builder;
            /// <summary>Standard output or error as writer, reset by calling <see cref="TextWriter.Flush()"/>.</summary>
            public TextWriter? Writer;
        }
        /// <summary>Global Python.NET initialization state tracking. </summary>
        public enum InitializationState : int { Uninitialized = 0, Initializing = 1, Initialized = 2, ShuttingDown = 3 }
        /// <summary>Global Runtime initialization state tracking.</summary>
        public enum RuntimeInitializationState : int { Uninitialized = 0, AutoInitialized = 1, UserInitialized = 0x100 }
    }
}
