// Stand-in for the hidden-string helpers that the Elements files call (see README, "Stand-ins").
// The real helpers decode strings that the code keeps hidden; these decode nothing and hold no
// plain text. Each one hands on to global::am.bkh(id), so the same id gives the same token
// whichever helper is used. The static string fields (aip.*, aiv.*, aiq.*) have no id: each
// holds a token made from its class and field name, for example "aip.uq".

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>Hidden-string helper written as <c>StringTable.Get(id)</c>.</summary>
	internal static class StringTable
	{
		public static string Get(int id) { return global::am.bkh(id); }
	}

	/// <summary>Hidden-string helper written as <c>KnownXrefIndex.Frac(id)</c>.</summary>
	internal static class KnownXrefIndex
	{
		public static string Frac(int id) { return global::am.bkh(id); }
	}

	/// <summary>Hidden-string helper written as <c>Banal.TextXterm(id)</c>.</summary>
	internal static class Banal
	{
		public static string TextXterm(int id) { return global::am.bkh(id); }
	}

	/// <summary>Hidden-string helper written as <c>StringSupport.Internal(id)</c>.</summary>
	internal static class StringSupport
	{
		public static string Internal(int id) { return global::am.bkh(id); }
	}

	/// <summary>Hidden-string helper written as <c>InternalAlloc.id[id]</c>.</summary>
	internal static class InternalAlloc
	{
		/// <summary>Indexed by the hidden string id.</summary>
		public static readonly Ids id = new Ids();

		internal sealed class Ids
		{
			public string this[int id] { get { return global::am.bkh(id); } }
		}
	}

	/// <summary>Hidden-string helper written as <c>M.bkh(id)</c>.</summary>
	internal static class M
	{
		public static string bkh(int id) { return global::am.bkh(id); }
	}

	/// <summary>Hidden-string helper written as <c>XRefStreamElement.aih(id)</c>.</summary>
	internal static class XRefStreamElement
	{
		public static string aih(int id) { return global::am.bkh(id); }
	}

	/// <summary>Hidden strings held in static fields; each constant holds the token "aip.name".</summary>
	internal static class aip
	{
		public const string eg = "aip.eg", lv = "aip.lv", mb = "aip.mb", mm = "aip.mm", nx = "aip.nx",
			ov = "aip.ov", ow = "aip.ow", ox = "aip.ox", oy = "aip.oy", oz = "aip.oz", pa = "aip.pa",
			up = "aip.up", uq = "aip.uq", wj = "aip.wj", xk = "aip.xk";
	}

	/// <summary>Hidden strings held in static fields; each constant holds the token "aiq.name".</summary>
	internal static class aiq
	{
		public const string hg = "aiq.hg", lu = "aiq.lu", lv = "aiq.lv", ua = "aiq.ua";
	}

	/// <summary>Hidden strings held in static fields; each constant holds the token "aiv.name".</summary>
	internal static class aiv
	{
		public const string em = "aiv.em", ib = "aiv.ib", ls = "aiv.ls", lw = "aiv.lw", nm = "aiv.nm";
	}
}

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Hidden strings written as <c>Internal.StringTable.name</c>; each holds the token
	/// "StringTable.name".</summary>
	internal static class StringTable
	{
		public const string iih_Bad_Arg = "StringTable.iih_Bad_Arg";
	}
}

namespace WebAlvetor.ABCpdf14
{
	/// <summary>Hidden-string helper written as <c>WebAlvetor.ABCpdf14.am</c>; hands on to <c>global::am</c>.</summary>
	internal static class am
	{
		public static string bkh(int id) { return global::am.bkh(id); }
		public static string kill(int id) { return global::am.bkh(id); }
		public static string G(int id) { return global::am.bkh(id); }
		public static string Text(string text) { return text; }
	}
}

namespace WebAlvetor.ABCpdf14.bkh
{
	/// <summary>Hidden-string helper written as <c>EncodedStrings.bkh(id)</c>
	/// (<c>using EncodedStrings = WebAlvetor.ABCpdf14.bkh.aif</c>).</summary>
	internal static class aif
	{
		public static string bkh(int id) { return global::am.bkh(id); }
	}
}
