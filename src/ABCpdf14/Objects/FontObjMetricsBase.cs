using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// The metrics of a font object, read from its font dictionary: the character encoding (both
	/// ways), the glyph widths by character code and by character, the default width, and the
	/// kerning pairs. TRune is the character type, TRunePair a pair of them; the derived class
	/// converts between them and chars.
	/// </summary>
	internal abstract class FontObjMetricsBase<TRune, TRunePair>
	{
		public abstract TRune ToRune(char ch);
		public abstract TRune ToRune(int value);
		public abstract TRune ToRune(char high, char low);
		public abstract int GetRuneValue(TRune rune);
		public abstract bool RuneIsChar(TRune rune);
		public abstract bool RuneToChar(TRune rune, out char ch);
		public abstract TRunePair ToRunePair(TRune v0, TRune v1);
		public abstract TRunePair ToRunePair(char v0, char v1);
		public abstract TRunePair ToRunePair(int v0, int v1);

		/// <summary>Whether widths are checked against the glyphs of an embedded font.</summary>
		public bool ChecksGlyphs { get; set; }

		/// <summary>Whether LoadMetrics has run.</summary>
		public bool AreLoaded { get; private set; }

		/// <summary>Whether LoadKernings has run.</summary>
		public bool KerningsAreLoaded { get; private set; }

		internal IDictionary<char, char> mCharToEncoding = new Dictionary<char, char>();
		internal IDictionary<char, char> mEncodingToChar = new Dictionary<char, char>();
		internal IDictionary<char, string> mEncodingToString = new Dictionary<char, string>();
		internal IDictionary<int, int> mNativeWidths = new Dictionary<int, int>();
		internal IDictionary<TRune, int> mWidths = new Dictionary<TRune, int>();
		internal IDictionary<TRunePair, int> mKernings = new Dictionary<TRunePair, int>();
		internal int mDefaultWidth;

		/// <summary>The widths by character (characters outside the 16-bit range left out).</summary>
		public IDictionary<char, int> CharWidths
		{
			get
			{
				Dictionary<char, int> result = new Dictionary<char, int>();
				foreach (KeyValuePair<TRune, int> kv in mWidths)
				{
					char ch;
					if (RuneToChar(kv.Key, out ch))
						result[ch] = kv.Value;
				}
				return result;
			}
		}

		/// <summary>
		/// Reads the encoding and widths of a font: a simple font through /FirstChar, /Widths and
		/// /Encoding (a base encoding and /Differences), a composite font through the /W and /DW
		/// of its descendant font, with Identity mappings. A /ToUnicode map, when the font has
		/// one, gives the characters of its codes.
		/// </summary>
		public void LoadMetrics(FontObjMetricsC.LoadFlags flags, NDoc doc, NSoup soup, NIndirectObject font)
		{
			AreLoaded = true;
			PdfStore store = soup.S;
			NAtom dict = font.O.Atom;
			string subtype;
			AtomOps.TryGetName(AtomOps.DictGet(dict, "Subtype"), out subtype);
			Dictionary<int, string> codeToText = new Dictionary<int, string>();
			bool composite = subtype == "Type0";
			if (composite)
			{
				NAtom descendant = store.Resolve(AtomOps.ArrayGet(store.Resolve(AtomOps.DictGet(dict, "DescendantFonts")), 0));
				double dw;
				mDefaultWidth = AtomOps.TryGetNumber(store.Resolve(AtomOps.DictGet(descendant, "DW")), out dw) ? (int)dw : 1000;
				NAtom w = store.Resolve(AtomOps.DictGet(descendant, "W"));
				int n = AtomOps.ArrayCount(w);
				for (int i = 0; i + 1 < n;)
				{
					double first, last, width;
					if (!AtomOps.TryGetNumber(store.Resolve(AtomOps.ArrayGet(w, i)), out first)) break;
					NAtom next = store.Resolve(AtomOps.ArrayGet(w, i + 1));
					if (AtomOps.IsArray(next))
					{
						for (int k = 0; k < AtomOps.ArrayCount(next); k++)
							if (AtomOps.TryGetNumber(store.Resolve(AtomOps.ArrayGet(next, k)), out width))
								mNativeWidths[(int)first + k] = (int)width;
						i += 2;
					}
					else if (i + 2 < n && AtomOps.TryGetNumber(next, out last) && AtomOps.TryGetNumber(store.Resolve(AtomOps.ArrayGet(w, i + 2)), out width))
					{
						for (int c = (int)first; c <= (int)last && c - (int)first < 65536; c++)
							mNativeWidths[c] = (int)width;
						i += 3;
					}
					else break;
				}
			}
			else
			{
				double firstChar;
				AtomOps.TryGetNumber(store.Resolve(AtomOps.DictGet(dict, "FirstChar")), out firstChar);
				NAtom widths = store.Resolve(AtomOps.DictGet(dict, "Widths"));
				for (int i = 0; i < AtomOps.ArrayCount(widths); i++)
				{
					double width;
					if (AtomOps.TryGetNumber(store.Resolve(AtomOps.ArrayGet(widths, i)), out width))
						mNativeWidths[(int)firstChar + i] = (int)width;
				}
				NAtom descriptor = store.Resolve(AtomOps.DictGet(dict, "FontDescriptor"));
				double missing;
				mDefaultWidth = AtomOps.TryGetNumber(store.Resolve(AtomOps.DictGet(descriptor, "MissingWidth")), out missing) ? (int)missing : 0;
				for (int code = 0; code < 256; code++)
				{
					char ch = PdfEncodings.WinAnsi(code);
					if (ch != '\0') codeToText[code] = ch.ToString();
				}
				NAtom encoding = store.Resolve(AtomOps.DictGet(dict, "Encoding"));
				string baseName;
				if (AtomOps.IsDict(encoding))
				{
					AtomOps.TryGetName(store.Resolve(AtomOps.DictGet(encoding, "BaseEncoding")), out baseName);
					NAtom differences = store.Resolve(AtomOps.DictGet(encoding, "Differences"));
					int code = 0;
					for (int i = 0; i < AtomOps.ArrayCount(differences); i++)
					{
						NAtom item = AtomOps.ArrayGet(differences, i);
						double number;
						string glyph;
						if (AtomOps.TryGetNumber(item, out number)) code = (int)number;
						else if (AtomOps.TryGetName(item, out glyph))
						{
							string text = PdfEncodings.GlyphText(glyph);
							if (text != null) codeToText[code] = text;
							else codeToText.Remove(code);
							code++;
						}
					}
				}
			}
			// A ToUnicode map gives the characters of the codes it lists.
			PdfObject toUnicode = store.Deref(AtomOps.DictGet(dict, "ToUnicode"));
			if (toUnicode != null && toUnicode.Data != null)
			{
				byte[] data = NStreamObject.DecodeAll(toUnicode, true);
				foreach (KeyValuePair<int, string> kv in PdfEncodings.ReadToUnicode(data)) codeToText[kv.Key] = kv.Value;
			}
			foreach (KeyValuePair<int, string> kv in codeToText)
			{
				if (kv.Value.Length == 0 || kv.Key > 0xFFFF) continue;
				char code = (char)kv.Key;
				TRune rune = kv.Value.Length >= 2 && char.IsSurrogatePair(kv.Value[0], kv.Value[1]) ? ToRune(kv.Value[0], kv.Value[1]) : ToRune(kv.Value[0]);
				if (kv.Value.Length == 1)
				{
					if (!mCharToEncoding.ContainsKey(kv.Value[0])) mCharToEncoding[kv.Value[0]] = code;
					mEncodingToChar[code] = kv.Value[0];
				}
				mEncodingToString[code] = kv.Value;
				int width;
				if (mNativeWidths.TryGetValue(kv.Key, out width)) mWidths[rune] = width;
				else if ((flags & FontObjMetricsC.LoadFlags.LoadDefaultWidth) != 0) mWidths[rune] = mDefaultWidth;
			}
			if ((flags & FontObjMetricsC.LoadFlags.LoadNativeWidths) == 0) mNativeWidths.Clear();
		}

		/// <summary>
		/// Kerning pairs come from the font program, which is not read: the pair table is empty.
		/// </summary>
		public void LoadKernings(FontObjMetricsC.LoadFlags flags, NDoc doc, NSoup soup, NIndirectObject font)
		{
			KerningsAreLoaded = true;
		}
	}
}
