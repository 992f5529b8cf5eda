using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The engine function an operation callback hands on to (through NDoc.GenericCallback) once
	/// it has done its part; a null function means there is nothing to hand on to.
	/// </summary>
	internal struct GFunc
	{
		internal IntPtr P;

		public bool IsNull { get { return P == IntPtr.Zero; } }
	}
}
