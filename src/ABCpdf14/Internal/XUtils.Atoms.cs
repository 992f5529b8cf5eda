using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class XUtils
	{
		/// <summary>
		/// Returns the value read from a native handle, holding its owner alive until the read
		/// has finished.
		/// </summary>
		public static T KeepAlive<T>(object owner, T value)
		{
			GC.KeepAlive(owner);
			return value;
		}
	}
}
