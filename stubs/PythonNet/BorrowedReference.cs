// Part of the Python.NET shim (stand-in for the WebAlvetor.PythonNet.Runtime fork, which is not in
// the repository). Unlike pythonnet's own (internal, stack-only) type, this one may be held in
// fields. It owns nothing.
using System;

namespace WebAlvetor.PythonNet.Runtime
{
	/// <summary>
	/// A Python object pointer whose reference is owned elsewhere.
	/// </summary>
	public readonly partial struct BorrowedReference
	{
		private readonly IntPtr pointer;

		internal BorrowedReference(IntPtr pointer) { this.pointer = pointer; }

		/// <summary>Whether this points at no object.</summary>
		public bool IsNull { get { return pointer == IntPtr.Zero; } }

		internal IntPtr DangerousGetAddress() { return pointer; }

		/// <summary>Same object.</summary>
		public static bool operator ==(BorrowedReference a, BorrowedReference b) { return a.pointer == b.pointer; }
		/// <summary>Other object.</summary>
		public static bool operator !=(BorrowedReference a, BorrowedReference b) { return a.pointer != b.pointer; }
		/// <summary>Same object.</summary>
		public override bool Equals(object obj) { return obj is BorrowedReference && ((BorrowedReference)obj).pointer == pointer; }
		/// <summary>Hash of the pointer.</summary>
		public override int GetHashCode() { return pointer.GetHashCode(); }
	}
}
