using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// Certificates and signature data of PDF signature fields: reading the CMS data that a signed
	/// file holds for a field, the certificates in it, and certificates from bytes or hex text.
	/// The nested SignatureHelper signs a field and SignatureValidator checks one.
	/// </summary>
	internal static partial class X509
	{
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		/// <summary>The path from a signature field to its signature dictionary.</summary>
		internal const string SigDictPath = "V";

		/// <summary>A certificate from DER data (or any encoding X509Certificate2 reads).</summary>
		public static X509Certificate2 MakeX509Certificate2(byte[] data)
		{
			return new X509Certificate2(data);
		}

		/// <summary>A certificate from hexadecimal text of its DER data.</summary>
		public static X509Certificate2 MakeX509Certificate2(string hex)
		{
			return MakeX509Certificate2(HexToBytes(hex));
		}

		/// <summary>
		/// The bytes of a PDF string as GetInfo gives it: a hexadecimal string (angle brackets),
		/// a literal string (parentheses, with escapes), or otherwise the text itself, one byte a
		/// character. Null gives null.
		/// </summary>
		public static byte[] GetBinaryDataFromPdfString(string text)
		{
			if (text == null)
				return null;
			string s = text.Trim();
			if (s.StartsWith("<", StringComparison.Ordinal) && s.EndsWith(">", StringComparison.Ordinal) && !s.StartsWith("<<", StringComparison.Ordinal))
				return HexToBytes(s.Substring(1, s.Length - 2));
			if (s.StartsWith("(", StringComparison.Ordinal) && s.EndsWith(")", StringComparison.Ordinal))
				return LiteralToBytes(s.Substring(1, s.Length - 2));
			return Latin1.GetBytes(text);
		}

		/// <summary>
		/// The certificates of a signature field's CMS data, DER encoded; count gives how many.
		/// A field that is not signed in the file gives none.
		/// </summary>
		public static IEnumerable<byte[]> GetCertificates(AbstractDoc doc, int fieldId, string subFilter, out int count)
		{
			List<byte[]> certs = new List<byte[]>();
			SignedData signed = SignedData.Find(doc, fieldId);
			if (signed != null)
			{
				SignedCms cms = new SignedCms();
				cms.Decode(signed.Cms);
				foreach (X509Certificate2 cert in cms.Certificates)
					certs.Add(cert.RawData);
			}
			count = certs.Count;
			return certs;
		}

		/// <summary>Bytes from hexadecimal text; white space is skipped, an odd last digit counts as followed by 0.</summary>
		internal static byte[] HexToBytes(string hex)
		{
			MemoryStream ms = new MemoryStream();
			int high = -1;
			foreach (char c in hex)
			{
				int v = Uri.IsHexDigit(c) ? Uri.FromHex(c) : -1;
				if (v < 0)
				{
					if (char.IsWhiteSpace(c))
						continue;
					throw new FormatException("Not a hexadecimal digit: '" + c + "'.");
				}
				if (high < 0)
					high = v;
				else
				{
					ms.WriteByte((byte)(high * 16 + v));
					high = -1;
				}
			}
			if (high >= 0)
				ms.WriteByte((byte)(high * 16));
			return ms.ToArray();
		}

		private static byte[] LiteralToBytes(string s)
		{
			MemoryStream ms = new MemoryStream();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c != '\\' || i + 1 >= s.Length)
				{
					ms.WriteByte((byte)c);
					continue;
				}
				char e = s[++i];
				switch (e)
				{
					case 'n': ms.WriteByte((byte)'\n'); break;
					case 'r': ms.WriteByte((byte)'\r'); break;
					case 't': ms.WriteByte((byte)'\t'); break;
					case 'b': ms.WriteByte((byte)'\b'); break;
					case 'f': ms.WriteByte((byte)'\f'); break;
					case '\r': if (i + 1 < s.Length && s[i + 1] == '\n') i++; break;
					case '\n': break;
					default:
						if (e >= '0' && e <= '7')
						{
							int v = e - '0';
							for (int k = 0; k < 2 && i + 1 < s.Length && s[i + 1] >= '0' && s[i + 1] <= '7'; k++)
								v = v * 8 + (s[++i] - '0');
							ms.WriteByte((byte)v);
						}
						else
							ms.WriteByte((byte)e);
						break;
				}
			}
			return ms.ToArray();
		}

		/// <summary>
		/// What the file says about one signature: the signed bytes, the CMS data in the gap of
		/// its byte range, and the revision whose end the range reaches.
		/// </summary>
		internal sealed class SignedData
		{
			public byte[] Content;
			public byte[] Cms;
			/// <summary>The revision (0 for the first) that ends where the byte range ends; -1 if none does.</summary>
			public int Revision = -1;
			/// <summary>True if the byte range starts at 0 and its gap holds exactly the Contents string.</summary>
			public bool IsWellFormed;

			/// <summary>The signature of the field in the document's file data, or null if it has none.</summary>
			public static SignedData Find(AbstractDoc doc, int fieldId)
			{
				byte[] file = doc.FileData;
				if (file == null)
					return null;
				long[] range = ParseByteRange(doc.GetInfo(fieldId, SigDictPath + "/ByteRange:Obj"));
				if (range == null || range.Length != 4)
					return null;
				long end = range[2] + range[3];
				if (range[0] < 0 || range[1] < 0 || range[2] < range[0] + range[1] || end > file.LongLength)
					return null;
				SignedData sd = new SignedData();
				sd.Content = new byte[range[1] + range[3]];
				Array.Copy(file, range[0], sd.Content, 0, range[1]);
				Array.Copy(file, range[2], sd.Content, range[1], range[3]);
				string gap = Latin1.GetString(file, (int)(range[0] + range[1]), (int)(range[2] - range[0] - range[1]));
				string trimmed = gap.Trim();
				sd.IsWellFormed = range[0] == 0 && trimmed.Length == gap.Length && trimmed.StartsWith("<", StringComparison.Ordinal) && trimmed.EndsWith(">", StringComparison.Ordinal);
				sd.Cms = TrimCms(GetBinaryDataFromPdfString(trimmed));
				List<long> eofs = RevisionEnds(file);
				sd.Revision = eofs.IndexOf(end);
				return sd;
			}

			/// <summary>The CMS data without the zero padding that follows its DER encoding.</summary>
			private static byte[] TrimCms(byte[] data)
			{
				if (data == null || data.Length < 2 || data[0] != 0x30)
					return data;
				long length;
				int header;
				if ((data[1] & 0x80) == 0)
				{
					length = data[1];
					header = 2;
				}
				else
				{
					int n = data[1] & 0x7F;
					if (n == 0 || n > 4 || data.Length < 2 + n)
						return data;
					length = 0;
					for (int i = 0; i < n; i++)
						length = length * 256 + data[2 + i];
					header = 2 + n;
				}
				long total = header + length;
				if (total >= data.Length)
					return data;
				byte[] cms = new byte[total];
				Array.Copy(data, cms, total);
				return cms;
			}
		}

		/// <summary>The numbers of a PDF array such as "[0 100 200 300]"; null if it is not one.</summary>
		internal static long[] ParseByteRange(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			string s = text.Trim();
			if (!s.StartsWith("[", StringComparison.Ordinal) || !s.EndsWith("]", StringComparison.Ordinal))
				return null;
			string[] parts = s.Substring(1, s.Length - 2).Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			long[] values = new long[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				if (!long.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]))
					return null;
			}
			return values;
		}

		/// <summary>The offsets just past each "%%EOF" marker (and its end of line) of a file: where each revision ends.</summary>
		internal static List<long> RevisionEnds(byte[] file)
		{
			List<long> ends = new List<long>();
			byte[] marker = Latin1.GetBytes("%%EOF");
			for (long i = 0; i + marker.Length <= file.LongLength; i++)
			{
				bool match = true;
				for (int k = 0; k < marker.Length && match; k++)
					match = file[i + k] == marker[k];
				if (!match)
					continue;
				long end = i + marker.Length;
				if (end < file.LongLength && file[end] == '\r')
					end++;
				if (end < file.LongLength && file[end] == '\n')
					end++;
				ends.Add(end);
				i = end - 1;
			}
			return ends;
		}
	}
}
