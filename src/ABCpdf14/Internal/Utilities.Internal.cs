using System;
using System.Collections.Generic;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class Utilities
	{
		/// <summary>
		/// The name of a process exit code that is a Windows NTSTATUS error (for example
		/// 0xC0000005 gives "STATUS_ACCESS_VIOLATION"), or null for a code with no name.
		/// </summary>
		public static string ExitCodeToError(uint code)
		{
			switch (code)
			{
				case 0xC0000005: return "STATUS_ACCESS_VIOLATION";
				case 0xC0000017: return "STATUS_NO_MEMORY";
				case 0xC000001D: return "STATUS_ILLEGAL_INSTRUCTION";
				case 0xC0000094: return "STATUS_INTEGER_DIVIDE_BY_ZERO";
				case 0xC00000FD: return "STATUS_STACK_OVERFLOW";
				case 0xC0000135: return "STATUS_DLL_NOT_FOUND";
				case 0xC0000139: return "STATUS_ENTRYPOINT_NOT_FOUND";
				case 0xC0000142: return "STATUS_DLL_INIT_FAILED";
				case 0xC000013A: return "STATUS_CONTROL_C_EXIT";
				case 0xC0000374: return "STATUS_HEAP_CORRUPTION";
				case 0xC0000409: return "STATUS_STACK_BUFFER_OVERRUN";
				case 0xC0000022: return "STATUS_ACCESS_DENIED";
				default: return null;
			}
		}

		/// <summary>
		/// True when both dictionaries hold the same keys with the same values. Null equals null,
		/// and when nullEqualsEmpty is set a null dictionary also equals an empty one.
		/// </summary>
		public static bool DictsEqual<TKey, TValue>(Dictionary<TKey, TValue> a, Dictionary<TKey, TValue> b, bool nullEqualsEmpty)
		{
			if (ReferenceEquals(a, b))
				return true;
			if (a == null || b == null)
				return nullEqualsEmpty && (a ?? b).Count == 0;
			if (a.Count != b.Count)
				return false;
			EqualityComparer<TValue> comparer = EqualityComparer<TValue>.Default;
			foreach (KeyValuePair<TKey, TValue> pair in a)
			{
				TValue other;
				if (!b.TryGetValue(pair.Key, out other) || !comparer.Equals(pair.Value, other))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Appends value as one argument of a Windows command line, the way the C runtime reads
		/// it back: quoted when it holds white space or quotes (or always when forceQuotes is
		/// set), with quotes escaped and the backslashes before them doubled.
		/// </summary>
		public static void EscapeCommandLineArgWindows(ref StringBuilder sb, string value, bool forceQuotes)
		{
			if (value == null)
				value = string.Empty;
			if (!forceQuotes && value.Length > 0 && value.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
			{
				sb.Append(value);
				return;
			}
			sb.Append('"');
			int backslashes = 0;
			foreach (char ch in value)
			{
				if (ch == '\\')
				{
					backslashes++;
					continue;
				}
				sb.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
				sb.Append(ch);
				backslashes = 0;
			}
			sb.Append('\\', backslashes * 2);
			sb.Append('"');
		}

		/// <summary>
		/// Splits text at each separator that is not escaped, then removes the escapes: a
		/// backslash makes the character after it literal, so "a\;b;c" with separator ";" gives
		/// "a;b" and "c". Empty text gives an empty array.
		/// </summary>
		public static string[] UnescapeStringToStringArray(string text, string separator)
		{
			List<string> parts = new List<string>();
			if (string.IsNullOrEmpty(text))
				return parts.ToArray();
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				if (ch == '\\' && i + 1 < text.Length)
				{
					sb.Append(text[++i]);
					continue;
				}
				if (!string.IsNullOrEmpty(separator) && string.CompareOrdinal(text, i, separator, 0, separator.Length) == 0)
				{
					parts.Add(sb.ToString());
					sb.Length = 0;
					i += separator.Length - 1;
					continue;
				}
				sb.Append(ch);
			}
			parts.Add(sb.ToString());
			return parts.ToArray();
		}
	}
}
