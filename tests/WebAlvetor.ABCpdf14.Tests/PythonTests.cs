using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WebAlvetor.ABCpdf14.Python;
using Xunit;

namespace WebAlvetor.ABCpdf14.Tests
{
	/// <summary>
	/// The embedded Python runtime, started once for the process from Debian's libpython
	/// (apt package libpython3.11). All tests of the one interpreter stand in this class, so they
	/// run one after another.
	/// </summary>
	public class PythonTests
	{
		private static readonly object initLock = new object();

		/// <summary>The shared library of the machine's Python 3.</summary>
		private static string LibPython()
		{
			foreach (string dir in new[] { "/usr/lib/x86_64-linux-gnu", "/usr/lib/aarch64-linux-gnu", "/usr/lib" })
			{
				if (!Directory.Exists(dir))
					continue;
				string lib = Directory.GetFiles(dir, "libpython3.*.so.1.0").OrderBy(p => p.Length).ThenByDescending(p => p, StringComparer.Ordinal).FirstOrDefault();
				if (lib != null)
					return lib;
			}
			throw new FileNotFoundException("libpython3 shared library (apt-get install libpython3.11)");
		}

		internal static PythonRuntime Start()
		{
			lock (initLock)
				new PythonOptions().Initialize(PythonEnvironment.Current, LibPython());
			Assert.Equal(InitializationState.Initialized, PythonEnvironment.Current.IsInitialized);
			return PythonEnvironment.Current.GetRuntime();
		}

		[Fact]
		public void ScopeEvaluatesAnExpressionOverItsVariables()
		{
			using (PythonRuntime runtime = Start())
			using (PythonScope scope = runtime.CreateScope())
			{
				scope.SetValue("x", 20);
				Assert.Equal(41, scope.EvalInt32("x * 2 + 1"));
				scope.SetValue("y", 1.25);
				Assert.Equal(3.5, scope.EvalDouble("y * 2 + 1"));
				scope.Exec("z = str(x) + 'a'");
				Assert.Equal("20a", scope.GetStringValue("z"));
			}
		}

		[Fact]
		public void PrintReachesTheCallbackThenTheWriterOfTheNextRuntime()
		{
			List<string> lines = new List<string>();
			using (PythonRuntime runtime = Start())
			using (PythonScope scope = runtime.CreateScope())
			{
				runtime.StdOutCallback = lines.Add;
				runtime.AutoInitializeRuntime(scope);
				scope.Exec("print('hello', 6 * 7)");
				scope.Exec("import sys; sys.stdout.flush()");
			}
			Assert.Equal(new[] { "hello 42\n" }, lines);

			// A later runtime routes the output to its own sink; the earlier callback gets no more.
			StringWriter writer = new StringWriter();
			using (PythonRuntime runtime = Start())
			using (PythonScope scope = runtime.CreateScope())
			{
				runtime.StdOutWriter = writer;
				runtime.AutoInitializeRuntime(scope);
				scope.Exec("print('second')");
			}
			Assert.Equal("second\n", writer.ToString());
			Assert.Single(lines);
		}

		[Fact]
		public void ScopesDoNotShareVariables()
		{
			using (PythonRuntime runtime = Start())
			using (PythonScope first = runtime.CreateScope())
			using (PythonScope second = runtime.CreateScope())
			{
				first.SetValue("shared", "first");
				Assert.True(first.Contains("shared"));
				Assert.False(second.Contains("shared"));
				first.Remove("shared");
				Assert.False(first.Contains("shared"));
			}
		}

		[Fact]
		public void ErrorsEndInExceptions()
		{
			using (PythonRuntime runtime = Start())
			using (PythonScope scope = runtime.CreateScope())
			{
				// Python errors come back as pythonnet's PythonException carrying the Python type.
				global::Python.Runtime.PythonException syntax = Assert.Throws<global::Python.Runtime.PythonException>(() => scope.Exec("def broken(:"));
				Assert.Equal("SyntaxError", syntax.Type.Name);
				global::Python.Runtime.PythonException missing = Assert.Throws<global::Python.Runtime.PythonException>(() => scope.EvalInt32("undefined_name + 1"));
				Assert.Equal("NameError", missing.Type.Name);
				// A result of the wrong Python type, or out of range, is a cast error; the Python error
				// behind it is taken, so the scope stays usable.
				Assert.Throws<InvalidCastException>(() => scope.EvalString("1 + 1"));
				Assert.IsType<global::Python.Runtime.PythonException>(Assert.Throws<InvalidCastException>(() => scope.EvalInt64("2 ** 70")).InnerException);
				Assert.Equal(2, scope.EvalInt32("1 + 1"));
				// Names are checked before Python sees them.
				Assert.Throws<ArgumentException>(() => scope.SetValue("1x", 1));
				Assert.Throws<ArgumentNullException>(() => scope.GetInt32Value(null));
			}
			// An environment without an engine is refused.
			Assert.Throws<InvalidOperationException>(() => default(PythonEnvironment).GetRuntime());
		}
	}
}
