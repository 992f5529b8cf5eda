// Stand-in for the library's hidden-string helpers (see README, "Stand-ins").
// The real helpers decode strings that the code keeps hidden; this stand-in decodes nothing and
// holds no plain text. Each call returns a stable token made from its argument, so the same id
// always gives the same token and different ids give different tokens, whichever helper is used.

/// <summary>Hidden-string helper used unqualified and as <c>global::am</c>.</summary>
internal static class am
{
	/// <summary>The token for a hidden string id.</summary>
	public static string bkh(int id) { return "bkh" + id.ToString(System.Globalization.CultureInfo.InvariantCulture); }
	public static string kill(int id) { return bkh(id); }
	public static string G(int id) { return bkh(id); }
	/// <summary>A string that is not hidden: returned as it is.</summary>
	public static string Text(string text) { return text; }
}

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Hidden-string helper written as <c>Internal.am</c>; hands on to <c>global::am</c>.</summary>
	internal static partial class am
	{
		public static string bkh(int id) { return global::am.bkh(id); }
		public static string kill(int id) { return global::am.bkh(id); }
		public static string G(int id) { return global::am.bkh(id); }
		public static string Text(string text) { return text; }
	}

	/// <summary>Hidden-string helper written as <c>LanguageSupport</c>; hands on to <c>global::am</c>.</summary>
	internal static class LanguageSupport
	{
		public static string kill(int id) { return global::am.bkh(id); }
	}
}
