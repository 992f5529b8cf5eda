// Stand-in for the native engine (see README, "Stand-ins"): CallSentry, which hands a plain
// managed callback to the engine as a data string and keeps it alive while the engine works.
// The stand-in registers the callback in CallbackRegistry; it is released when the sentry is
// collected.
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Holds a plain managed callback for the length of an engine call.
	/// </summary>
	internal sealed class CallSentry
	{
		private readonly ManagedDelegate mCallback;
		private readonly string mKey;

		public CallSentry(ManagedDelegate callback)
		{
			mCallback = callback;
			mKey = CallbackRegistry.Register(callback);
		}

		~CallSentry()
		{
			CallbackRegistry.Release(mKey);
		}

		/// <summary>The data string through which the engine finds the callback.</summary>
		public string GetCallbackDataString()
		{
			return mKey;
		}

		/// <summary>Keeps the callback reachable up to this point.</summary>
		public void KeepAlive()
		{
			GC.KeepAlive(mCallback);
			GC.KeepAlive(this);
		}
	}
}
