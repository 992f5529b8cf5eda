// Stand-in for the hidden-string helpers that the Operations files call (see README, "Stand-ins").
// The real helpers decode strings that the code keeps hidden; these decode nothing and hold no
// plain text. Each helper with an id hands on to global::am.bkh(id), so the same id gives the same
// token whichever helper is used. AB("...") has a hidden literal instead of an id: it hands on to
// global::am.bkh with a stable hash of that literal. The Str.* fields have no id: each holds a
// token made from its class and field name, for example "Str.u1F0".

global using static WebAlvetor.ABCpdf14.Internal.HiddenLiteral;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>Hidden-string helper written as <c>am.bkh(id)</c> through the alias <c>am = azmi</c>.</summary>
	internal static class azmi
	{
		public static string bkh(int id) { return global::am.bkh(id); }
	}
}

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Hidden-string helper written as <c>Am.Method(id)</c>.</summary>
	internal static class Am
	{
		public static string Method(int id) { return global::am.bkh(id); }
	}

	/// <summary>Hidden-string helper written as <c>pdfcontext.@string(id)</c>.</summary>
	internal static class pdfcontext
	{
		public static string @string(int id) { return global::am.bkh(id); }
	}

	/// <summary>Hidden-string helper written as <c>AB("...")</c>, called unqualified.</summary>
	internal static class HiddenLiteral
	{
		/// <summary>The token for a hidden literal: a stable (FNV-1a) hash of its characters as id.</summary>
		public static string AB(string hidden)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in hidden) { h = (h ^ c) * 16777619; }
				return global::am.bkh(h);
			}
		}
	}

	/// <summary>Hidden-string fields written as <c>Str.name</c>; each holds a token made from its name.</summary>
	internal static class Str
	{
		public static readonly string _ = "Str._";
		public static readonly string __ = "Str.__";
		public static readonly string __5 = "Str.__5";
		public static readonly string __u142 = "Str.__u142";
		public static readonly string _u12 = "Str._u12";
		public static readonly string _u13 = "Str._u13";
		public static readonly string _u1522 = "Str._u1522";
		public static readonly string _u17 = "Str._u17";
		public static readonly string _u18 = "Str._u18";
		public static readonly string _u195 = "Str._u195";
		public static readonly string _u1B = "Str._u1B";
		public static readonly string _u32 = "Str._u32";
		public static readonly string _u33 = "Str._u33";
		public static readonly string _u516 = "Str._u516";
		public static readonly string _u532 = "Str._u532";
		public static readonly string _u56B = "Str._u56B";
		public static readonly string _u761 = "Str._u761";
		public static readonly string _u82B = "Str._u82B";
		public static readonly string _uD94 = "Str._uD94";
		public static readonly string u11 = "Str.u11";
		public static readonly string u11A = "Str.u11A";
		public static readonly string u121 = "Str.u121";
		public static readonly string u139 = "Str.u139";
		public static readonly string u14 = "Str.u14";
		public static readonly string u1D = "Str.u1D";
		public static readonly string u1D2 = "Str.u1D2";
		public static readonly string u1F0 = "Str.u1F0";
		public static readonly string u1F1 = "Str.u1F1";
		public static readonly string u20 = "Str.u20";
		public static readonly string u24f = "Str.u24f";
		public static readonly string u259 = "Str.u259";
		public static readonly string u2A0 = "Str.u2A0";
		public static readonly string u2A1 = "Str.u2A1";
		public static readonly string u2A2 = "Str.u2A2";
		public static readonly string u2A3 = "Str.u2A3";
		public static readonly string u2A4 = "Str.u2A4";
		public static readonly string u2A5 = "Str.u2A5";
		public static readonly string u2A6 = "Str.u2A6";
		public static readonly string u2A7 = "Str.u2A7";
		public static readonly string u2A8 = "Str.u2A8";
		public static readonly string u2A9 = "Str.u2A9";
		public static readonly string u31A = "Str.u31A";
		public static readonly string u36 = "Str.u36";
		public static readonly string u3C = "Str.u3C";
		public static readonly string u3E = "Str.u3E";
		public static readonly string u4F = "Str.u4F";
		public static readonly string u4F6 = "Str.u4F6";
		public static readonly string u508 = "Str.u508";
		public static readonly string u55C = "Str.u55C";
		public static readonly string u564 = "Str.u564";
		public static readonly string u5A = "Str.u5A";
		public static readonly string u62F = "Str.u62F";
		public static readonly string u638 = "Str.u638";
		public static readonly string u640 = "Str.u640";
		public static readonly string u69B = "Str.u69B";
		public static readonly string u69C = "Str.u69C";
		public static readonly string u6F0 = "Str.u6F0";
		public static readonly string u70B = "Str.u70B";
		public static readonly string u711 = "Str.u711";
		public static readonly string u754 = "Str.u754";
		public static readonly string u76B = "Str.u76B";
		public static readonly string u797 = "Str.u797";
		public static readonly string u7B = "Str.u7B";
		public static readonly string u7B6 = "Str.u7B6";
		public static readonly string u7C1 = "Str.u7C1";
		public static readonly string u7D = "Str.u7D";
		public static readonly string u7DA = "Str.u7DA";
		public static readonly string u81 = "Str.u81";
		public static readonly string u84B = "Str.u84B";
		public static readonly string u88B = "Str.u88B";
		public static readonly string u95 = "Str.u95";
		public static readonly string u98 = "Str.u98";
		public static readonly string u99D = "Str.u99D";
		public static readonly string u9B = "Str.u9B";
		public static readonly string u9E = "Str.u9E";
	}
}

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>Hidden-string helper written as <c>Enhance.bkh(id)</c>.</summary>
	internal static class Enhance
	{
		public static string bkh(int id) { return global::am.bkh(id); }
	}
}

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Hidden-string constants written as <c>KnownNames.name</c> (also in switch cases); each holds a token made from its name.</summary>
	internal static class KnownNames
	{
		public const string CIDFontType2 = "KnownNames.CIDFontType2";
		public const string Font = "KnownNames.Font";
		public const string K = "KnownNames.K";
		public const string Lang = "KnownNames.Lang";
		public const string Link = "KnownNames.Link";
		public const string MarkInfo = "KnownNames.MarkInfo";
		public const string OpenSquare = "KnownNames.OpenSquare";
		public const string P = "KnownNames.P";
		public const string Pg = "KnownNames.Pg";
		public const string S = "KnownNames.S";
		public const string StructElem = "KnownNames.StructElem";
		public const string StructTreeRoot = "KnownNames.StructTreeRoot";
		public const string T = "KnownNames.T";
		public const string ViewerPreferences = "KnownNames.ViewerPreferences";
		public const string Widget = "KnownNames.Widget";
	}
}
