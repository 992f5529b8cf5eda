using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A callback the engine makes during an operation: fn is the engine function to hand on
	/// to, data the block of parameters (an OperationCallbackParams or a list request).
	/// </summary>
	internal delegate void OperationCallbackDelegate(GFunc fn, IntPtr data);
}
