// Stand-in for the native engine (see README, "Stand-ins"): the PDF object syntax writer.
// It writes a value node as PDF syntax: numbers (reals with up to six decimals), names with #xx
// escapes, literal strings with escapes or hexadecimal strings, arrays, dictionaries, `n g R`
// references, booleans, null and operators; a content-stream array is written in brackets as
// operands and operators, a line break after each operator, with inline image data as it is.

using System;
using System.Globalization;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>Writer of PDF object syntax.</summary>
	internal static class NAtomWriter
	{
		/// <summary>Format flags: write strings as literal strings.</summary>
		internal const int StringsLiteral = 1;
		/// <summary>Format flags: write strings as hexadecimal strings.</summary>
		internal const int StringsHex = 2;

		/// <summary>The PDF syntax of a node, one character a byte.</summary>
		internal static string ToText(NAtomNode node, int format)
		{
			var sb = new StringBuilder();
			Write(sb, node, format);
			return sb.ToString();
		}

		/// <summary>The PDF syntax of a node as bytes.</summary>
		internal static byte[] ToBytes(NAtomNode node, int format)
		{
			string s = ToText(node, format);
			byte[] result = new byte[s.Length];
			for (int i = 0; i < s.Length; i++) result[i] = (byte)s[i];
			return result;
		}

		/// <summary>A number as PDF syntax: an integer, or a real with at most six decimals and no exponent.</summary>
		internal static string FormatNumber(double value)
		{
			if (double.IsNaN(value) || double.IsInfinity(value)) return "0";
			double r = Math.Round(value, 6, MidpointRounding.AwayFromZero);
			if (r == 0) return "0";
			string s = r.ToString("0.######", CultureInfo.InvariantCulture);
			return s == "-0" ? "0" : s;
		}

		/// <summary>A name as PDF syntax without the slash: characters outside the printable range and delimiters as #xx.</summary>
		internal static string EncodeName(string text)
		{
			if (text == null) return "";
			var sb = new StringBuilder(text.Length);
			foreach (char ch in text) {
				if (ch > 0x7F) {
					foreach (byte b in (ch > 0xFF ? Encoding.UTF8.GetBytes(ch.ToString()) : new byte[] { (byte)ch }))
						sb.Append('#').Append(b.ToString("X2", CultureInfo.InvariantCulture));
				} else if (ch <= 0x20 || ch == 0x7F || ch == '#' || ch == '(' || ch == ')' || ch == '<' || ch == '>' || ch == '[' || ch == ']' || ch == '{' || ch == '}' || ch == '/' || ch == '%') {
					sb.Append('#').Append(((int)ch).ToString("X2", CultureInfo.InvariantCulture));
				} else {
					sb.Append(ch);
				}
			}
			return sb.ToString();
		}

		/// <summary>String bytes as a literal string, parentheses included.</summary>
		internal static void WriteLiteral(StringBuilder sb, byte[] data)
		{
			sb.Append('(');
			foreach (byte b in data) {
				switch (b) {
					case (byte)'(': sb.Append("\\("); break;
					case (byte)')': sb.Append("\\)"); break;
					case (byte)'\\': sb.Append("\\\\"); break;
					case (byte)'\n': sb.Append("\\n"); break;
					case (byte)'\r': sb.Append("\\r"); break;
					case (byte)'\t': sb.Append("\\t"); break;
					case (byte)'\b': sb.Append("\\b"); break;
					case (byte)'\f': sb.Append("\\f"); break;
					default:
						if (b < 0x20 || b == 0x7F) {
							sb.Append('\\').Append(Convert.ToString(b, 8).PadLeft(3, '0'));
						} else {
							sb.Append((char)b);
						}
						break;
				}
			}
			sb.Append(')');
		}

		/// <summary>String bytes as a hexadecimal string, angle brackets included.</summary>
		internal static void WriteHex(StringBuilder sb, byte[] data)
		{
			sb.Append('<');
			foreach (byte b in data) sb.Append(b.ToString("X2", CultureInfo.InvariantCulture));
			sb.Append('>');
		}

		private static void Write(StringBuilder sb, NAtomNode node, int format)
		{
			if (node == null) {
				sb.Append("null");
				return;
			}
			switch (node.Type) {
				case AtomType.Null: sb.Append("null"); break;
				case AtomType.Bool: sb.Append(node.Bool ? "true" : "false"); break;
				case AtomType.Num:
					if (node.IsReal) sb.Append(FormatNumber(node.Real));
					else sb.Append(node.Int.ToString(CultureInfo.InvariantCulture));
					break;
				case AtomType.String: {
					int kind = format & 255;
					bool hex = kind == StringsHex || (kind != StringsLiteral && node.Hex);
					if (hex) WriteHex(sb, node.Data); else WriteLiteral(sb, node.Data);
					break;
				}
				case AtomType.Name: sb.Append('/').Append(EncodeName(node.Text)); break;
				case AtomType.Op: sb.Append(node.Text); break;
				case AtomType.Ref:
					sb.Append(node.RefID.ToString(CultureInfo.InvariantCulture)).Append(' ')
						.Append(node.RefGen.ToString(CultureInfo.InvariantCulture)).Append(" R");
					break;
				case AtomType.Array:
					if (node.ContentStream) {
						sb.Append('[');
						WriteContent(sb, node, format);
						sb.Append(']');
						break;
					}
					sb.Append('[');
					for (int i = 0; i < node.Items.Count; i++) {
						if (i > 0) sb.Append(' ');
						Write(sb, node.Items[i], format);
					}
					sb.Append(']');
					break;
				case AtomType.Dict:
					sb.Append("<<");
					for (int i = 0; i < node.Keys.Count; i++) {
						if (i > 0) sb.Append(' ');
						sb.Append('/').Append(EncodeName(node.Keys[i])).Append(' ');
						Write(sb, node.Map[node.Keys[i]], format);
					}
					sb.Append(">>");
					break;
			}
		}

		/// <summary>
		/// Operands and operators separated by spaces, with a line break after each operator
		/// instead; inline image data written raw after ID.
		/// </summary>
		internal static void WriteContent(StringBuilder sb, NAtomNode arr, int format)
		{
			for (int i = 0; i < arr.Items.Count; i++) {
				NAtomNode item = arr.Items[i];
				if (i > 0) sb.Append(arr.Items[i - 1].Type == AtomType.Op ? '\n' : ' ');
				if (item.Type == AtomType.Op && item.Text == "ID" && i + 1 < arr.Items.Count && arr.Items[i + 1].Type == AtomType.String) {
					sb.Append("ID ");
					foreach (byte b in arr.Items[i + 1].Data) sb.Append((char)b);
					sb.Append('\n');
					i++;
					if (i + 1 < arr.Items.Count) {
						i++;
						Write(sb, arr.Items[i], format);
					}
					continue;
				}
				Write(sb, item, format);
			}
		}
	}
}
