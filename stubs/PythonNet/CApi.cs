// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository). CApi reaches the CPython C API functions that the pythonnet package keeps
// internal: it opens the same Python library that pythonnet was pointed at (Runtime.PythonDLL) and
// calls the exported functions through function pointers. Every call needs the GIL held.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// The CPython C API functions the shim calls, looked up by name in the Python library.
	/// </summary>
	internal static unsafe class CApi
	{
		private static IntPtr library;
		private static readonly Dictionary<string, IntPtr> symbols = new Dictionary<string, IntPtr>();

		private static bool IsWindows { get { return Environment.OSVersion.Platform == PlatformID.Win32NT; } }

		/// <summary>Address of an exported function or data symbol of the Python library.</summary>
		internal static IntPtr Symbol(string name)
		{
			lock (symbols)
			{
				IntPtr address;
				if (symbols.TryGetValue(name, out address))
					return address;
				if (library == IntPtr.Zero)
				{
					string path = global::Python.Runtime.Runtime.PythonDLL;
					if (string.IsNullOrEmpty(path))
						throw new InvalidOperationException("The Python library has not been set up.");
					library = IsWindows ? LoadLibrary(path) : dlopen(path, RTLD_NOW | RTLD_GLOBAL);
					if (library == IntPtr.Zero)
						throw new DllNotFoundException(path);
				}
				address = IsWindows ? GetProcAddress(library, name) : dlsym(library, name);
				if (address == IntPtr.Zero)
					throw new EntryPointNotFoundException(name);
				symbols[name] = address;
				return address;
			}
		}

		private const int RTLD_NOW = 2;
		private const int RTLD_GLOBAL = 0x100;
		[DllImport("libdl.so.2")]
		private static extern IntPtr dlopen(string fileName, int flags);
		[DllImport("libdl.so.2")]
		private static extern IntPtr dlsym(IntPtr handle, string symbol);
		[DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr LoadLibrary(string fileName);
		[DllImport("kernel32", CharSet = CharSet.Ansi)]
		private static extern IntPtr GetProcAddress(IntPtr module, string procName);

		/// <summary>Null-terminated UTF-8 bytes of a string, as the C API takes them.</summary>
		internal static byte[] Utf8(string s)
		{
			byte[] text = Encoding.UTF8.GetBytes(s);
			byte[] res = new byte[text.Length + 1];
			Buffer.BlockCopy(text, 0, res, 0, text.Length);
			return res;
		}

		/// <summary>Object type (Py_TYPE): the second field of every object header.</summary>
		internal static IntPtr TypeOf(IntPtr op) { return Marshal.ReadIntPtr(op, IntPtr.Size); }

		/// <summary>tp_name of a type object: the field after the variable-size object header.</summary>
		internal static string TypeName(IntPtr type)
		{
			byte* name = (byte*)Marshal.ReadIntPtr(type, 3 * IntPtr.Size);
			int n = 0;
			while (name[n] != 0) n++;
			return Encoding.UTF8.GetString(name, n);
		}

		/// <summary>Whether the object's type is the given built-in type or derives from it.</summary>
		internal static bool IsInstance(IntPtr op, string typeSymbol)
		{
			return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)Symbol("PyType_IsSubtype"))(TypeOf(op), Symbol(typeSymbol)) != 0;
		}

		internal static void Py_IncRef(IntPtr op) { ((delegate* unmanaged[Cdecl]<IntPtr, void>)Symbol("Py_IncRef"))(op); }
		internal static void Py_DecRef(IntPtr op) { ((delegate* unmanaged[Cdecl]<IntPtr, void>)Symbol("Py_DecRef"))(op); }

		internal static IntPtr PyErr_Occurred() { return ((delegate* unmanaged[Cdecl]<IntPtr>)Symbol("PyErr_Occurred"))(); }
		internal static void PyErr_Fetch(out IntPtr type, out IntPtr value, out IntPtr traceback)
		{
			IntPtr t, v, tb;
			((delegate* unmanaged[Cdecl]<IntPtr*, IntPtr*, IntPtr*, void>)Symbol("PyErr_Fetch"))(&t, &v, &tb);
			type = t; value = v; traceback = tb;
		}
		internal static void PyErr_NormalizeException(ref IntPtr type, ref IntPtr value, ref IntPtr traceback)
		{
			IntPtr t = type, v = value, tb = traceback;
			((delegate* unmanaged[Cdecl]<IntPtr*, IntPtr*, IntPtr*, void>)Symbol("PyErr_NormalizeException"))(&t, &v, &tb);
			type = t; value = v; traceback = tb;
		}

		internal static IntPtr PyModule_GetDict(IntPtr module) { return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)Symbol("PyModule_GetDict"))(module); }
		internal static int PyDict_SetItemString(IntPtr dict, string key, IntPtr value)
		{
			fixed (byte* k = Utf8(key))
				return ((delegate* unmanaged[Cdecl]<IntPtr, byte*, IntPtr, int>)Symbol("PyDict_SetItemString"))(dict, k, value);
		}
	}
}
