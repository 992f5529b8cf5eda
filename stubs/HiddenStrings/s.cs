// Stand-in for the library's hidden-string helper `s.à(int)` (see README, "Stand-ins").
// It decodes nothing and holds no plain text: it hands on to global::am.bkh, so the same id gives
// the same token whichever helper is used.

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Hidden-string helper written as <c>s.à</c>; hands on to <c>global::am</c>.</summary>
	internal static class s
	{
		public static string à(int id) { return global::am.bkh(id); }
	}
}
