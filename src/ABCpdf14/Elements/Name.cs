/*
 * Gathers entry names and values as compile-time string constants, and wraps a single name text in
 * an instance that ToString hands back unchanged. The constants are plain strings, so code
 * compares them with entry keys directly and never needs a Name instance for that. Instances can
 * only be created inside this assembly, through the internal constructor.
 */
using System;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The name of an element, given by <see cref="Element.Name"/>, and the entry names and values
	/// that element types read through <c>Name</c>. Each constant holds the name it is called by.
	/// </summary>
	public sealed class Name
	{
		public const string A = "A";
		public const string A1 = "A1";
		public const string A2 = "A2";
		/// <summary>
		/// AD3 holds "3DA", and I3D below holds "3DI": a C# identifier cannot begin with a digit,
		/// so these identifiers do not spell out their text.
		/// </summary>
		public const string AD3 = "3DA";
		public const string AIS = "AIS";
		public const string AP = "AP";
		public const string B = "B";
		public const string BE = "BE";
		public const string BS = "BS";
		public const string C = "C";
		public const string D = "D";
		public const string D1 = "D1";
		public const string D2 = "D2";
		public const string DIS = "DIS";
		public const string DR = "DR";
		public const string EPSG = "EPSG";
		/// <summary>
		/// FULLSCREEN, POPUP, STYLE, TRANSPARENT and WINDOW hold mixed-case text, and string
		/// equality is case-sensitive, so "Fullscreen" matches FULLSCREEN but "FULLSCREEN" does
		/// not.
		/// </summary>
		public const string FULLSCREEN = "Fullscreen";
		public const string G = "G";
		public const string I = "I";
		public const string I3D = "3DI";
		public const string IC = "IC";
		public const string IT = "IT";
		public const string L = "L";
		public const string LE = "LE";
		public const string Level1 = "Level1";
		public const string Linear = "Linear";
		public const string MN = "MN";
		public const string Measure = "Measure";
		public const string N1 = "N1";
		public const string N2 = "N2";
		public const string NP = "NP";
		public const string None = "None";
		public const string Open = "Open";
		public const string Oscillating = "Oscillating";
		public const string P = "P";
		public const string PC = "PC";
		public const string PI = "PI";
		public const string PO = "PO";
		public const string POPUP = "Popup";
		public const string PV = "PV";
		public const string Parent = "Parent";
		public const string Path = "Path";
		public const string R = "R";
		public const string S = "S";
		public const string STYLE = "Style";
		public const string Subtype = "Subtype";
		public const string TB = "TB";
		public const string TM = "TM";
		public const string TP = "TP";
		public const string TRANSPARENT = "Transparent";
		public const string TS = "TS";
		public const string TX = "TX";
		public const string TY = "TY";
		public const string Type = "Type";
		public const string U = "U";
		public const string UT = "UT";
		public const string V = "V";
		public const string Vertices = "Vertices";
		public const string WINDOW = "Window";
		public const string WKT = "WKT";
		public const string XA = "XA";
		public const string XD = "XD";

		/// <summary>
		/// This is set once by the constructor and read only by ToString. A null passed in is kept,
		/// so ToString can then return null.
		/// </summary>
		private readonly string mText;

		internal Name(string text) { mText = text; }

		/// <summary>The name as text.</summary>
		public override string ToString() { return mText; }
	}
}
