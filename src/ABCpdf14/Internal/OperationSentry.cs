using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Keeps an operation callback alive while the engine may call it, and gives the string the
	/// engine finds it by (its address) for the parameter strings of engine calls.
	/// </summary>
	internal sealed class OperationSentry
	{
		private readonly OperationCallbackDelegate mCallback;
		private readonly IntPtr mAddress;

		public OperationSentry(OperationCallbackDelegate callback)
		{
			mCallback = callback;
			mAddress = callback == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(callback);
		}

		/// <summary>The callback's address as the engine reads it.</summary>
		public string GetCallbackDataString()
		{
			return Utilities.GetAddressString(mAddress);
		}

		/// <summary>The callback's address followed by a parameter.</summary>
		public string GetParameterString(string parameter)
		{
			return GetCallbackDataString() + " " + (parameter ?? string.Empty);
		}

		/// <summary>Keeps the callback reachable up to this call.</summary>
		public void KeepAlive()
		{
			GC.KeepAlive(mCallback);
		}
	}
}
