// Stand-in for the native engine (see README, "Stand-ins"): the character-code tables of NFont
// for a language. For Latin the code-to-Unicode table is WinAnsiEncoding and the code-to-CID
// table is the identity over the same codes; the CJK CMaps are not rebuilt (no table: length 0).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed partial class NFont
	{
		private static readonly Dictionary<string, IntPtr> sTables = new Dictionary<string, IntPtr>();

		/// <summary>A table of 16-bit values indexed by code, kept for the life of the process.</summary>
		private static int Table(string key, Func<int, char> map, ref IntPtr ptr)
		{
			lock (sTables)
			{
				IntPtr table;
				if (!sTables.TryGetValue(key, out table))
				{
					table = Marshal.AllocHGlobal(256 * 2);
					for (int code = 0; code < 256; code++) Marshal.WriteInt16(table, code * 2, (short)map(code));
					sTables[key] = table;
				}
				ptr = table;
				return 256;
			}
		}

		/// <summary>The code-to-Unicode table of a language; 0 when there is none.</summary>
		public static int GetToUnicodeEncoding(string language, bool vertical, ref IntPtr ptr)
		{
			if (language != "Latin") return 0;
			return Table("U", PdfEncodings.WinAnsi, ref ptr);
		}

		/// <summary>The code-to-CID table of a language; 0 when there is none.</summary>
		public static int GetToCIDEncoding(string language, bool vertical, ref IntPtr ptr)
		{
			if (language != "Latin") return 0;
			return Table("C", code => PdfEncodings.WinAnsi(code) == '\0' ? '\0' : (char)code, ref ptr);
		}
	}
}
