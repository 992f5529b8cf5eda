// Stand-in for the native engine (see README, "Stand-ins"): the callback signature through which
// the engine calls an operation back while it works (function handle, parameter block).
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A callback the engine makes into managed code during an operation.
	/// </summary>
	internal delegate void OperationCallbackDelegate(GFunc fn, IntPtr data);
}
