// Stand-in for the native engine (see README, "Stand-ins"): GFunc, the engine's function handle
// that it passes to an operation callback. The stand-in engine makes no callbacks, so a GFunc is
// only ever the null handle or one wrapped by a caller.
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// A native function handle handed to an operation callback.
	/// </summary>
	internal struct GFunc
	{
		private IntPtr mPtr;

		public GFunc(IntPtr ptr) { mPtr = ptr; }

		/// <summary>Whether the handle is null (the callback is a plain request).</summary>
		public bool IsNull { get { return mPtr == IntPtr.Zero; } }
	}
}
