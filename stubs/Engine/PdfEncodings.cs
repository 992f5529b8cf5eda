// Stand-in for the native engine (see README, "Stand-ins"): font encodings for reading font
// metrics: WinAnsiEncoding codes, glyph names (single letters, digits, common punctuation and
// the uniXXXX / uXXXX forms; other names are not known) and ToUnicode CMaps (bfchar and bfrange).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Font encodings (managed stand-in).</summary>
	internal static class PdfEncodings
	{
		private static readonly Encoding Cp1252 = Encoding.GetEncoding(1252);

		/// <summary>The character of a WinAnsiEncoding code; '\0' for codes without one.</summary>
		public static char WinAnsi(int code)
		{
			if (code < 32 || code > 255 || code == 127) return '\0';
			string s = Cp1252.GetString(new[] { (byte)code });
			return s.Length == 1 && s[0] != '?' || code == '?' ? s[0] : '\0';
		}

		private static readonly Dictionary<string, string> sNames = new Dictionary<string, string>(StringComparer.Ordinal)
		{
			{ "space", " " }, { "exclam", "!" }, { "quotedbl", "\"" }, { "numbersign", "#" }, { "dollar", "$" },
			{ "percent", "%" }, { "ampersand", "&" }, { "quotesingle", "'" }, { "quoteright", "\u2019" },
			{ "parenleft", "(" }, { "parenright", ")" }, { "asterisk", "*" }, { "plus", "+" }, { "comma", "," },
			{ "hyphen", "-" }, { "period", "." }, { "slash", "/" }, { "zero", "0" }, { "one", "1" }, { "two", "2" },
			{ "three", "3" }, { "four", "4" }, { "five", "5" }, { "six", "6" }, { "seven", "7" }, { "eight", "8" },
			{ "nine", "9" }, { "colon", ":" }, { "semicolon", ";" }, { "less", "<" }, { "equal", "=" },
			{ "greater", ">" }, { "question", "?" }, { "at", "@" }, { "bracketleft", "[" }, { "backslash", "\\" },
			{ "bracketright", "]" }, { "asciicircum", "^" }, { "underscore", "_" }, { "grave", "`" },
			{ "quoteleft", "\u2018" }, { "braceleft", "{" }, { "bar", "|" }, { "braceright", "}" },
			{ "asciitilde", "~" }, { "bullet", "\u2022" }, { "endash", "\u2013" }, { "emdash", "\u2014" },
			{ "quotedblleft", "\u201C" }, { "quotedblright", "\u201D" }, { "ellipsis", "\u2026" },
		};

		/// <summary>The text of a glyph name, or null when the name is not known.</summary>
		public static string GlyphText(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			int dot = name.IndexOf('.');
			if (dot > 0) name = name.Substring(0, dot);
			if (name.Length == 1 && char.IsLetter(name[0])) return name;
			string text;
			if (sNames.TryGetValue(name, out text)) return text;
			int value;
			if (name.Length == 7 && name.StartsWith("uni", StringComparison.Ordinal)
				&& int.TryParse(name.Substring(3), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
				return char.ConvertFromUtf32(value);
			if (name.Length >= 5 && name.Length <= 7 && name[0] == 'u'
				&& int.TryParse(name.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)
				&& value <= 0x10FFFF && (value < 0xD800 || value > 0xDFFF))
				return char.ConvertFromUtf32(value);
			return null;
		}

		/// <summary>The code-to-text entries of a ToUnicode CMap (bfchar and bfrange sections).</summary>
		public static Dictionary<int, string> ReadToUnicode(byte[] data)
		{
			Dictionary<int, string> result = new Dictionary<int, string>();
			if (data == null) return result;
			List<string> tokens = Tokens(Encoding.GetEncoding(28591).GetString(data));
			for (int i = 0; i < tokens.Count; i++)
			{
				if (tokens[i] == "beginbfchar")
				{
					for (i++; i + 1 < tokens.Count && tokens[i] != "endbfchar"; i += 2)
					{
						int code;
						if (Hex(tokens[i], out code)) result[code] = HexText(tokens[i + 1]);
					}
				}
				else if (tokens[i] == "beginbfrange")
				{
					for (i++; i + 2 < tokens.Count && tokens[i] != "endbfrange";)
					{
						int lo, hi;
						Hex(tokens[i], out lo);
						Hex(tokens[i + 1], out hi);
						if (tokens[i + 2] == "[")
						{
							int k = i + 3;
							for (int c = lo; k < tokens.Count && tokens[k] != "]"; c++, k++) result[c] = HexText(tokens[k]);
							i = k + 1;
						}
						else
						{
							string start = HexText(tokens[i + 2]);
							for (int c = lo; c <= hi && c - lo < 65536 && start.Length > 0; c++)
								result[c] = start.Substring(0, start.Length - 1) + (char)(start[start.Length - 1] + (c - lo));
							i += 3;
						}
					}
				}
			}
			return result;
		}

		private static List<string> Tokens(string text)
		{
			List<string> tokens = new List<string>();
			for (int i = 0; i < text.Length;)
			{
				char c = text[i];
				if (char.IsWhiteSpace(c)) { i++; continue; }
				if (c == '%') { while (i < text.Length && text[i] != '\n' && text[i] != '\r') i++; continue; }
				if (c == '<' && i + 1 < text.Length && text[i + 1] != '<')
				{
					int end = text.IndexOf('>', i);
					if (end < 0) end = text.Length - 1;
					tokens.Add(text.Substring(i, end - i + 1));
					i = end + 1;
					continue;
				}
				if (c == '[' || c == ']') { tokens.Add(c.ToString()); i++; continue; }
				int s = i;
				while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '<' && text[i] != '[' && text[i] != ']') i++;
				if (i == s) i++;
				tokens.Add(text.Substring(s, i - s));
			}
			return tokens;
		}

		private static bool Hex(string token, out int value)
		{
			value = 0;
			if (!token.StartsWith("<", StringComparison.Ordinal)) return false;
			string digits = token.Trim('<', '>').Replace(" ", "");
			return digits.Length > 0 && digits.Length <= 8 && int.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
		}

		private static string HexText(string token)
		{
			string digits = token.Trim('<', '>').Replace(" ", "");
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i + 4 <= digits.Length; i += 4)
			{
				int unit;
				if (int.TryParse(digits.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unit)) sb.Append((char)unit);
			}
			if (digits.Length == 2)
			{
				int b;
				if (int.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b)) sb.Append((char)b);
			}
			return sb.ToString();
		}
	}
}
