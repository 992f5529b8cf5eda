// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository). Unlike pythonnet's own (internal, stack-only) type, this one may be held in
// fields. It owns one reference, released by Dispose.
using System;

namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// A Python object pointer that owns a reference.
	/// </summary>
	public struct NewReference : IDisposable
	{
		private IntPtr pointer;

		internal NewReference(IntPtr pointer) { this.pointer = pointer; }

		/// <summary>Whether the reference points at no object.</summary>
		public static bool IsNull(in NewReference reference) { return reference.pointer == IntPtr.Zero; }

		/// <summary>Borrow the object; NullReferenceException when there is none.</summary>
		public BorrowedReference Borrow()
		{
			if (pointer == IntPtr.Zero) throw new NullReferenceException();
			return new BorrowedReference(pointer);
		}

		/// <summary>Borrow the object, or the null reference.</summary>
		public BorrowedReference BorrowNullable() { return new BorrowedReference(pointer); }

		/// <summary>Borrow the object; when there is none, the pending Python error is thrown.</summary>
		public BorrowedReference BorrowOrThrow()
		{
			if (pointer == IntPtr.Zero) throw PythonException.ThrowLastAsClrException();
			return new BorrowedReference(pointer);
		}

		/// <summary>Release the reference.</summary>
		public void Dispose()
		{
			if (pointer != IntPtr.Zero) CApi.Py_DecRef(pointer);
			pointer = IntPtr.Zero;
		}
	}
}
