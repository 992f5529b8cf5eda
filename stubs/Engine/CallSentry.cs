// Stand-in for the native engine (see README, "Stand-ins"): CallSentry, which hands a plain
// managed callback to the engine as the address of its function pointer (the same form that
// OperationSentry uses) and keeps the delegate alive while the engine works.
using System;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Holds a plain managed callback for the length of an engine call.
	/// </summary>
	internal sealed class CallSentry
	{
		private readonly ManagedDelegate mCallback;
		private readonly IntPtr mAddress;

		public CallSentry(ManagedDelegate callback)
		{
			mCallback = callback;
			mAddress = callback == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(callback);
		}

		/// <summary>The data string through which the engine finds the callback.</summary>
		public string GetCallbackDataString()
		{
			return Utilities.GetAddressString(mAddress);
		}

		/// <summary>Keeps the callback reachable up to this point.</summary>
		public void KeepAlive()
		{
			GC.KeepAlive(mCallback);
		}
	}
}
