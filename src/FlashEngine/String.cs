/*
 * Implements the engine's primitive string value. Every conversion parses Value through SwfContext
 * helpers. The context overloads never fail: they always return null and pass the result out.
 * ToString builds a quoted literal in which control characters, quotes and backslashes are
 * replaced by escapes, while ToObject wraps the text in a new StringObject.
 */
using System;
using System.Text;

using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public sealed class String : Primitive
	{
		public string Value;

		public String() { }
		public String(string v) { Value = v; }

		public override string ToString()
		{
			// Scans with IndexOfAny for the next special character, copies the run before it,
			// appends its escape and resumes just after it. For a, newline, b this gives quote, a,
			// the newline escape, b, quote.
			var sb = new StringBuilder("\"");
			char[] chars = { '\x07', '\b', '\t', '\r', '\v', '\f', '\n', '\0', '"', '\\' };
			var start = 0;
			while (true) {
				var idx = Value.IndexOfAny(chars, start);
				if (idx < 0) {
					if (Value.Length > start) {
						sb.Append(Value, start, Value.Length - start);
					}
					sb.Append('"');
					return sb.ToString();
				}
				if (idx > start) {
					sb.Append(Value, start, idx - start);
				}
				switch (Value[idx])
				{
				case '\a':
					sb.Append(String_Vm2_7);
					break;
				case '\b':
					sb.Append(String_Vm2_4);
					break;
				case '\t':
					sb.Append(String_Vm2_5);
					break;
				case '\r':
					sb.Append(String_Vm2_3);
					break;
				case '\v':
					sb.Append(String_Vm2_1);
					break;
				case '\f':
					sb.Append(String_Vm2_2);
					break;
				case '\n':
					sb.Append(String_Vm2_0);
					break;
				case '\0':
					sb.Append(String_Vm2_6);
					break;
				case '"':
					sb.Append(VM2Data.String_S2);
					break;
				case '\\':
					sb.Append(VM2Data.String_S3);
					break;
				}
				start = idx + 1;
			}
		}

		public override SwfDataType DataType => SwfDataType.String;
		/// <summary>
		/// A new String is allocated on every read.
		/// </summary>
		public override String TypeName => new String(VM2Strings.StringTypeName);

		public override bool ToBoolean()
		{
			// Only the length counts, so "0" and " " are both true and only the empty string is
			// false.
			return Value.Length > 0;
		}

		public override string _ToString(GlobalObject global)
		{
			return Value;
		}

		public override double ToDouble(GlobalObject global)
		{
			return SwfContext.ToDouble(Value);
		}

		public override uint ToUInt32()
		{
			// The signed parse result is cast, which in an unchecked context wraps negatives: a
			// result of -1 gives 4294967295 here and 65535 in ToUInt16.
			return (uint)SwfContext.ToInt32(Value);
		}

		public override ushort ToUInt16()
		{
			return (ushort)SwfContext.ToInt32(Value);
		}

		public override int ToInt32()
		{
			return SwfContext.ToInt32(Value);
		}

		public override bool TryToInteger(out int outV)
		{
			return SwfContext.TryToInteger(Value, out outV);
		}

		public override bool TryTruncateToInt32(out int outV)
		{
			return SwfContext.TryTruncateToInt32(Value, out outV);
		}

		public override SwfData? _ToString(SwfContext context, out string outV)
		{
			outV = Value;
			return null;
		}

		public override SwfData? ToDouble(SwfContext context, out double outV)
		{
			outV = SwfContext.ToDouble(Value);
			return null;
		}

		public override SwfData? ToInt32(SwfContext context, out int outV)
		{
			outV = SwfContext.ToInt32(Value);
			return null;
		}

		public override SwfData? TryToInteger(SwfContext context, out bool outSuccessful, out int outV)
		{
			outSuccessful = SwfContext.TryToInteger(Value, out outV);
			return null;
		}

		public override SwfData? TryTruncateToInt32(SwfContext context, out bool outSuccessful, out int outV)
		{
			outSuccessful = SwfContext.TryTruncateToInt32(Value, out outV);
			return null;
		}

		public override SwfData? ToObject(GlobalObject global, out Object outV)
		{
			// Each call creates a fresh wrapper; nothing is cached.
			outV = new StringObject(global, Value);
			return null;
		}

		public static readonly String Empty = new(string.Empty);
		public static String Version => new(VM2Strings.FlashPlayer9);
	}
}
