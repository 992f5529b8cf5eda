// Stand-in for the library's hidden-string helpers (see README, "Stand-ins"): um.sig, which
// CFFFontObject calls. It decodes nothing and holds no plain text: it hands on to global::am, so
// the same id gives the same token whichever helper is used.

/// <summary>Hidden-string helper used unqualified as <c>um</c>.</summary>
internal static class um
{
	/// <summary>The token for a hidden string id.</summary>
	public static string sig(ulong id) { return global::am.bkh(unchecked((int)id)); }
}
