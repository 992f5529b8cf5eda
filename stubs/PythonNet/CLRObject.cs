// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository): wraps a CLR object as a Python object, handed on to the pythonnet package
// (PyObject.FromManagedObject, or ConverterExtension.ToPythonAs for a SerObj with a type).
using System;
using System.Reflection;
using Pn = Python.Runtime;

namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// CLR objects as Python objects. Needs the GIL.
	/// </summary>
	public static class CLRObject
	{
		/// <summary>
		/// A new reference to a Python object wrapping the CLR object (None for null).
		/// </summary>
		public static NewReference GetReference(object ob)
		{
			SerObj ser = ob as SerObj;
			Pn.PyObject py;
			if (ser != null && ser.Type != null)
			{
				MethodInfo toPythonAs = typeof(Pn.ConverterExtension).GetMethod(nameof(Pn.ConverterExtension.ToPythonAs)).MakeGenericMethod(ser.Type);
				py = (Pn.PyObject)toPythonAs.Invoke(null, new object[] { ser.Value });
			}
			else
				py = Pn.PyObject.FromManagedObject(ser != null ? ser.Value : ob);
			using (py)
			{
				CApi.Py_IncRef(py.Handle);
				return new NewReference(py.Handle);
			}
		}
	}
}
