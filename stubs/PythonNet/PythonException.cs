// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository). Turns the pending Python error into a CLR exception: the pythonnet package's
// Python.Runtime.PythonException (type, value and traceback as pythonnet objects), or, when the
// Python error carries a CLR exception raised inside a callback, that exception itself.
using System;
using System.Runtime.ExceptionServices;
using Pn = Python.Runtime;

namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// Conversion of the pending Python error. Needs the GIL.
	/// </summary>
	public static class PythonException
	{
		/// <summary>
		/// Takes the pending Python error and returns it as a CLR exception for the caller to throw;
		/// an InvalidOperationException when no error is pending.
		/// </summary>
		public static Exception ThrowLastAsClrException()
		{
			ExceptionDispatchInfo dispatchInfo;
			return FetchCurrentOrNull(out dispatchInfo) ?? new InvalidOperationException("No Python exception is set.");
		}

		/// <summary>
		/// Takes the pending Python error as a CLR exception, or null when none is pending.
		/// dispatchInfo is set when the error carries a CLR exception.
		/// </summary>
		public static Exception FetchCurrentOrNull(out ExceptionDispatchInfo dispatchInfo)
		{
			dispatchInfo = null;
			IntPtr t, v, tb;
			CApi.PyErr_Fetch(out t, out v, out tb);
			if (t == IntPtr.Zero)
				return null;
			CApi.PyErr_NormalizeException(ref t, ref v, ref tb);
			Pn.PyObject value = Adopt(v), traceback = Adopt(tb);
			using (Pn.PyObject type = Adopt(t))
			{
				if (value != null)
				{
					object clr = value.AsManagedObject(typeof(object));
					Exception inner = clr as Exception;
					if (inner != null)
					{
						value.Dispose();
						if (traceback != null) traceback.Dispose();
						dispatchInfo = ExceptionDispatchInfo.Capture(inner);
						return inner;
					}
					if (clr is Pn.PyObject)
						((Pn.PyObject)clr).Dispose();
				}
				return new Pn.PythonException(new Pn.PyType(type), value, traceback);
			}
		}

		/// <summary>
		/// A pythonnet object that takes over an owned reference (pythonnet makes such objects only
		/// internally, so the reference goes through a dictionary).
		/// </summary>
		private static Pn.PyObject Adopt(IntPtr owned)
		{
			if (owned == IntPtr.Zero)
				return null;
			using (Pn.PyDict holder = new Pn.PyDict())
			{
				CApi.PyDict_SetItemString(holder.Handle, "o", owned);
				CApi.Py_DecRef(owned);
				return holder.GetItem("o");
			}
		}
	}
}
