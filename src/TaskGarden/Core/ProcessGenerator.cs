/*
 * Compiles a small executable whose job is to invoke one given method. GenerateLocalInvoker turns
 * the platform, framework and loading-strategy choices into compiler settings. It formats a source
 * text from the loading expression, the folder of the method's module, the strategy number, the
 * declaring type's assembly-qualified name and the method name. It then writes the compiled result
 * to fileName. Compiler diagnostics are gathered into a single CoreException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.TaskGarden;

namespace WebAlvetor.TaskGarden.Core {
    internal static class ProcessGenerator {
#pragma warning disable IDE1006 // Naming Styles
        private const string ProcessCode =
            "using System;using System.Collections.Generic;using System.IO;using System.Reflection;" +
            "internal sealed class AssemblyResolver {{private string _baseDir;" +
            "public readonly ResolveEventHandler ResolveDelegate;public readonly Dictionary<string, Assembly> Cache;" +
            "public AssemblyResolver() {{_baseDir = @\"{1}\";ResolveDelegate = Resolve;" +
            "Cache = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);}}" +
            "public Dictionary<string, Assembly> RemoveHandler() {{" +
            "AppDomain.CurrentDomain.AssemblyResolve -= ResolveDelegate;" +
            "AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= ResolveDelegate;return Cache;}}" +
            "private bool Load(string fullName, string path, ref Assembly asm) {{if(!File.Exists(path)) return false;" +
            "try {{AssemblyName name = AssemblyName.GetAssemblyName(path);" +
            "if(name != null && Cache.Comparer.Equals(fullName, name.FullName)) {{asm = {0};Cache.Add(fullName, asm);return true;}}" +
            "}} catch {{ }}return false;}}" +
            "public Assembly Resolve(object sender, ResolveEventArgs args) {{Assembly asm;lock(this) {{" +
            "if(Cache.TryGetValue(args.Name, out asm)) return asm;" +
            "string name = new AssemblyName(args.Name).Name;if(string.IsNullOrEmpty(name)) return null;" +
            "string path;if(!string.IsNullOrEmpty(_baseDir)) {{path = Path.Combine(_baseDir, name);" +
            "if(Load(args.Name, path + \".dll\", ref asm)) return asm;" +
            "if(Load(args.Name, path + \".exe\", ref asm)) return asm;}}" +
            "string folder = Environment.CurrentDirectory;" +
            "if(!string.IsNullOrEmpty(folder) && folder != _baseDir) {{path = Path.Combine(folder, name);" +
            "if(Load(args.Name, path + \".dll\", ref asm)) return asm;" +
            "if(Load(args.Name, path + \".exe\", ref asm)) return asm;}}}}return null;}}}}" +
            "static class Program {{static void Main(string[] args) {{AssemblyResolver asmResolver = new AssemblyResolver();" +
            "AppDomain.CurrentDomain.AssemblyResolve += asmResolver.ResolveDelegate;" +
            "AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += asmResolver.ResolveDelegate;" +
            "Type type = Type.GetType(@\"{3}\");" +
            "MethodInfo method = type.GetMethod(@\"{4}\", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Static);" +
            "method.Invoke(null, new object[] {{ {2},new Func<Dictionary<string, Assembly>>(asmResolver.RemoveHandler),args }});}}}}";
        private const string LoadFromCode      =  "Assembly.LoadFrom(path)";
        private const string LoadBytesCode     =  "Assembly.LoadFile(path)";
        private const string CompilerOptionsCommon  = 
                                                   " /t:winexe /errorreport:none " +
                                                   " /nowarn:1607 ";

        private const string CompilerOptions   =   " /t:winexe /errorreport:none " +
                                                   " /nowarn:1607 " +
                                                   " /o+ /checked- ";
#pragma warning restore IDE1006 // Naming Styles

		/// <summary>
		/// Nothing is returned: success leaves the executable at fileName, and any failure is
		/// reported only by an exception.
		/// </summary>
		public static void GenerateLocalInvoker(MethodInfo method, string fileName, Platform platform, Framework framework, LoadingStrategy loadingStrategy) {
            // A runtime with major version 2 cannot target .NET 4.0, so that combination is
            // rejected before any compilation.
            if (Environment.Version.Major == 2 && framework == Framework.DotNet40) {
                throw new ArgumentException(am.bkh(-421378350), am.bkh(-421378555));
            }

            string loadCode;
            // Only the two named loading strategies are accepted, and any other value is an
            // argument error. The strategy's integer value is also formatted into the generated
            // source.
            switch (loadingStrategy) {
                case LoadingStrategy.LoadFrom: loadCode = am.bkh(-421378478); break;
                case LoadingStrategy.LoadBytes: loadCode = am.bkh(-421378448); break;
                default: throw new ArgumentException(am.bkh(-421378116), am.bkh(-421378145));
            }

            string cpu;
            // Platform.Current follows this process's pointer size. A 4-byte IntPtr selects the
            // same option as x86; otherwise it selects the same option as AnyCpu. Unknown platform
            // values are rejected.
            switch (platform) {
                case Platform.Current: cpu = (IntPtr.Size == 4 ? am.bkh(-421378169)  :  am.bkh(-421378166)); break;
                case Platform.AnyCpu: cpu = am.bkh(-421378166); break;
                case Platform.x64: cpu = am.bkh(-421378051); break;
                case Platform.x86: cpu = am.bkh(-421378169); break;
                default: throw new ArgumentException(am.bkh(-421378069), am.bkh(-421378093));
            }

            // Provider options stay empty for Framework.Default, so the provider's default
            // compiler is used. DotNet40 adds one option entry, and any other framework value
            // throws.
            var opts = new Dictionary<string, string>();
            switch (framework) {
                case Framework.Default: break;
                case Framework.DotNet40: {
                    string ver =                           am.bkh(-421378098); 
                    opts.Add(am.bkh(-421378279), ver); break;
                }
                default: throw new ArgumentException(am.bkh(-421378107), am.bkh(-421378270));
            }

            using (CSharpCodeProvider prv = new CSharpCodeProvider(opts)) {
                CompilerParameters prms = new CompilerParameters();
                
                // The compiler options combine one fixed part with the cpu choice;
                // InvariantCulture keeps the formatting independent of the machine's locale.
                prms.CompilerOptions = string.Format(CultureInfo.InvariantCulture, am.bkh(-421378301), 
                    am.bkh(-421378199), 
                    cpu
                );
                
                // The result is written to disk as an executable rather than kept in memory, so
                // fileName must point to a writable location.
                prms.GenerateExecutable = true;
                prms.GenerateInMemory = false;
                prms.OutputAssembly = fileName;

                // The compiled source is given one referenced assembly for its using directives to
                // resolve.
                prms.ReferencedAssemblies.Add(am.bkh(-421365586));

                // Takes the folder of the method's module and passes it through Uri, so only a
                // local file path is kept. A non-file URI, or any exception while reading or
                // parsing it, leaves an empty string.
                string loaderLoc = null;
                try { // in case of weird characters, we just fallback to empty
                    loaderLoc = Path.GetDirectoryName(method.Module.FullyQualifiedName);
                    if (!string.IsNullOrEmpty(loaderLoc)) {
                        Uri uri = new Uri(loaderLoc);
                        loaderLoc = uri.IsFile ? uri.LocalPath : string.Empty;
                    }
                } catch {
                    loaderLoc = string.Empty;
                }

                // The order of these five arguments matters, because the format placeholders are
                // numbered 0 to 4 in this order.
                string code = string.Format(CultureInfo.InvariantCulture, am.bkh(-421365603),
                    loadCode,             // reassembling assembly call
                    loaderLoc ?? string.Empty,  // lib folder
                    (int) loadingStrategy,  // switch for original loading strategy on boot
                    method.DeclaringType.AssemblyQualifiedName, // Type.GetType reassembling
                    method.Name                 // metadata method
                );

                CompilerResults compiled = prv.CompileAssemblyFromSource(prms, code);
                // Errors also holds warnings, so any reported warning fails the build as well;
                // each entry's text goes on its own line of the exception message.
                if (compiled.Errors.Count > 0) {
                    StringBuilder sb = new StringBuilder();
                    foreach (CompilerError m in compiled.Errors) {
                        sb.AppendLine(m.ToString());
                    }

                    throw new CoreException(am.bkh(-421364632) + sb.ToString());
                }
            }
        }
    }
}
