// Stand-in for the native engine (see README, "Stand-ins"): the PDF object syntax parser.
// It reads numbers, names with #xx escapes, literal strings with escapes and balanced
// parentheses, hexadecimal strings, arrays, dictionaries, `n g R` references, booleans and null,
// from text or from bytes at an offset (giving back the position after the object, so a file
// reader can parse objects in place). Content streams are read into operands and operators,
// inline images (BI ... ID data EI) included. Malformed object syntax gives no object (null).

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Parser of PDF object syntax and content streams.</summary>
	internal sealed class NAtomParser
	{
		private readonly byte[] mBytes;
		private readonly string mText;
		private readonly int mEnd;
		private int mPos;
		private List<int> mOffsets;
		private int mOffsetBase;

		/// <summary>Thrown inside the parser for malformed syntax; never leaves it.</summary>
		private sealed class SyntaxError : Exception { }

		private NAtomParser(byte[] bytes, string text, int start, int end)
		{
			mBytes = bytes;
			mText = text;
			mPos = start;
			mEnd = end;
		}

		// ---- entry points ----

		/// <summary>Parses one object from bytes between start and end; null when there is no object or it is malformed.</summary>
		internal static NAtomNode ParseObject(byte[] data, int start, int end, out int next)
		{
			next = start;
			if (data == null) return null;
			if (end > data.Length || end < 0) end = data.Length;
			var p = new NAtomParser(data, null, start, end);
			NAtomNode n = p.TryParse();
			if (n != null) next = p.mPos;
			return n;
		}

		/// <summary>Parses a whole text as one object: null when it is malformed or anything but white space follows the object.</summary>
		internal static NAtomNode ParseWhole(string text)
		{
			if (text == null) return null;
			var p = new NAtomParser(null, text, 0, text.Length);
			NAtomNode n = p.TryParse();
			if (n == null) return null;
			p.SkipWhite();
			return p.mPos < p.mEnd ? null : n;
		}

		/// <summary>Parses a content stream into an array of operands and operators.</summary>
		internal static NAtomNode ParseContent(string text)
		{
			var p = new NAtomParser(null, text ?? "", 0, text == null ? 0 : text.Length);
			return p.ReadContent();
		}

		/// <summary>Parses a content stream into an array of operands and operators.</summary>
		internal static NAtomNode ParseContent(byte[] data, int start, int end)
		{
			return ParseContent(data, start, end, null, 0);
		}

		/// <summary>
		/// Parses a content stream into an array of operands and operators; when offsets is given,
		/// the position of each atom in the data (less start, plus offsetBase) is added to it.
		/// </summary>
		internal static NAtomNode ParseContent(byte[] data, int start, int end, List<int> offsets, int offsetBase)
		{
			if (data == null) data = new byte[0];
			if (end > data.Length || end < 0) end = data.Length;
			var p = new NAtomParser(data, null, start, end);
			p.mOffsets = offsets;
			p.mOffsetBase = offsetBase - start;
			return p.ReadContent();
		}

		// ---- characters ----

		private int At(int i)
		{
			if (i >= mEnd) return -1;
			return mBytes != null ? mBytes[i] : mText[i];
		}

		private static bool IsWhite(int c)
		{
			return c == 0 || c == 9 || c == 10 || c == 12 || c == 13 || c == 32;
		}

		private static bool IsDelimiter(int c)
		{
			return c == '(' || c == ')' || c == '<' || c == '>' || c == '[' || c == ']' || c == '{' || c == '}' || c == '/' || c == '%';
		}

		private static bool IsRegular(int c)
		{
			return c >= 0 && !IsWhite(c) && !IsDelimiter(c);
		}

		private static int HexValue(int c)
		{
			if (c >= '0' && c <= '9') return c - '0';
			if (c >= 'A' && c <= 'F') return c - 'A' + 10;
			if (c >= 'a' && c <= 'f') return c - 'a' + 10;
			return -1;
		}

		private void SkipWhite()
		{
			while (mPos < mEnd) {
				int c = At(mPos);
				if (IsWhite(c)) {
					mPos++;
				} else if (c == '%') {
					while (mPos < mEnd && At(mPos) != 10 && At(mPos) != 13) mPos++;
				} else {
					break;
				}
			}
		}

		private string ReadRegular()
		{
			int start = mPos;
			while (mPos < mEnd && IsRegular(At(mPos))) mPos++;
			if (mBytes != null) return NAtomNode.Latin1(mBytes, start, mPos - start);
			return mText.Substring(start, mPos - start);
		}

		// ---- objects ----

		private NAtomNode TryParse()
		{
			try {
				SkipWhite();
				if (mPos >= mEnd) return null;
				return Parse(false);
			} catch (SyntaxError) {
				return null;
			}
		}

		/// <summary>
		/// Reads one object at the current position. In a content stream (inContent) an unknown
		/// keyword is an operator and references are not looked for.
		/// </summary>
		private NAtomNode Parse(bool inContent)
		{
			SkipWhite();
			int c = At(mPos);
			switch (c) {
				case -1:
					throw new SyntaxError();
				case '[':
					return ReadArray(inContent);
				case '<':
					if (At(mPos + 1) == '<') return ReadDict(inContent);
					return ReadHexString();
				case '(':
					return ReadLiteralString();
				case '/':
					return ReadName();
				case ')':
				case '>':
				case ']':
				case '{':
				case '}':
					throw new SyntaxError();
			}
			if (c == '+' || c == '-' || c == '.' || (c >= '0' && c <= '9')) {
				int start = mPos;
				NAtomNode num = ReadNumber();
				if (num != null) {
					if (!inContent && !num.IsReal && num.Int >= 0) {
						NAtomNode r = TryReadRef(num);
						if (r != null) return r;
					}
					return num;
				}
				mPos = start;
			}
			string word = ReadRegular();
			if (word.Length == 0) throw new SyntaxError();
			if (word == "true") return NAtomNode.NewBool(true);
			if (word == "false") return NAtomNode.NewBool(false);
			if (word == "null") return new NAtomNode(AtomType.Null);
			if (inContent) return NAtomNode.NewOp(word);
			throw new SyntaxError();
		}

		private NAtomNode ReadNumber()
		{
			int start = mPos;
			int c = At(mPos);
			if (c == '+' || c == '-') mPos++;
			int digits = 0, fraction = 0;
			bool dot = false;
			while (true) {
				c = At(mPos);
				if (c >= '0' && c <= '9') {
					if (dot) fraction++; else digits++;
					mPos++;
				} else if (c == '.' && !dot) {
					dot = true;
					mPos++;
				} else {
					break;
				}
			}
			if (digits + fraction == 0 || IsRegular(At(mPos))) {
				mPos = start;
				return null;
			}
			string s = mBytes != null ? NAtomNode.Latin1(mBytes, start, mPos - start) : mText.Substring(start, mPos - start);
			if (!dot) {
				long value;
				if (long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value))
					return NAtomNode.NewInt(value);
			}
			if (s.EndsWith(".")) s += "0";
			if (s.StartsWith(".") || s.StartsWith("-.") || s.StartsWith("+.")) s = s.Replace(".", "0.");
			double d;
			if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
				mPos = start;
				return null;
			}
			return NAtomNode.NewReal(d);
		}

		/// <summary>After a non-negative integer: reads `g R` when it follows, otherwise leaves the position alone.</summary>
		private NAtomNode TryReadRef(NAtomNode id)
		{
			int save = mPos;
			if (!IsWhite(At(mPos))) return null;
			SkipWhite();
			int start = mPos;
			while (At(mPos) >= '0' && At(mPos) <= '9') mPos++;
			if (mPos == start || IsRegular(At(mPos)) || id.Int > int.MaxValue || mPos - start > 9) { mPos = save; return null; }
			int gen = int.Parse(mBytes != null ? NAtomNode.Latin1(mBytes, start, mPos - start) : mText.Substring(start, mPos - start), CultureInfo.InvariantCulture);
			SkipWhite();
			if (At(mPos) == 'R' && !IsRegular(At(mPos + 1))) {
				mPos++;
				return NAtomNode.NewRef((int)id.Int, gen);
			}
			mPos = save;
			return null;
		}

		private NAtomNode ReadArray(bool inContent)
		{
			mPos++;
			NAtomNode arr = new NAtomNode(AtomType.Array);
			while (true) {
				SkipWhite();
				int c = At(mPos);
				if (c == -1) throw new SyntaxError();
				if (c == ']') { mPos++; return arr; }
				NAtomNode item = Parse(false);
				item.Owner = arr;
				arr.Items.Add(item);
			}
		}

		private NAtomNode ReadDict(bool inContent)
		{
			mPos += 2;
			NAtomNode dict = new NAtomNode(AtomType.Dict);
			while (true) {
				SkipWhite();
				int c = At(mPos);
				if (c == -1) throw new SyntaxError();
				if (c == '>') {
					if (At(mPos + 1) != '>') throw new SyntaxError();
					mPos += 2;
					return dict;
				}
				if (c == ']') {
					// A stray closing bracket where a key should be is passed over.
					mPos++;
					continue;
				}
				if (c != '/') throw new SyntaxError();
				string key = ReadName().Text;
				SkipWhite();
				NAtomNode value;
				if (At(mPos) == '>' && At(mPos + 1) == '>') {
					value = new NAtomNode(AtomType.Null);
				} else {
					value = Parse(false);
				}
				dict.SetValue(key, value);
			}
		}

		private NAtomNode ReadName()
		{
			mPos++;
			var bytes = new List<byte>();
			while (mPos < mEnd) {
				int c = At(mPos);
				if (!IsRegular(c)) break;
				if (c == '#' && HexValue(At(mPos + 1)) >= 0 && HexValue(At(mPos + 2)) >= 0) {
					bytes.Add((byte)(HexValue(At(mPos + 1)) * 16 + HexValue(At(mPos + 2))));
					mPos += 3;
				} else {
					// A character past one byte (text input only) stands for its UTF-8 bytes.
					if (c > 0xFF) bytes.AddRange(Encoding.UTF8.GetBytes(((char)c).ToString()));
					else bytes.Add((byte)c);
					mPos++;
				}
			}
			return NAtomNode.NewName(NameBytesToText(bytes.ToArray()));
		}

		/// <summary>Name bytes as text: UTF-8 when they are valid UTF-8, otherwise one character a byte.</summary>
		internal static string NameBytesToText(byte[] bytes)
		{
			bool ascii = true;
			foreach (byte b in bytes) {
				if (b > 0x7F) { ascii = false; break; }
			}
			if (ascii) return Encoding.ASCII.GetString(bytes);
			try {
				return new UTF8Encoding(false, true).GetString(bytes);
			} catch (ArgumentException) {
				return NAtomNode.Latin1(bytes, 0, bytes.Length);
			}
		}

		private NAtomNode ReadHexString()
		{
			mPos++;
			var bytes = new List<byte>();
			int high = -1;
			while (true) {
				int c = At(mPos);
				if (c == -1) throw new SyntaxError();
				mPos++;
				if (c == '>') break;
				if (IsWhite(c)) continue;
				int v = HexValue(c);
				if (v < 0) throw new SyntaxError();
				if (high < 0) {
					high = v;
				} else {
					bytes.Add((byte)(high * 16 + v));
					high = -1;
				}
			}
			if (high >= 0) bytes.Add((byte)(high * 16));
			return NAtomNode.NewString(bytes.ToArray(), true);
		}

		private NAtomNode ReadLiteralString()
		{
			mPos++;
			var chars = new StringBuilder();
			int depth = 0;
			while (true) {
				int c = At(mPos);
				if (c == -1) throw new SyntaxError();
				mPos++;
				if (c == '\\') {
					int e = At(mPos);
					if (e == -1) throw new SyntaxError();
					mPos++;
					switch (e) {
						case 'n': chars.Append('\n'); break;
						case 'r': chars.Append('\r'); break;
						case 't': chars.Append('\t'); break;
						case 'b': chars.Append('\b'); break;
						case 'f': chars.Append('\f'); break;
						case '\r':
							if (At(mPos) == '\n') mPos++;
							break;
						case '\n':
							break;
						default:
							if (e >= '0' && e <= '7') {
								int v = e - '0';
								for (int k = 0; k < 2 && At(mPos) >= '0' && At(mPos) <= '7'; k++) {
									v = v * 8 + (At(mPos) - '0');
									mPos++;
								}
								chars.Append((char)(v & 0xFF));
							} else {
								chars.Append((char)e);
							}
							break;
					}
				} else if (c == '(') {
					depth++;
					chars.Append('(');
				} else if (c == ')') {
					if (depth == 0) break;
					depth--;
					chars.Append(')');
				} else if (c == '\r') {
					// An end of line in a literal string stands for a single line feed.
					if (At(mPos) == '\n') mPos++;
					chars.Append('\n');
				} else {
					chars.Append((char)c);
				}
			}
			// Characters past one byte (text input only) make the string UTF-16 with a byte order mark.
			return NAtomNode.NewString(NAtomNode.TextToBytes(chars.ToString()), false);
		}

		// ---- content streams ----

		private NAtomNode ReadContent()
		{
			NAtomNode arr = new NAtomNode(AtomType.Array);
			arr.ContentStream = true;
			try {
				while (true) {
					SkipWhite();
					if (mPos >= mEnd) break;
					int at = mPos;
					NAtomNode item = Parse(true);
					item.Owner = arr;
					arr.Items.Add(item);
					if (mOffsets != null) mOffsets.Add(at + mOffsetBase);
					if (item.Type == AtomType.Op && item.Text == "BI")
						ReadInlineImage(arr);
				}
			} catch (SyntaxError) {
				// Malformed content ends the stream: what was read so far is kept.
			}
			return arr;
		}

		/// <summary>
		/// After BI: the key and value operands, the ID operator, the image data as one string
		/// operand and the EI operator.
		/// </summary>
		private void ReadInlineImage(NAtomNode arr)
		{
			while (true) {
				SkipWhite();
				if (mPos >= mEnd) throw new SyntaxError();
				int at = mPos;
				NAtomNode item = Parse(true);
				item.Owner = arr;
				arr.Items.Add(item);
				if (mOffsets != null) mOffsets.Add(at + mOffsetBase);
				if (item.Type == AtomType.Op) {
					if (item.Text != "ID") throw new SyntaxError();
					break;
				}
			}
			// One white-space character separates ID from the data.
			if (IsWhite(At(mPos))) {
				if (At(mPos) == 13 && At(mPos + 1) == 10) mPos++;
				mPos++;
			}
			int start = mPos, dataEnd = -1, next = mEnd;
			for (int i = mPos; i + 1 < mEnd; i++) {
				if (At(i) == 'E' && At(i + 1) == 'I' && (i == start || IsWhite(At(i - 1))) && (i + 2 >= mEnd || IsWhite(At(i + 2)) || IsDelimiter(At(i + 2)))) {
					dataEnd = i;
					next = i + 2;
					break;
				}
			}
			if (dataEnd < 0) throw new SyntaxError();
			int trimmed = dataEnd;
			if (trimmed > start && IsWhite(At(trimmed - 1))) {
				trimmed--;
				if (trimmed > start && At(trimmed) == 10 && At(trimmed - 1) == 13) trimmed--;
			}
			byte[] data = new byte[trimmed - start];
			for (int i = 0; i < data.Length; i++) data[i] = (byte)At(start + i);
			NAtomNode str = NAtomNode.NewString(data, false);
			str.Owner = arr;
			arr.Items.Add(str);
			NAtomNode ei = NAtomNode.NewOp("EI");
			ei.Owner = arr;
			arr.Items.Add(ei);
			if (mOffsets != null) {
				mOffsets.Add(start + mOffsetBase);
				mOffsets.Add(dataEnd + mOffsetBase);
			}
			mPos = next;
		}
	}
}
