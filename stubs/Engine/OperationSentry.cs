// Stand-in for the native engine (see README, "Stand-ins"): OperationSentry, which hands an
// operation callback to the engine as a data string and keeps it alive while the engine works.
// The stand-in registers the callback in CallbackRegistry; it is released when the sentry is
// collected.
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Holds an operation callback for the length of an engine call.
	/// </summary>
	internal sealed class OperationSentry
	{
		private readonly OperationCallbackDelegate mCallback;
		private readonly string mKey;

		public OperationSentry(OperationCallbackDelegate callback)
		{
			mCallback = callback;
			mKey = CallbackRegistry.Register(callback);
		}

		~OperationSentry()
		{
			CallbackRegistry.Release(mKey);
		}

		/// <summary>The data string through which the engine finds the callback.</summary>
		public string GetCallbackDataString()
		{
			return mKey;
		}

		/// <summary>The callback data string followed by a parameter, one a line.</summary>
		public string GetParameterString(string parameter)
		{
			return mKey + "\n" + parameter;
		}

		/// <summary>Keeps the callback reachable up to this point.</summary>
		public void KeepAlive()
		{
			GC.KeepAlive(mCallback);
			GC.KeepAlive(this);
		}
	}
}
