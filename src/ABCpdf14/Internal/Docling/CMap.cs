/*
 * Parses CMap text into code space ranges, single code-to-CID mappings and CID ranges, each
 * grouped by code width in bytes. Decode then splits a byte string into codes, and MapToCID turns
 * codes into CIDs. A CMap referenced by name is read from embedded resources and kept in a static
 * cache under a lock. A CMap stored as a font's stream is parsed anew on each call. A usecmap line
 * loads another named CMap, copies its code spaces and falls back to its mappings. Problems are
 * appended to errors when that list is given; widths above ten bytes throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.Docling
{
	// https://www.adobe.com/content/dam/acom/en/devnet/font/pdfs/5014.CIDFont_Spec.pdf
	// https://adobe-type-tools.github.io/font-tech-notes/pdfs/5260.Part-8_CMap_Conversion.pdf
	// https://opensource.adobe.com/dc-acrobat-sdk-docs/library/index.html#_fonts
	// https://opensource.adobe.com/dc-acrobat-sdk-docs/pdfstandards/PDF32000_2008.pdf

	internal class CMap
	{
		public readonly string Name;

		public readonly List<List<ByteRange>> ByteRanges = new List<List<ByteRange>>(); // none of these should change after construction
		public readonly List<Dictionary<int,int>> CharMaps = new List<Dictionary<int,int>>(); // one per bytes
		public readonly List<List<ValueRange>> RangeMaps = new List<List<ValueRange>>(); // sorted
		private readonly CMap usedCMap; // mappings of a usecmap CMap, consulted for codes this one leaves unmapped

		private CMap(string name, string contents, List<string> errors)
		{
			Name = name;

			// Lines are split on CR and LF and trimmed; a section is recognised by the keyword
			// that ends its opening line, and its body runs until the matching end keyword.
			var lines = new StringSegment(contents).Split(new[] { '\r', '\n' }).GetEnumerator();

			while (lines.MoveNext())
			{
				var line = lines.Current;

				var trimmed = line.Trim();

				if (trimmed.Length == 0)
				{
					continue;
				}

				if (trimmed.EndsWith("usecmap", StringSegment.ComparisonType.Ordinal))
				{
					// The name is taken from just after the first character up to the first space,
					// e.g. "/Foo usecmap" gives "Foo". The code space ranges and mappings of the
					// used CMap are inherited.
					var indirect = Create
					(
						(string)trimmed.Subsegment(1, trimmed.IndexOf(' ') - 1),
						errors
					);

					// The used CMap's code spaces are appended at the same width index, padding
					// with empty lists as needed.
					for (var j = 0; j < indirect.ByteRanges.Count; j++)
					{
						if (j > ByteRanges.Count - 1)
						{
							ByteRanges.Add(new List<ByteRange>());
						}

						foreach (var br in indirect.ByteRanges[j])
						{
							ByteRanges[j].Add(br);
						}
					}

					usedCMap = indirect;
				}
				else if (trimmed.EndsWith("begincodespacerange", StringSegment.ComparisonType.Ordinal))
				{
					while (lines.MoveNext())
					{
						line = lines.Current;

						trimmed = line.Trim();

						if (trimmed.Length == 0)
						{
							continue;
						}

						if (trimmed.EndsWith("endcodespacerange", StringSegment.ComparisonType.Ordinal))
						{
							break;
						}

						// Finds the two hex tokens by bracket positions; for "<8140> <9FFC>" this
						// gives lower "8140" and upper "9FFC".
						var b1 = trimmed.IndexOf('<', 0);
						var e1 = trimmed.IndexOf('>', b1);
						var b2 = trimmed.IndexOf('<', e1);
						var e2 = trimmed.IndexOf('>', b2);

						var lower = trimmed.Subsegment(b1 + 1, e1 - b1 - 1);
						var upper = trimmed.Subsegment(b2 + 1, e2 - b2 - 1);

						// The width and parse checks, and the skipping of bad lines, only happen
						// when errors is collected.
						if (errors != null)
						{
							if (lower.Length != upper.Length)
							{
								// the PDF-17 spec, along with all previous specs, expects both hex values to be the same width

								errors.Add(string.Format("error parsing cmap {0}.{1}: <{2}> and <{3}> must have same width", name, contents, lower, upper));
							}
							else if (lower.Length <= 1 || lower.Length % 2 != 0)
							{
								// the PDF-17 spec requires positive and even widths

								errors.Add(string.Format("error parsing cmap {0}.{1}: range <{2}> and <{3}> is in error", name, contents, lower, upper));
							}
						}

						var success1 = int.TryParse((string)lower, NumberStyles.HexNumber, null, out var val1);
						var success2 = int.TryParse((string)upper, NumberStyles.HexNumber, null, out var val2);

						if (errors != null)
						{
							if (!success1 || !success2)
							{
								errors.Add(string.Format("error parsing cmap {0}.{1}: malformed hex values <{2}> and <{3}>", name, contents, lower, upper));

								continue;
							}
							else if (val2 < val1)
							{
								errors.Add(string.Format("error parsing cmap {0}.{1}: range <{2}> and <{3}> overlap", name, contents, lower, upper));

								continue;
							}
						}

						// Width comes from the upper token's hex digits: "9FFC" gives 2 bytes,
						// stored in ByteRanges[1].
						var bytes = upper.Length / 2;

						if (errors != null && bytes > 4)
						{
							errors.Add(string.Format("error parsing cmap {0}.{1}: range <{2}> and <{3}> has greater than 4 bytes, not normative", name, contents, lower, upper));
						}

						if (bytes > 10)
						{
							throw new ArgumentOutOfRangeException(string.Format("code width ({0}) is more than can be meaningfully represented", bytes));
						}

						// Pads so index bytes - 1 exists; narrower widths with no ranges stay as
						// empty lists.
						while (ByteRanges.Count < bytes)
						{
							ByteRanges.Add(new List<ByteRange>());
						}

						ByteRanges[bytes - 1].Add(new ByteRange(val1, val2, bytes));
					}
				}
				else if (trimmed.EndsWith("begincidchar", StringSegment.ComparisonType.Ordinal))
				{
					while (lines.MoveNext())
					{
						line = lines.Current;

						trimmed = line.Trim();

						if (trimmed.Length == 0)
						{
							continue;
						}

						if (trimmed.EndsWith("endcidchar", StringSegment.ComparisonType.Ordinal))
						{
							break;
						}

						// For "<20> 1" the source code is hex 20 and the text after '>' is the
						// decimal CID; integer parsing allows the leading space.
						var b = trimmed.IndexOf('<', 0);
						var e = trimmed.IndexOf('>', b);

						var spec = trimmed.Subsegment(b + 1, e - b - 1);
						var dec = trimmed.Subsegment(e + 1);

						var success1 = int.TryParse((string)spec, NumberStyles.HexNumber, null, out var src);
						var success2 = int.TryParse((string)dec, NumberStyles.Integer, null, out var tgt);

						if (errors != null)
						{
							if (!success1 || !success2)
							{
								errors.Add(string.Format("error parsing cmap {0}.{1}: malformed mapping '{2}'", name, contents, trimmed));

								continue;
							}
						}

						var bytes = spec.Length / 2;

						if (errors != null && bytes > 4)
						{
							errors.Add(string.Format("error parsing cmap {0}.{1}: src <{2}> is greater than 4 bytes, not normative", name, contents, trimmed));
						}

						if (bytes > 10)
						{
							throw new ArgumentOutOfRangeException(string.Format("code width ({0}) is more than can be meaningfully represented", bytes));
						}
						
						while (CharMaps.Count < bytes)
						{
							CharMaps.Add(new Dictionary<int, int>());
						}

						// A repeated source code of the same width replaces the earlier CID.
						CharMaps[bytes - 1][src] = tgt;
					}
				}
				else if (trimmed.EndsWith("begincidrange", StringSegment.ComparisonType.Ordinal))
				{
					while (lines.MoveNext())
					{
						line = lines.Current;

						trimmed = line.Trim();

						if (trimmed.Length == 0)
						{
							continue;
						}

						if (trimmed.EndsWith("endcidrange", StringSegment.ComparisonType.Ordinal))
						{
							break;
						}

						var b1 = trimmed.IndexOf('<', 0);
						var e1 = trimmed.IndexOf('>', b1);
						var b2 = trimmed.IndexOf('<', e1);
						var e2 = trimmed.IndexOf('>', b2);

						var lower = trimmed.Subsegment(b1 + 1, e1 - b1 - 1);
						var upper = trimmed.Subsegment(b2 + 1, e2 - b2 - 1);
						var dest = trimmed.Subsegment(e2 + 1);

						var success1 = int.TryParse((string)lower, NumberStyles.HexNumber, null, out var val1);
						var success2 = int.TryParse((string)upper, NumberStyles.HexNumber, null, out var val2);
						var success3 = int.TryParse((string)dest, NumberStyles.Integer, null, out var dec);

						if (errors != null)
						{
							if (!success1 || !success2 || !success3)
							{
								errors.Add(string.Format("error parsing cmap {0}.{1}: malformed mapping '{2}'", name, contents, trimmed));

								continue;
							}
						}

						// For "<0100> <01FF> 400" this adds the range 0x0100..0x01FF starting at
						// CID 400 to RangeMaps[1]; the width comes from the lower token.
						var bytes = lower.Length / 2;

						if (errors != null)
						{
							if (bytes > 4)
							{
								errors.Add(string.Format("error parsing cmap {0}.{1}: range '{2}' has greater than 4 bytes, not normative", name, contents, trimmed));
							}

							if (lower.Length != upper.Length)
							{
								// the PDF-17 spec, along with all previous specs, expect both hex values to be the same width

								errors.Add(string.Format("error parsing cmap {0}.{1}: range '{2}' must have same width", name, contents, trimmed));
							}
						}

						if (bytes > 10)
						{
							throw new ArgumentOutOfRangeException(string.Format("code width ({0}) is more than can be meaningfully represented", bytes));
						}

						while (RangeMaps.Count < bytes)
						{
							RangeMaps.Add(new List<ValueRange>());
						}

						RangeMaps[bytes - 1].Add(new ValueRange(val1, val2, dec));
					}
				}
			}

			// tidy whilst checking

			foreach (var ranges in RangeMaps)
			{
				// Sorting by first code is what lets MapToOwnCID binary search; the overlap check
				// compares each range's last code with the next range's first.
				ranges.Sort((x, y) => { return x.First.CompareTo(y.First); });

				if (errors != null)
				{
					for (var j = 0; j < ranges.Count - 1; j++)
					{
						var lower = ranges[j].Last;
						var upper = ranges[j + 1].First;

						if (lower >= upper)
						{
							errors.Add(string.Format("error parsing cmap {0}.{1}: lower range {2} overlaps upper range {3}", name, contents, lower, upper));
						}
					}
				}
			}
		}

		/// <summary>
		/// Holds named CMaps parsed from embedded resources; entries are never removed.
		/// </summary>
		private static Dictionary<string, CMap> instances = new Dictionary<string, CMap>();

		public static CMap Create(FontObject font, List<string> errors)
		{
			// A name in Encoding selects a named CMap; otherwise Encoding is resolved as a stream
			// holding the CMap text.
			var embedded = Atom.GetItem(font.Atom, "Encoding"); 

			if (font.Resolve(embedded) is NameAtom name)
			{
				return Create(name.Text, errors);
			}

			var data = (StreamObject)font.ResolveObj(embedded);

			// The first call's result sizes the buffer that the second call fills.
			var buffer = new byte[data.CopyDecompressedData(null, 0, int.MaxValue)];

			data.CopyDecompressedData(buffer, 0, int.MaxValue);

			// from hereon in we don't keep the cmap in the global cache because it would requires us to stop people hacking it into a memory leak (or maybe that's acceptable, but not the same case as the global caches)

			return new CMap(string.Empty, Encoding.ASCII.GetString(buffer), errors);
		}

		public static CMap Create(string name, List<string> errors)
		{
			// see if it's got a cached instance

			CMap cmap = null;

			// A cached instance is returned at once, so errors are only reported the first time a
			// name is parsed.
			lock (instances)
			{
				instances.TryGetValue(name, out cmap);

				if (cmap != null)
				{
					return cmap;
				}
			}

			// if the embedded cmaps are not in the global cache, we create and cache them

			var buffer = XSettings.GetEmbeddedFile(name, "EmbeddedFiles.cmd");

			if (buffer == null)
			{
				throw new Exception("error failed attempt to load embedded cmap " + name + "");
			}

			// Parsing runs outside the lock, so callers racing on one name may each parse it; the
			// last to store replaces the entry. A missing resource throws instead.
			cmap = new CMap(name, Encoding.ASCII.GetString(buffer), errors);

			// save the cache 

			lock (instances)
			{
				instances[name] = cmap;
			}

			return cmap;
		}

		public override string ToString()
		{
			// Produces the name followed by each code space range in hex, narrowest widths first.
			var sb = new StringBuilder(Name);

			foreach (var ranges in ByteRanges)
			{
				foreach (var range in ranges)
				{
					sb.Append(' ');

					sb.Append(range.ToString());
				}
			}

			return sb.ToString();
		}

		// returns an error
		public string Decode(byte[] text, List<int> chars, List<int> widths)
		{
			string error = null;

			int j, code, code_width;
			bool range;

			// At each start byte, codes grow one byte at a time and the first width whose ranges
			// contain the code wins; i then skips the consumed bytes. With a 1-byte range [00,80]
			// and a 2-byte range [8140,9FFC], bytes 41 81 40 give codes 0x41 (width 1) and 0x8140
			// (width 2). With no code spaces nothing is produced. Only the last error is returned.
			for (var i = 0; i < text.Length; i++)
			{
				code = 0;
				code_width = 0;

				for (j = 0; j < ByteRanges.Count; j++)
				{
					var idx = i + j;

					if (idx >= text.Length)
					{
						error = $"error invalid encoding in cmap {Name} at {code}";

						break;
					}

					// Running out of bytes first sets an error and drops the partial code; the
					// outer loop moves to the next byte.
					code = (code << 8) | text[idx];
					code_width++;

					range = false;

					var list = ByteRanges[j];

					for (var k = 0; k < list.Count; k++)
					{
						range = list[k].Contains(code);

						if (range)
						{
							break;
						}
					}

					// When no width matches, the code built at the widest width is kept anyway and
					// an error is noted.
					if (!range && j == ByteRanges.Count - 1)
					{
						error = $"error invalid encoding in cmap {Name} at {code}, passing through";

						range = true; // ideally we tell the caller, e.g. pass through
					}

					if (range)
					{
						chars.Add(code);

						// j is the extra bytes used, so after the loop's own increment the next
						// code starts just past this one.
						i += j;

						if (widths == null)
						{
							break;
						}

						widths.Add(code_width);

						break;
					}
				}
			}

			return error;
		}

		/// <summary>
		/// Single mappings win over ranges. Returns 0 when nothing matches, so 0 cannot be told
		/// apart from an unmapped code. Codes left unmapped go to the used CMap, so this CMap's
		/// own mappings override the inherited ones.
		/// </summary>
		public int MapToCID(int code, int bytes)
		{
			var cid = MapToOwnCID(code, bytes);
			return cid == 0 && usedCMap != null ? usedCMap.MapToCID(code, bytes) : cid;
		}

		private int MapToOwnCID(int code, int bytes)
		{
			if (bytes < 1)
			{
				throw new ArgumentException("code length is less than one");
			}

			// Single mappings for this width are tried before ranges.
			if (bytes <= CharMaps.Count)
			{
				if (CharMaps[bytes - 1].TryGetValue(code, out var cid))
				{
					return cid;
				}
			}

			if (bytes <= RangeMaps.Count)
			{
				var ranges = RangeMaps[bytes - 1];

				// RangeMaps are sorted by their first code during construction

				var idx = Utilities.BinarySearch(ranges, new ValueRange(code, code, 0), (x, y) => { return x.First.CompareTo(y.First); });

				// A negative result is taken as the complement of the insertion point, as with
				// List<T>.BinarySearch. Stepping back one gives the range starting before the
				// code. E.g. with ranges 0x0000..0x00FF→100 and 0x0100..0x01FF→400, code 0x0105
				// gets insertion point 2 and so uses index 1.
				if (idx < 0)
				{
					idx = ~idx - 1;  // no exact match: use the preceding range
				}

				if (idx < 0 || idx >= ranges.Count)
				{
					return 0; // fell off the end
				}
				
				var range = ranges[idx];

				if (!range.Contains(code))
				{
					return 0;
				}

				// CIDs run on from the range's starting CID: 400 + 0x0105 - 0x0100 = 405. A code
				// in a gap between ranges fails Contains and yields 0.
				return range.Value + code - range.First;
			}
			
			return 0;
		}

		public struct ByteRange
		{
			public readonly int First;
			public readonly int Last;
			public readonly int Bytes;

			public ByteRange(int first, int last, int bytes)
			{
				First = first;
				Last = last;
				Bytes = bytes;
			}

			public bool Contains(int v)
			{
				return v >= First && v <= Last;
			}

			public override string ToString()
			{
				// The hex format width follows the byte count, e.g. Bytes 2 prints "[8140,9FFC]".
				var fmt = string.Format("X{0}", Bytes * 2);

				return "[" + First.ToString(fmt) + "," + Last.ToString(fmt) + "]";
			}
		}

		public struct ValueRange
		{
			public readonly int First;
			public readonly int Last;
			/// <summary>
			/// CID given to First; later codes in the range count up from it.
			/// </summary>
			public readonly int Value;

			public ValueRange(int first, int last, int value)
			{
				First = first;
				Last = last;
				Value = value;
			}

			public bool Contains(int v)
			{
				return v >= First && v <= Last;
			}

			public override string ToString()
			{
				return string.Format("[{0}..{1}]->{2}", First.ToString("X4"), Last.ToString("X4"), Value);
			}
		}
	}
}
