// Stand-in for the native engine (see README, "Stand-ins"): the plain callback signature (data,
// parameter block) that the engine uses for the text vectorizing callbacks.
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A plain callback the engine makes into managed code.
	/// </summary>
	internal delegate void ManagedDelegate(IntPtr data, IntPtr parameters);
}
