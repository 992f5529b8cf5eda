using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14
{
	/// <summary>
	/// A font installed on the system.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ABCpdf14.XFont")]
	[Category("Component")]
	[Description("XFont Class.")]
	public sealed class XFont
	{
		private readonly NFont mFont;

		private XFont(NFont font)
		{
			mFont = font;
		}

		/// <summary>
		/// All installed fonts.
		/// </summary>
		public static IEnumerable<XFont> FindAll()
		{
			List<XFont> fonts = new List<XFont>();
			foreach (NFont f in NFont.Installed())
				fonts.Add(new XFont(f));
			return fonts;
		}

		/// <summary>
		/// The installed fonts with a name (family, full or PostScript name) equal to the one given,
		/// ignoring case.
		/// </summary>
		public static XFont[] FindByName(string name)
		{
			List<XFont> fonts = new List<XFont>();
			foreach (NFont f in NFont.Installed())
			{
				if (string.Equals(f.FamilyName, name, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(f.FullName, name, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(f.PostScriptName, name, StringComparison.OrdinalIgnoreCase))
					fonts.Add(new XFont(f));
			}
			return fonts.ToArray();
		}

		/// <summary>The family name.</summary>
		public string FamilyName { get { return mFont.FamilyName; } }

		/// <summary>The PostScript name.</summary>
		public string PostScriptName { get { return mFont.PostScriptName; } }

		/// <summary>The family, full and PostScript names.</summary>
		public IEnumerable<string> Names
		{
			get
			{
				List<string> names = new List<string>();
				foreach (string n in new string[] { mFont.FamilyName, mFont.FullName, mFont.PostScriptName })
					if (!string.IsNullOrEmpty(n) && !names.Contains(n))
						names.Add(n);
				return names;
			}
		}

		/// <summary>Whether the font is italic.</summary>
		public bool Italic { get { return mFont.Italic; } }

		/// <summary>The weight, 400 for regular and 700 for bold.</summary>
		public int Weight { get { return mFont.Weight; } }

		/// <summary>Whether the font holds symbols rather than letters.</summary>
		public bool Symbolic { get { return mFont.Symbolic; } }

		/// <summary>
		/// The double-byte languages the font covers; the engine stand-in reads none.
		/// </summary>
		public IList<LanguageType> SupportedDoubleByteLanguages { get { return new List<LanguageType>(); } }
	}
}
