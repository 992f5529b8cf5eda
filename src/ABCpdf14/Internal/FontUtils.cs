using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Font names: the standard 14 fonts and their abbreviations.
	/// </summary>
	internal static class FontUtils
	{
		private static readonly string[] sBase14 =
		{
			"Courier", "Courier-Bold", "Courier-Oblique", "Courier-BoldOblique",
			"Helvetica", "Helvetica-Bold", "Helvetica-Oblique", "Helvetica-BoldOblique",
			"Times-Roman", "Times-Bold", "Times-Italic", "Times-BoldItalic",
			"Symbol", "ZapfDingbats"
		};

		/// <summary>
		/// The full name for an abbreviated standard font name (as inline images and form fields
		/// write them: Helv, Cour, TiRo, ZaDb, ...); other names as they are. A subset prefix
		/// ("ABCDEF+") is dropped.
		/// </summary>
		public static string ExpandAbbreviatedNames(string name)
		{
			if (string.IsNullOrEmpty(name))
				return name;
			int plus = name.IndexOf('+');
			if (plus == 6)
				name = name.Substring(7);
			switch (name)
			{
				case "Helv": return "Helvetica";
				case "HeBo": return "Helvetica-Bold";
				case "HeOb": return "Helvetica-Oblique";
				case "HeBO": return "Helvetica-BoldOblique";
				case "Cour": return "Courier";
				case "CoBo": return "Courier-Bold";
				case "CoOb": return "Courier-Oblique";
				case "CoBO": return "Courier-BoldOblique";
				case "TiRo": return "Times-Roman";
				case "TiBo": return "Times-Bold";
				case "TiIt": return "Times-Italic";
				case "TiBI": return "Times-BoldItalic";
				case "Symb": return "Symbol";
				case "ZaDb": return "ZapfDingbats";
			}
			return name;
		}

		/// <summary>
		/// The standard 14 font that can stand in for the named font, or null. Names match with
		/// their style suffix written ",Bold", "-Bold" or "Bold" after the family; Arial and
		/// Times New Roman stand in as Helvetica and Times, Courier New as Courier.
		/// </summary>
		public static string FindBase14SubstituteFont(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			foreach (string f in sBase14)
				if (string.Equals(f, name, StringComparison.OrdinalIgnoreCase))
					return f;
			string n = name.Replace(" ", "").Replace(",", "-");
			string lower = n.ToLowerInvariant();
			bool bold = lower.Contains("bold");
			bool italic = lower.Contains("italic") || lower.Contains("oblique");
			if (lower.StartsWith("arial") || lower.StartsWith("helvetica"))
				return "Helvetica" + (bold ? (italic ? "-BoldOblique" : "-Bold") : (italic ? "-Oblique" : ""));
			if (lower.StartsWith("couriernew") || lower.StartsWith("courier"))
				return "Courier" + (bold ? (italic ? "-BoldOblique" : "-Bold") : (italic ? "-Oblique" : ""));
			if (lower.StartsWith("timesnewroman") || lower.StartsWith("times"))
				return bold ? (italic ? "Times-BoldItalic" : "Times-Bold") : (italic ? "Times-Italic" : "Times-Roman");
			if (lower.StartsWith("symbol"))
				return "Symbol";
			if (lower.StartsWith("zapfdingbats"))
				return "ZapfDingbats";
			return null;
		}
	}
}
