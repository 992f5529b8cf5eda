/*
 * Parses CMap text into lookup tables for multi-byte character codes and caches named CMaps. The
 * constructor reads the text line by line. Code space ranges go into ByteRanges, single code
 * mappings into CharMaps, and range mappings into RangeMaps, each list indexed by the code's byte
 * length minus one. Decode uses ByteRanges to split a byte string into codes, and MapToCID then
 * turns each code and its byte length into a CID through CharMaps and then the sorted RangeMaps.
 * Problems are added to an optional error list, and codes longer than 10 bytes throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations {

	/// <summary>
	/// Portable implementation of char, widths, and cmap functionality.
	/// </summary>
	class CMap {

		/// <summary>
		/// Empty for a CMap read from an embedded font stream.
		/// </summary>
		public readonly string Name;
		public readonly List<List<ByteRange>> ByteRanges = new List<List<ByteRange>>();
		public readonly List<Dictionary<int, int>> CharMaps = new List<Dictionary<int, int>>();
		public readonly List<List<ValueRange>> RangeMaps = new List<List<ValueRange>>();

		private CMap(string name, string raw, List<string> errors) {

			Name = name;

			int start = 0;
			int end = 0;
			int i;

			// Each trimmed line is matched by its ending keyword. The section loops below consume
			// lines from the same enumerator until their closing keyword.
			IEnumerator<StringSegment> q = new StringSegment(raw).Split('\r', '\n').GetEnumerator();
			while (q.MoveNext())
			{
				StringSegment t = q.Current.Trim();

				if (t.Length == 0)
					continue;

				// Every line ending in "def" is read this way: the text from the second character
				// up to the first space names another CMap. That CMap is loaded and its code space
				// ranges are added by length, but its character mappings are not.
				if (t.EndsWith("def", StringSegment.ComparisonType.Ordinal))
				{   // recurse
					CMap r = Create((string)t.Subsegment(1, t.IndexOf(' ') - 1), errors);
					for (i = 0; i < r.ByteRanges.Count; i++)
					{
						if (i > ByteRanges.Count - 1)
							ByteRanges.Add(new List<ByteRange>());
						foreach (ByteRange b in r.ByteRanges[i])
							ByteRanges[i].Add(b);
					}
					continue;
				}

				if (t.EndsWith("begincodespacerange", StringSegment.ComparisonType.Ordinal))
				{
					while (q.MoveNext())
					{
						t = q.Current.Trim();
						if (t.Length == 0)
							continue;

						if (t.EndsWith("endcodespacerange", StringSegment.ComparisonType.Ordinal))
							break;

						// pull the codes out of the line
						start = t.IndexOf('<', 0);
						// The end code is searched for after the start code's closing bracket, so
						// both codes must sit on one line in order.
						end = t.IndexOf('>', start);

						StringSegment scode = t.Subsegment(start + 1, end - start - 1);

						start = t.IndexOf('<', end);
						end = t.IndexOf('>', start);
						StringSegment ecode = t.Subsegment(start + 1, end - start - 1);

						// All checks run only when an error list is given. Without one, a failed
						// parse leaves the value 0 and the range is still added.
						if (errors != null)
						{
							if (scode.Length != ecode.Length)
								errors.Add(string.Format("Error parsing Encoding (CMap) file '{0}' Line '{1}' Byte codes '{2}' and '{3}' have different lengths", name, raw, scode, ecode));
							else if (scode.Length <= 1 || (scode.Length % 2) != 0)
								errors.Add(string.Format("Error parsing Encoding (CMap) file '{0}' Line '{1}' Byte codes '{2}' and '{3}' are not at least 2 bytes long and a multiple of 2 bytes", name, raw, scode, ecode));
						}

						int iscode;
						int iecode;
						bool scodep = int.TryParse((string)scode, NumberStyles.HexNumber, null, out iscode);
						bool ecodep = int.TryParse((string)ecode, NumberStyles.HexNumber, null, out iecode);
						if (errors != null)
						{
							if (!scodep || !ecodep)
							{
								errors.Add(string.Format("Error parsing Encoding (CMap) file '{0}' Line '{1}' Byte codes '{2}' and '{3}' do not appear to be numbers (hex)", name, raw, scode, ecode));
								continue;
							}

							if (iecode < iscode)
							{
								errors.Add(string.Format("Error parsing Encoding (CMap) file '{0}' Line '{1}' Byte codes '{2}' and '{3}' are not increasing", name, raw, scode, ecode));
								continue;
							}
						}

						// code length
						int length = ecode.Length / 2;

						if (errors != null)
						{
							if (length > 4) // Microsoft data
								errors.Add(string.Format("Error parsing Encoding (CMap) file '{0}' Line '{1}' Byte codes '{2}' and '{3}' require more than 4 bytes", name, raw, scode, ecode));
						}
						// This limit applies even without an error list and stops the padding
						// lists from growing large.
						if (length > 10)
							throw new ArgumentOutOfRangeException(string.Format("Error parsing Encoding (CMap) file: byte codes require more than 10 bytes, length={0}", length)); // prevent memory juggling

						// Lists for shorter lengths are created empty, so a table's index always
						// matches byte length minus one.
						while (ByteRanges.Count < length)
							ByteRanges.Add(new List<ByteRange>());

						ByteRanges[length - 1].Add(new ByteRange(iscode, iecode, length));
					}
					continue;
				}

				if (t.EndsWith("beginbfchar", StringSegment.ComparisonType.Ordinal))
				{
					while (q.MoveNext())
					{
						t = q.Current.Trim();
						if (t.Length == 0)
							continue;

						if (t.EndsWith("endbfchar", StringSegment.ComparisonType.Ordinal))
							break;

						// pull the code out of the line
						start = t.IndexOf('<', 0);
						end = t.IndexOf('>', start);

						StringSegment code = t.Subsegment(start + 1, end - start - 1);
						// Everything after the code's closing bracket is parsed as a decimal
						// integer, and NumberStyles.Integer allows the surrounding spaces.
						StringSegment cid = t.Subsegment(end + 1);

						int icode;
						int icid;
						bool codep = int.TryParse((string)code, NumberStyles.HexNumber, null, out icode);
						bool cidp = int.TryParse((string)cid, NumberStyles.Integer, null, out icid);
						if (errors != null)
						{
							if (!codep || !cidp)
							{
								errors.Add(string.Format("Error parsing Encoding (CMap) file '{0}' Line '{2}' Byte code and CID do not appear to be numbers (hex correctly specified?)", name, raw, t));
								continue;
							}
						}

						// code length
						int length = code.Length / 2;

						if (errors != null)
						{
							if (length > 4) // Microsoft data?
								errors.Add(string.Format("Error parsing Encoding (CMap) file '{0}' Line '{2}' Byte code is more than 4 bytes", name, raw, t));
						}
						if (length > 10)
							throw new ArgumentOutOfRangeException(string.Format("Error parsing Encoding (CMap) file: byte codes require more than 10 bytes, length={0}", length)); // prevent memory juggling

						while (CharMaps.Count < length)
							CharMaps.Add(new Dictionary<int, int>());

						// A repeated code overwrites its earlier CID.
						CharMaps[length - 1][icode] = icid;
					}
					continue;
				}

				if (t.EndsWith("beginbfrange", StringSegment.ComparisonType.Ordinal))
				{
					while (q.MoveNext())
					{
						t = q.Current.Trim();
						if (t.Length == 0)
							continue;

						if (t.EndsWith("endbfrange", StringSegment.ComparisonType.Ordinal))
							break;

						// pull the codes out of the line
						start = t.IndexOf('<', 0);
						end = t.IndexOf('>', start);

						StringSegment scode = t.Subsegment(start + 1, end - start - 1);

						start = t.IndexOf('<', end);
						end = t.IndexOf('>', start);
						StringSegment ecode = t.Subsegment(start + 1, end - start - 1);

						// The value after the second code is the CID of the first code, and later
						// codes in the range count up from it.
						StringSegment scid = t.Subsegment(end + 1);

						int iscode;
						int iecode;
						int icid;
						bool scodep = int.TryParse((string)scode, NumberStyles.HexNumber, null, out iscode);
						bool ecodep = int.TryParse((string)ecode, NumberStyles.HexNumber, null, out iecode);
						int.TryParse((string)scid, NumberStyles.Integer, null, out icid);
						if (errors != null)
						{
							if (!scodep || !ecodep || !ecodep)
							{
								errors.Add(string.Format("Error parsing Encoding (CMap) file '{0}' Line '{2}' Byte codes do not appear to be numbers (hex)", name, raw, t));
								continue;
							}
						}

						// code length
						int length = scode.Length / 2;

						if (errors != null)
						{
							if (length > 4) // Microsoft data?
								errors.Add(string.Format("Error parsing Encoding (CMap) file '{0}' Line '{2}' Byte codes require more than 4 bytes", name, raw, t));
							if (scode.Length != ecode.Length)
								errors.Add(string.Format("Error parsing Encoding (CMap) file '{0}' Line '{2}' Byte codes are of different length", name, raw, t));
						}
						if (length > 10)
							throw new ArgumentOutOfRangeException(string.Format("Error parsing Encoding (CMap) file: byte codes require more than 10 bytes, length={0}", length)); // prevent memory juggling

						while (RangeMaps.Count < length)
							RangeMaps.Add(new List<ValueRange>());

						RangeMaps[length - 1].Add(new ValueRange(iscode, iecode, icid));
					}
					continue;
				}
			}

			// sort and validate individual ranges
			foreach (List<ValueRange> ranges in RangeMaps)
			{
				// MapToCID's binary search needs each list ordered by First. Overlaps are only
				// reported, never removed.
				ranges.Sort((x, y) => x.First - y.First);

				if (errors != null)
				{
					// warn about overlaps
					for (i = 0; i < ranges.Count - 1; i++)
					{
						int iX = ranges[i].Last;
						int iY = ranges[i + 1].First;
						if (iX >= iY)
							errors.Add(string.Format("Error parsing Encoding (CMap) file '{0}' Line '{1}' Byte codes '{2}' and '{3}' are out of order", name, raw, iX, iY));
					}
				}
			}
		}

		/// <summary>
		/// Shared by all threads and guarded by a lock on the dictionary itself. Two threads
		/// missing the same name may both parse it, and the last one stored is kept.
		/// </summary>
		static Dictionary<string, CMap> _cmaps = new Dictionary<string, CMap>();

		public static CMap Create(FontObject font, List<string> errors) {

			// A name-valued Encoding goes through the named cache. Any other value is resolved as
			// a stream that is parsed on each call and not cached.
			Atom cmap = Atom.GetItem(font.Atom, Keys.Encoding);
			NameAtom name = font.Resolve(cmap) as NameAtom;
			if (name != null)
				return Create(name.Text, errors);

			// have to handle parsing to char, cid pairs
			StreamObject o = (StreamObject)font.ResolveObj(cmap);
			// The first call, with no buffer, is used for its returned size, and the second call
			// fills an array of that size.
			byte[] chars = new byte[o.CopyDecompressedData(null, 0, int.MaxValue)];
			o.CopyDecompressedData(chars, 0, int.MaxValue);
			return new CMap(string.Empty, Encoding.ASCII.GetString(chars), errors);
		}

		public static CMap Create(string name, List<string> errors) {

			CMap cmap;
			lock (_cmaps) _cmaps.TryGetValue(name, out cmap);
			if (cmap != null) return cmap;

			// A missing name fails with an exception instead of returning null.
			byte[] raw = XSettings.GetEmbeddedFile(name, ".bcmap");
			if (raw == null)
				throw new Exception("Cannot locate embedded Encoding file '" + name + "'.  It may need to be specified as an Encoding cmap (http://pdfhelp.example/KB/Encoding.aspx) or Embedded Encoding file (http://pdfhelp.example/freedownload/EmbeddedEncodings.xhtml)");

			cmap = new CMap(name, Encoding.ASCII.GetString(raw), errors);
			lock (_cmaps) _cmaps[name] = cmap;
			return cmap;
		}

		public override string ToString() {
			StringBuilder sb = new StringBuilder(Name);
			foreach (List<ByteRange> ranges in ByteRanges)
			{
				foreach (ByteRange range in ranges)
				{
					sb.Append(' ');
					sb.Append(range.ToString());
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// For each start position, code bytes are added one at a time, and the first byte length
		/// whose code space ranges hold the code wins. For example, with &lt;00&gt;-&lt;80&gt; as
		/// 1-byte and &lt;8140&gt;-&lt;9FFC&gt; as 2-byte ranges, the bytes 41 give code 0x41,
		/// while 81 40 fail at one byte and match 0x8140 at two. Only the last error is returned.
		/// </summary>
		public string Decode(byte[] text, List<int> chars, List<int> widths) {

			string error = null;
			for (int pos = 0; pos < text.Length; pos++)
			{
				int code = 0;
				int length = 0;
				for (int size = 0; size < ByteRanges.Count; size++)
				{
					int at = pos + size;
					// The text ended partway through a code, so nothing is added for this position
					// and the scan moves on by one byte.
					if (at >= text.Length)
					{
						error = string.Format("Error parsing Encoding (CMap) '{0}' Byte code '{1}' is not complete (reached end of text)", this.Name, code);
						break;
					}

					code <<= 8;
					code |= text[at];
					length++;

					// find match from ranges of same length
					bool found = false;
					List<ByteRange> ranges = ByteRanges[size];
					for (int j = 0; j < ranges.Count; j++)
					{
						found = ranges[j].Contains(code);
						if (found)
							break;
					}

					// A code that fits no range is still added at the longest length, with an
					// error. With no code space ranges at all, nothing is added.
					if (!found && size == ByteRanges.Count - 1)
					{
						error = string.Format("Error parsing Encoding (CMap) '{0}' Byte code '{1}' is out of range", this.Name, code);
						found = true;
					}

					if (found)
					{
						chars.Add(code);
						// The outer loop's increment then moves past the last byte used.
						pos += size;
						if (widths == null)
							break;

						// The widths list gets the code's byte count, not a glyph width.
						widths.Add(length);
						break;
					}
				}
			}

			return error;
		}

		/// <summary>
		/// Returns 0 when no mapping exists. A single code mapping takes precedence over any range
		/// mapping.
		/// </summary>
		public int MapToCID(int code, int bytes) {

			if (bytes < 1)
				throw new ArgumentException("Bytes cannot be <1");

			int cid;
			if (bytes <= CharMaps.Count && CharMaps[bytes - 1].TryGetValue(code, out cid))
				return cid;

			if (bytes <= RangeMaps.Count)
			{
				List<ValueRange> ranges = RangeMaps[bytes - 1];
				int i = Utilities.BinarySearch(ranges, new ValueRange(code, code, 0), (x, y) => x.First - y.First);
				// When there is no exact First match, the complement of the result gives the
				// insertion point, and stepping back one selects the range starting just below the
				// code. For example, with ranges 0x20–0x7E → 1 and code 0x41, i becomes 0 and the
				// result is 1 + 0x21 = 34.
				if (i < 0)
					i = ~i - 1;

				if (i < 0 || i >= ranges.Count)
					return 0;

				ValueRange range = ranges[i];
				if (!range.Contains(code))
					return 0;

				return range.Value + (code - range.First);
			}

			return 0;
		}

		public struct ByteRange {
			public readonly int First;
			public readonly int Last;
			public readonly int Bytes;

			public ByteRange(int first, int last, int bytes) {
				First = first;
				Last = last;
				Bytes = bytes;
			}

			public bool Contains(int v) {
				return v >= First && v <= Last;
			}

			public override string ToString() {
				// Pads to two hex digits per byte, so a 2-byte range prints as <8140 9FFC>.
				string format = string.Format("X{0}", Bytes * 2);
				return "<" + First.ToString(format) + " " + Last.ToString(format) + ">";
			}
		}

		public struct ValueRange {
			public readonly int First;
			public readonly int Last;
			/// <summary>
			/// The CID of First, so any code in the range maps to Value plus its offset from First.
			/// </summary>
			public readonly int Value;

			public ValueRange(int first, int last, int value) {
				First = first;
				Last = last;
				Value = value;
			}

			public bool Contains(int v) {
				return v >= First && v <= Last;
			}

			public override string ToString() {
				return string.Format("<{0} {1} {2}>", First.ToString("X4"), Last.ToString("X4"), Value);
			}
		}
	}
}
