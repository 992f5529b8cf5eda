/*
 * Builds the text of a ToUnicode CMap from a set of character codes and lookup tables.
 * MakeToUnicode first gathers each distinct code with its Unicode text in a sorted map. It then
 * writes the CMap header, a codespace range sized by singleByte, and the mappings in bfchar blocks
 * of at most 100 entries, and returns the builder.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Builds ToUnicode CMaps for fonts.
	/// </summary>
	internal static class ToUnicodeBuilder
	{
		/// <summary>
		/// A ToUnicode CMap for the codes in chars: each code maps to its string in encToString,
		/// else to its char in encToChar, else to itself. singleByte gives one-byte codes,
		/// otherwise two-byte codes.
		/// </summary>
		public static StringBuilder MakeToUnicode(string chars, IDictionary<char, char> encToChar, IDictionary<char, string> encToString, bool singleByte)
		{
			// The sorted map writes the codes in ascending order, and a code repeated in chars is
			// looked up only once.
			SortedDictionary<char, string> map = new SortedDictionary<char, string>();
			if (chars != null)
			{
				foreach (char code in chars)
				{
					if (map.ContainsKey(code))
						continue;
					string s;
					char c;
					// An empty string in encToString falls back to encToChar, then to the code
					// itself.
					if (encToString != null && encToString.TryGetValue(code, out s) && !string.IsNullOrEmpty(s))
						map[code] = s;
					else if (encToChar != null && encToChar.TryGetValue(code, out c))
						map[code] = c.ToString();
					else
						map[code] = code.ToString();
				}
			}
			// Codes are written as two hex digits for one-byte codes and four for two-byte codes,
			// so code 65 gives <41> or <0041>.
			string codeFormat = singleByte ? "X2" : "X4";
			StringBuilder sb = new StringBuilder();
			sb.Append("/CIDInit /ProcSet findresource begin\n12 dict begin\nbegincmap\n");
			sb.Append("/CIDSystemInfo << /Registry (Adobe) /Ordering (UCS) /Supplement 0 >> def\n");
			sb.Append("/CMapName /Adobe-Identity-UCS def\n/CMapType 2 def\n");
			sb.Append("1 begincodespacerange\n").Append(singleByte ? "<00> <FF>" : "<0000> <FFFF>").Append("\nendcodespacerange\n");
			List<KeyValuePair<char, string>> entries = new List<KeyValuePair<char, string>>(map);
			// Entries go out in blocks of at most 100, so 250 codes give blocks of 100, 100 and
			// 50.
			for (int start = 0; start < entries.Count; start += 100)
			{
				int n = System.Math.Min(100, entries.Count - start);
				sb.Append(n.ToString(CultureInfo.InvariantCulture)).Append(" beginbfchar\n");
				for (int i = start; i < start + n; i++)
				{
					sb.Append('<').Append(((int)entries[i].Key).ToString(codeFormat, CultureInfo.InvariantCulture)).Append("> <");
					// Each UTF-16 char of the value gets four hex digits, so a surrogate pair
					// gives eight.
					foreach (char u in entries[i].Value)
						sb.Append(((int)u).ToString("X4", CultureInfo.InvariantCulture));
					sb.Append(">\n");
				}
				sb.Append("endbfchar\n");
			}
			sb.Append("endcmap\nCMapName currentdict /CMap defineresource pop\nend\nend\n");
			return sb;
		}
	}
}
