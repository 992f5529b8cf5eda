// Stand-in for the native engine (see README, "Stand-ins"): the table through which the engine
// finds a managed callback from the callback data string that an operation passes it. The
// stand-in engine never calls back, but the table keeps the same contract: a registered callback
// can be found again by its string until it is released.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Registered managed callbacks, keyed by the data string handed to the engine.
	/// </summary>
	internal static class CallbackRegistry
	{
		private static readonly Dictionary<string, Delegate> sCallbacks = new Dictionary<string, Delegate>();
		private static int sNext;

		/// <summary>Registers a callback and returns its data string.</summary>
		public static string Register(Delegate callback)
		{
			string key = "callback:" + Interlocked.Increment(ref sNext).ToString(CultureInfo.InvariantCulture);
			lock (sCallbacks) { sCallbacks[key] = callback; }
			return key;
		}

		/// <summary>The callback registered under a data string, or null.</summary>
		public static Delegate Find(string key)
		{
			Delegate d;
			lock (sCallbacks) { sCallbacks.TryGetValue(key, out d); }
			return d;
		}

		/// <summary>Forgets a callback.</summary>
		public static void Release(string key)
		{
			lock (sCallbacks) { sCallbacks.Remove(key); }
		}
	}
}
