// Stand-in for the library's CFF font subsetter (see README, "Stand-ins"), which is not here.
// Font subsetting is not rebuilt: this stand-in reads nothing from the
// font program, finds no glyph names, and gives back the font program unchanged, so
// CFFFontObject.Subset reports that nothing changed and the embedded font stays whole.
using System.Collections.Generic;
using System.IO;

namespace WebAlvetor.ABCpdf14.Subset
{
	internal sealed class CFFSubsetter
	{
		private readonly byte[] mData;

		public CFFSubsetter(Stream stream)
		{
			MemoryStream copy = new MemoryStream();
			stream.CopyTo(copy);
			mData = copy.ToArray();
		}

		/// <summary>The glyph names for the characters of text: none are found.</summary>
		public HashSet<string> UnicodeToGlyphNames(string text)
		{
			return new HashSet<string>();
		}

		/// <summary>The glyph names for the codes of text: none are found.</summary>
		public HashSet<string> EncodingToGlyphNames(string text, string[] differences)
		{
			return new HashSet<string>();
		}

		/// <summary>The font program cut down to the glyphs given: the program unchanged.</summary>
		public byte[] Subset(HashSet<string> names, HashSet<uint> codes)
		{
			return (byte[])mData.Clone();
		}
	}
}
