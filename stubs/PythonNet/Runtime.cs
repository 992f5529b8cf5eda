// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository). Runtime holds the library set-up, handed on to the pythonnet package's
// Python.Runtime.Runtime.PythonDLL, and the CPython C API calls the code makes, which pythonnet
// keeps internal: they go straight to the Python library through CApi. Every call needs the GIL.
using System;
using System.Text;

namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// The Python library in use and the C API calls on it.
	/// </summary>
	public static unsafe partial class Runtime
	{
		private static volatile bool isSetUp;

		/// <summary>
		/// Path or name of the Python library that the engine loads.
		/// </summary>
		public static string PythonDLL { get { return global::Python.Runtime.Runtime.PythonDLL; } }

		/// <summary>
		/// Whether SetUp has chosen the Python library.
		/// </summary>
		public static bool IsSetUp { get { return isSetUp; } }

		/// <summary>
		/// Chooses the Python library that the engine loads when it is initialized.
		/// </summary>
		/// <param name="pythonDLL">Full pathname to the Python library.</param>
		public static void SetUp(string pythonDLL)
		{
			global::Python.Runtime.Runtime.PythonDLL = pythonDLL;
			isSetUp = true;
		}

		/// <summary>Whether this is a 32-bit process.</summary>
		public static bool Is32Bit { get { return IntPtr.Size == 4; } }

		/// <summary>Python None.</summary>
		public static BorrowedReference PyNone { get { return new BorrowedReference(CApi.Symbol("_Py_NoneStruct")); } }
		/// <summary>Python True.</summary>
		public static BorrowedReference PyTrue { get { return new BorrowedReference(CApi.Symbol("_Py_TrueStruct")); } }
		/// <summary>Python False.</summary>
		public static BorrowedReference PyFalse { get { return new BorrowedReference(CApi.Symbol("_Py_FalseStruct")); } }

		/// <summary>New Python str from a string.</summary>
		public static NewReference PyString_FromString(string value)
		{
			fixed (byte* s = CApi.Utf8(value))
				return new NewReference(((delegate* unmanaged[Cdecl]<byte*, IntPtr>)CApi.Symbol("PyUnicode_FromString"))(s));
		}

		/// <summary>The string of a Python str, or null when the object is no str.</summary>
		public static string GetManagedString(in BorrowedReference op)
		{
			if (op.IsNull || !CApi.IsInstance(op.DangerousGetAddress(), "PyUnicode_Type"))
				return null;
			IntPtr size;
			byte* data = ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr*, byte*>)CApi.Symbol("PyUnicode_AsUTF8AndSize"))(op.DangerousGetAddress(), &size);
			if (data == null)
				return null;
			return Encoding.UTF8.GetString(data, (int)size);
		}

		/// <summary>Name of the object's type.</summary>
		public static string PyObject_GetTypeName(BorrowedReference op)
		{
			return CApi.TypeName(CApi.TypeOf(op.DangerousGetAddress()));
		}

		/// <summary>str(op).</summary>
		public static NewReference PyObject_Str(BorrowedReference op)
		{
			return new NewReference(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)CApi.Symbol("PyObject_Str"))(op.DangerousGetAddress()));
		}

		/// <summary>o[key]; null with a Python error set when it fails.</summary>
		public static NewReference PyObject_GetItem(BorrowedReference o, BorrowedReference key)
		{
			return new NewReference(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr>)CApi.Symbol("PyObject_GetItem"))(o.DangerousGetAddress(), key.DangerousGetAddress()));
		}

		/// <summary>o[key] = value; -1 with a Python error set when it fails.</summary>
		public static int PyObject_SetItem(BorrowedReference o, BorrowedReference key, BorrowedReference value)
		{
			return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr, int>)CApi.Symbol("PyObject_SetItem"))(o.DangerousGetAddress(), key.DangerousGetAddress(), value.DangerousGetAddress());
		}

		/// <summary>del o[key]; -1 with a Python error set when it fails.</summary>
		public static int PyObject_DelItem(BorrowedReference o, BorrowedReference key)
		{
			return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)CApi.Symbol("PyObject_DelItem"))(o.DangerousGetAddress(), key.DangerousGetAddress());
		}

		/// <summary>1 when the mapping has the key, else 0.</summary>
		public static int PyMapping_HasKey(BorrowedReference o, BorrowedReference key)
		{
			return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, int>)CApi.Symbol("PyMapping_HasKey"))(o.DangerousGetAddress(), key.DangerousGetAddress());
		}

		/// <summary>dict[key], borrowed; null when missing or, with a Python error set, when it fails.</summary>
		public static BorrowedReference PyDict_GetItemWithError(BorrowedReference dict, BorrowedReference key)
		{
			return new BorrowedReference(((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr>)CApi.Symbol("PyDict_GetItemWithError"))(dict.DangerousGetAddress(), key.DangerousGetAddress()));
		}

		/// <summary>dict[key] = value; -1 with a Python error set when it fails.</summary>
		public static int PyDict_SetItem(BorrowedReference dict, BorrowedReference key, BorrowedReference value)
		{
			return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr, IntPtr, int>)CApi.Symbol("PyDict_SetItem"))(dict.DangerousGetAddress(), key.DangerousGetAddress(), value.DangerousGetAddress());
		}

		/// <summary>Whether the object is a Python int (bool included).</summary>
		public static bool PyInt_Check(BorrowedReference op) { return CApi.IsInstance(op.DangerousGetAddress(), "PyLong_Type"); }

		/// <summary>Whether the object is a Python float.</summary>
		public static bool PyFloat_Check(BorrowedReference op) { return CApi.IsInstance(op.DangerousGetAddress(), "PyFloat_Type"); }

		/// <summary>New Python int.</summary>
		public static NewReference PyLong_FromLongLong(long value)
		{
			return new NewReference(((delegate* unmanaged[Cdecl]<long, IntPtr>)CApi.Symbol("PyLong_FromLongLong"))(value));
		}

		/// <summary>New Python int.</summary>
		public static NewReference PyLong_FromUnsignedLongLong(ulong value)
		{
			return new NewReference(((delegate* unmanaged[Cdecl]<ulong, IntPtr>)CApi.Symbol("PyLong_FromUnsignedLongLong"))(value));
		}

		/// <summary>Value of a Python int as Py_ssize_t; -1 with a Python error set when it fails.</summary>
		public static IntPtr PyLong_AsSignedSize_t(BorrowedReference op)
		{
			return ((delegate* unmanaged[Cdecl]<IntPtr, IntPtr>)CApi.Symbol("PyLong_AsSsize_t"))(op.DangerousGetAddress());
		}

		/// <summary>Value of a Python int; null (with a Python error set) when it fails.</summary>
		public static long? PyLong_AsLongLong(BorrowedReference op)
		{
			long v = ((delegate* unmanaged[Cdecl]<IntPtr, long>)CApi.Symbol("PyLong_AsLongLong"))(op.DangerousGetAddress());
			if (v == -1 && Exceptions.ErrorOccurred())
				return null;
			return v;
		}

		/// <summary>Value of a non-negative Python int; null (with a Python error set) when it fails.</summary>
		public static ulong? PyLong_AsUnsignedLongLong(BorrowedReference op)
		{
			ulong v = ((delegate* unmanaged[Cdecl]<IntPtr, ulong>)CApi.Symbol("PyLong_AsUnsignedLongLong"))(op.DangerousGetAddress());
			if (v == ulong.MaxValue && Exceptions.ErrorOccurred())
				return null;
			return v;
		}

		/// <summary>New Python float.</summary>
		public static NewReference PyFloat_FromDouble(double value)
		{
			return new NewReference(((delegate* unmanaged[Cdecl]<double, IntPtr>)CApi.Symbol("PyFloat_FromDouble"))(value));
		}

		/// <summary>Value of a Python float or int; -1 with a Python error set when it fails.</summary>
		public static double PyFloat_AsDouble(BorrowedReference op)
		{
			return ((delegate* unmanaged[Cdecl]<IntPtr, double>)CApi.Symbol("PyFloat_AsDouble"))(op.DangerousGetAddress());
		}

		/// <summary>Runs code with the given globals and locals; null with a Python error set when it fails.</summary>
		public static NewReference PyRun_String(string code, RunFlagType start, BorrowedReference globals, BorrowedReference locals)
		{
			fixed (byte* s = CApi.Utf8(code))
				return new NewReference(((delegate* unmanaged[Cdecl]<byte*, int, IntPtr, IntPtr, IntPtr, IntPtr>)CApi.Symbol("PyRun_StringFlags"))(s, (int)start, globals.DangerousGetAddress(), locals.DangerousGetAddress(), IntPtr.Zero));
		}
	}
}
