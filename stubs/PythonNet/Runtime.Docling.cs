// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository): the further CPython C API calls of the Docling wrappers (importing modules,
// reading attributes, calling methods). Every call needs the GIL held.
using System;

namespace WebAlvetor.PythonNet.Runtime
{
	public static unsafe partial class Runtime
	{
		/// <summary>import name; null with a Python error set when it fails.</summary>
		public static NewReference PyImport_ImportModule(string name)
		{
			fixed (byte* s = CApi.Utf8(name))
				return new NewReference(((delegate* unmanaged[Cdecl]<byte*, IntPtr>)CApi.Symbol("PyImport_ImportModule"))(s));
		}

		/// <summary>The namespace dictionary of a module, borrowed.</summary>
		public static BorrowedReference PyModule_GetDict(BorrowedReference module)
		{
			return new BorrowedReference(CApi.PyModule_GetDict(module.DangerousGetAddress()));
		}

		/// <summary>getattr(o, name); null with a Python error set when it fails.</summary>
		public static NewReference PyObject_GetAttrString(BorrowedReference o, string name)
		{
			fixed (byte* s = CApi.Utf8(name))
				return new NewReference(((delegate* unmanaged[Cdecl]<IntPtr, byte*, IntPtr>)CApi.Symbol("PyObject_GetAttrString"))(o.DangerousGetAddress(), s));
		}

		/// <summary>callable(*args), args a tuple or null for no arguments; null with a Python error set when it fails.</summary>
		public static NewReference PyObject_CallObject(BorrowedReference callable, BorrowedReference args)
		{
			return new NewReference(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr>)CApi.Symbol("PyObject_CallObject"))(callable.DangerousGetAddress(), args.DangerousGetAddress()));
		}

		/// <summary>1 when isinstance(o, cls), 0 when not, -1 with a Python error set when it fails.</summary>
		public static int PyObject_IsInstance(BorrowedReference o, BorrowedReference cls)
		{
			return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)CApi.Symbol("PyObject_IsInstance"))(o.DangerousGetAddress(), cls.DangerousGetAddress());
		}

		/// <summary>1 when o is true, 0 when false, -1 with a Python error set when it fails.</summary>
		public static int PyObject_IsTrue(BorrowedReference o)
		{
			return ((delegate* unmanaged[Cdecl]<IntPtr, int>)CApi.Symbol("PyObject_IsTrue"))(o.DangerousGetAddress());
		}

		/// <summary>Clears the pending Python error, if any.</summary>
		public static void PyErr_Clear()
		{
			((delegate* unmanaged[Cdecl]<void>)CApi.Symbol("PyErr_Clear"))();
		}

		/// <summary>A new reference to the object of a borrowed one (null stays null).</summary>
		public static NewReference NewRef(BorrowedReference o)
		{
			if (!o.IsNull)
				CApi.Py_IncRef(o.DangerousGetAddress());
			return new NewReference(o.DangerousGetAddress());
		}
	}

	public readonly partial struct BorrowedReference
	{
		/// <summary>The null reference (no object).</summary>
		public static BorrowedReference Null { get { return default(BorrowedReference); } }
	}

	public sealed partial class PyModule
	{
		/// <summary>Whether the object is a Python module.</summary>
		public static bool IsModule(BorrowedReference o)
		{
			return !o.IsNull && CApi.IsInstance(o.DangerousGetAddress(), "PyModule_Type");
		}
	}

	/// <summary>
	/// Instance forms of the reference tests, as pythonnet offers them.
	/// </summary>
	public static class NewReferenceExtensions
	{
		/// <summary>Whether the reference points at no object.</summary>
		public static bool IsNull(this in NewReference reference)
		{
			return NewReference.IsNull(in reference);
		}
	}
}
