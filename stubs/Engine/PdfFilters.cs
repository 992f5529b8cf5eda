// Stand-in for the native engine (see README, "Stand-ins"): the PDF stream filters.
// Encodes and decodes FlateDecode (zlib, with the PNG and TIFF predictors of DecodeParms),
// ASCIIHexDecode, ASCII85Decode, RunLengthDecode and BrotliDecode (through the BrotliSharpLib
// package), and decodes LZWDecode. Other filters (DCT, JPX, JBIG2, CCITT) are not rebuilt: their
// data is left as it is and reported as not decodable.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The engine's stream filters (managed stand-in).</summary>
	internal static class PdfFilters
	{
		/// <summary>The filter names the stand-in can both encode and decode.</summary>
		public const string Flate = "FlateDecode", AsciiHex = "ASCIIHexDecode", Ascii85 = "ASCII85Decode", RunLength = "RunLengthDecode", Brotli = "BrotliDecode";

		/// <summary>Whether the named filter can be decoded here.</summary>
		public static bool CanDecode(string name)
		{
			switch (name)
			{
				case Flate: case "Fl": case AsciiHex: case "AHx": case Ascii85: case "A85": case RunLength: case "RL": case "LZWDecode": case "LZW": case Brotli: return true;
			}
			return false;
		}

		/// <summary>Decodes data with the named filter; predictor values come from DecodeParms.</summary>
		public static byte[] Decode(string name, byte[] data, int predictor, int colors, int bpc, int columns, int earlyChange = 1)
		{
			switch (name)
			{
				case Flate: case "Fl": return Unpredict(FlateDecode(data), predictor, colors, bpc, columns);
				case AsciiHex: case "AHx": return AsciiHexDecode(data);
				case Ascii85: case "A85": return Ascii85Decode(data);
				case RunLength: case "RL": return RunLengthDecode(data);
				case Brotli: return BrotliSharpLib.Brotli.DecompressBuffer(data, 0, data.Length);
				case "LZWDecode": case "LZW": return Unpredict(LzwDecode(data, earlyChange), predictor, colors, bpc, columns);
			}
			throw new NotSupportedException(name);
		}

		/// <summary>LZW decoding (9 to 12 bit codes, 256 clears, 257 ends); earlyChange 1 widens the codes one entry early.</summary>
		public static byte[] LzwDecode(byte[] data, int earlyChange)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				List<byte[]> table = new List<byte[]>();
				Action reset = () => { table.Clear(); for (int i = 0; i < 256; i++) table.Add(new[] { (byte)i }); table.Add(null); table.Add(null); };
				reset();
				int bits = 9, buffer = 0, count = 0;
				byte[] previous = null;
				foreach (byte b in data)
				{
					buffer = (buffer << 8) | b;
					count += 8;
					while (count >= bits)
					{
						int code = (buffer >> (count - bits)) & ((1 << bits) - 1);
						count -= bits;
						if (code == 256) { reset(); bits = 9; previous = null; continue; }
						if (code == 257) return ms.ToArray();
						byte[] entry;
						if (code < table.Count && table[code] != null) entry = table[code];
						else if (previous != null) { entry = new byte[previous.Length + 1]; Array.Copy(previous, entry, previous.Length); entry[previous.Length] = previous[0]; }
						else return ms.ToArray();
						ms.Write(entry, 0, entry.Length);
						if (previous != null && table.Count < 4096)
						{
							byte[] added = new byte[previous.Length + 1];
							Array.Copy(previous, added, previous.Length);
							added[previous.Length] = entry[0];
							table.Add(added);
						}
						previous = entry;
						int next = table.Count + earlyChange;
						bits = next >= 2048 ? 12 : next >= 1024 ? 11 : next >= 512 ? 10 : 9;
					}
				}
				return ms.ToArray();
			}
		}

		/// <summary>Encodes data with the named filter.</summary>
		public static byte[] Encode(string name, byte[] data, int level = -1)
		{
			switch (name)
			{
				case Flate: return FlateEncode(data, level);
				case AsciiHex: return AsciiHexEncode(data);
				case Ascii85: return Ascii85Encode(data);
				case RunLength: return RunLengthEncode(data);
				case Brotli: return BrotliSharpLib.Brotli.CompressBuffer(data, 0, data.Length, level);
			}
			throw new NotSupportedException(name);
		}

		/// <summary>zlib compression (RFC 1950 around RFC 1951).</summary>
		public static byte[] FlateEncode(byte[] data, int level = -1)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				ms.WriteByte(0x78); ms.WriteByte(0x9C);
				using (DeflateStream ds = new DeflateStream(ms, level >= 0 && level <= 3 ? CompressionLevel.Fastest : CompressionLevel.Optimal, true))
					ds.Write(data, 0, data.Length);
				uint a = Adler32(data);
				ms.WriteByte((byte)(a >> 24)); ms.WriteByte((byte)(a >> 16)); ms.WriteByte((byte)(a >> 8)); ms.WriteByte((byte)a);
				return ms.ToArray();
			}
		}

		/// <summary>zlib decompression; a damaged tail gives the bytes decoded up to it.</summary>
		public static byte[] FlateDecode(byte[] data)
		{
			int start = 0;
			if (data.Length >= 2 && (data[0] & 0x0F) == 8 && ((data[0] << 8) | data[1]) % 31 == 0) start = 2;
			using (MemoryStream input = new MemoryStream(data, start, data.Length - start))
			using (DeflateStream ds = new DeflateStream(input, CompressionMode.Decompress))
			using (MemoryStream output = new MemoryStream())
			{
				byte[] buffer = new byte[16384];
				try
				{
					int n;
					while ((n = ds.Read(buffer, 0, buffer.Length)) > 0) output.Write(buffer, 0, n);
				}
				catch (InvalidDataException)
				{
					if (output.Length == 0) throw;
				}
				return output.ToArray();
			}
		}

		private static uint Adler32(byte[] data)
		{
			uint a = 1, b = 0;
			foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
			return (b << 16) | a;
		}

		/// <summary>Undoes the PNG (10..15) and TIFF (2) predictors.</summary>
		public static byte[] Unpredict(byte[] data, int predictor, int colors, int bpc, int columns)
		{
			if (predictor < 2) return data;
			if (colors < 1) colors = 1; if (bpc < 1) bpc = 8; if (columns < 1) columns = 1;
			int bpp = Math.Max(1, (colors * bpc + 7) / 8);
			int rowLen = (colors * bpc * columns + 7) / 8;
			if (predictor == 2)
			{
				byte[] res = (byte[])data.Clone();
				// Only 8-bit components are undone here: at any other depth the rows come back
				// still predicted, although the PDF standard also defines predictor 2 for 1, 2, 4
				// and 16 bits per component.
				if (bpc != 8) return res;
				for (int r = 0; r + rowLen <= res.Length; r += rowLen)
					for (int i = bpp; i < rowLen; i++) res[r + i] = (byte)(res[r + i] + res[r + i - bpp]);
				return res;
			}
			using (MemoryStream ms = new MemoryStream())
			{
				byte[] prev = new byte[rowLen], cur = new byte[rowLen];
				int p = 0;
				while (p < data.Length)
				{
					int type = data[p++];
					int n = Math.Min(rowLen, data.Length - p);
					Array.Clear(cur, 0, rowLen);
					Array.Copy(data, p, cur, 0, n);
					p += n;
					for (int i = 0; i < rowLen; i++)
					{
						int left = i >= bpp ? cur[i - bpp] : 0, up = prev[i], ul = i >= bpp ? prev[i - bpp] : 0;
						switch (type)
						{
							case 1: cur[i] = (byte)(cur[i] + left); break;
							case 2: cur[i] = (byte)(cur[i] + up); break;
							case 3: cur[i] = (byte)(cur[i] + ((left + up) >> 1)); break;
							case 4:
								int pa = Math.Abs(up - ul), pb = Math.Abs(left - ul), pc = Math.Abs(left + up - 2 * ul);
								cur[i] = (byte)(cur[i] + ((pa <= pb && pa <= pc) ? left : (pb <= pc ? up : ul)));
								break;
						}
					}
					ms.Write(cur, 0, n);
					byte[] t = prev; prev = cur; cur = t;
				}
				return ms.ToArray();
			}
		}

		/// <summary>ASCIIHex encoding, ending with the '>' marker.</summary>
		public static byte[] AsciiHexEncode(byte[] data)
		{
			const string hex = "0123456789ABCDEF";
			byte[] res = new byte[data.Length * 2 + data.Length / 32 + 1];
			int p = 0;
			for (int i = 0; i < data.Length; i++)
			{
				res[p++] = (byte)hex[data[i] >> 4]; res[p++] = (byte)hex[data[i] & 15];
				if (i % 32 == 31) res[p++] = (byte)'\n';
			}
			res[p++] = (byte)'>';
			Array.Resize(ref res, p);
			return res;
		}

		/// <summary>ASCIIHex decoding: white space is skipped, '>' ends the data, an odd last digit is padded with 0.</summary>
		public static byte[] AsciiHexDecode(byte[] data)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				int hi = -1;
				foreach (byte b in data)
				{
					if (b == '>') break;
					int v = b >= '0' && b <= '9' ? b - '0' : b >= 'a' && b <= 'f' ? b - 'a' + 10 : b >= 'A' && b <= 'F' ? b - 'A' + 10 : -1;
					if (v < 0) continue;
					if (hi < 0) hi = v; else { ms.WriteByte((byte)(hi * 16 + v)); hi = -1; }
				}
				if (hi >= 0) ms.WriteByte((byte)(hi * 16));
				return ms.ToArray();
			}
		}

		/// <summary>ASCII85 encoding, with 'z' for four zero bytes and the '~>' end marker.</summary>
		public static byte[] Ascii85Encode(byte[] data)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				int col = 0;
				for (int i = 0; i < data.Length; i += 4)
				{
					int n = Math.Min(4, data.Length - i);
					uint v = 0;
					for (int k = 0; k < 4; k++) v = (v << 8) | (k < n ? data[i + k] : (byte)0);
					if (n == 4 && v == 0) { ms.WriteByte((byte)'z'); col++; }
					else
					{
						byte[] c = new byte[5];
						for (int k = 4; k >= 0; k--) { c[k] = (byte)('!' + v % 85); v /= 85; }
						ms.Write(c, 0, n + 1); col += n + 1;
					}
					if (col >= 72) { ms.WriteByte((byte)'\n'); col = 0; }
				}
				ms.WriteByte((byte)'~'); ms.WriteByte((byte)'>');
				return ms.ToArray();
			}
		}

		/// <summary>ASCII85 decoding; an optional '&lt;~' start and white space are skipped.</summary>
		public static byte[] Ascii85Decode(byte[] data)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				uint v = 0; int n = 0;
				int i = 0;
				if (data.Length >= 2 && data[0] == '<' && data[1] == '~') i = 2;
				for (; i < data.Length; i++)
				{
					byte b = data[i];
					if (b == '~') break;
					if (b == 'z' && n == 0) { ms.Write(new byte[4], 0, 4); continue; }
					if (b < '!' || b > 'u') continue;
					v = v * 85 + (uint)(b - '!'); n++;
					if (n == 5) { ms.WriteByte((byte)(v >> 24)); ms.WriteByte((byte)(v >> 16)); ms.WriteByte((byte)(v >> 8)); ms.WriteByte((byte)v); v = 0; n = 0; }
				}
				if (n > 1)
				{
					for (int k = n; k < 5; k++) v = v * 85 + 84;
					for (int k = 0; k < n - 1; k++) ms.WriteByte((byte)(v >> (24 - 8 * k)));
				}
				return ms.ToArray();
			}
		}

		/// <summary>Run-length encoding (PDF RunLengthDecode), ending with the 128 marker.</summary>
		public static byte[] RunLengthEncode(byte[] data)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				int i = 0;
				while (i < data.Length)
				{
					int run = 1;
					while (i + run < data.Length && run < 128 && data[i + run] == data[i]) run++;
					if (run >= 2)
					{
						ms.WriteByte((byte)(257 - run)); ms.WriteByte(data[i]); i += run;
						continue;
					}
					int start = i, len = 0;
					while (i < data.Length && len < 128 && !(i + 1 < data.Length && data[i + 1] == data[i])) { i++; len++; }
					if (len == 0) { i++; len = 1; }
					ms.WriteByte((byte)(len - 1)); ms.Write(data, start, len);
				}
				ms.WriteByte(128);
				return ms.ToArray();
			}
		}

		/// <summary>Run-length decoding.</summary>
		public static byte[] RunLengthDecode(byte[] data)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				int i = 0;
				while (i < data.Length)
				{
					int len = data[i++];
					if (len == 128) break;
					if (len < 128) { int n = Math.Min(len + 1, data.Length - i); ms.Write(data, i, n); i += n; }
					else if (i < data.Length) { byte b = data[i++]; for (int k = 0; k < 257 - len; k++) ms.WriteByte(b); }
				}
				return ms.ToArray();
			}
		}
	}
}
