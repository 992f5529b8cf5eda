// Stand-in for the native engine (see README, "Stand-ins"): the check that the engine library is
// loaded before a native entry point is called. There is no native library here; the managed
// stand-in needs no loading, so NI does nothing (a native entry point called after it still
// fails with DllNotFoundException).
namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Loads the engine library before native calls (managed stand-in: nothing to load).</summary>
	internal static class NativeInvoke
	{
		public static void NI()
		{
		}
	}
}
