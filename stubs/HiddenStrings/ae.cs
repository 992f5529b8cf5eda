// Stand-in for the hidden-string helper written as ae.amy(int) (see README, "Stand-ins").
// It decodes nothing and holds no plain text: it hands on to global::am.bkh, so the same id
// gives the same token whichever helper is used.

/// <summary>Hidden-string helper used by the HTML options; hands on to <c>global::am</c>.</summary>
internal static class ae
{
	public static string amy(int id) { return global::am.bkh(id); }
}
