using System.Globalization;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public sealed partial class GlobalObject
	{
		/// <summary>trace(value): writes the value's text to the context's trace output.</summary>
		SwfData trace(Execution.SwfContext context, ref CallArgs args)
		{
			SwfData value = Undefined.Instance;
			if (args.Length > 0) {
				var error = args.Get(context, 0, out value);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
			}
			var result = value._ToString(context, out var text);
			if (result != null)
				return context.PushUndefinedIfSilent(result);
			context.Trace(text);
			return context.PushUndefined();
		}

		/// <summary>fscommand: there is no host to send commands to, so it does nothing.</summary>
		SwfData fscommand(Execution.SwfContext context, ref CallArgs args)
		{
			return context.PushUndefined();
		}

		/// <summary>clearInterval(id): removes an interval timer.</summary>
		SwfData clearInterval(Execution.SwfContext context, ref CallArgs args)
		{
			return ASremoveTimer(false, context, ref args);
		}

		/// <summary>clearTimeout(id): removes a timeout timer.</summary>
		SwfData clearTimeout(Execution.SwfContext context, ref CallArgs args)
		{
			return ASremoveTimer(true, context, ref args);
		}

		/// <summary>The four unnamed globals: functions that do nothing and give undefined.</summary>
		SwfData additionalGlobal1(Execution.SwfContext context, ref CallArgs args)
		{
			return context.PushUndefined();
		}

		SwfData additionalGlobal2(Execution.SwfContext context, ref CallArgs args)
		{
			return context.PushUndefined();
		}

		SwfData additionalGlobal3(Execution.SwfContext context, ref CallArgs args)
		{
			return context.PushUndefined();
		}

		SwfData additionalGlobal4(Execution.SwfContext context, ref CallArgs args)
		{
			return context.PushUndefined();
		}

		/// <summary>
		/// parseFloat (isFloat) and parseInt: read the longest number at the start of the text
		/// after white space. parseInt takes a radix (2 to 36; "0x" gives 16, a leading "0" gives 8
		/// without one) and reads digits of that radix. No digits give NaN.
		/// </summary>
		SwfData ASparseNumber(bool isFloat, Execution.SwfContext context, ref CallArgs args)
		{
			SwfData data = Undefined.Instance;
			if (args.Length > 0) {
				var error = args.Get(context, 0, out data);
				if (error != null)
					return context.PushNaNIfSilent(error);
			}
			var result = data._ToString(context, out var text);
			if (result != null)
				return context.PushNaNIfSilent(result);
			text = text.TrimStart();
			if (isFloat) {
				int end = 0;
				if (end < text.Length && (text[end] == '+' || text[end] == '-'))
					end++;
				while (end < text.Length && char.IsDigit(text[end]))
					end++;
				if (end < text.Length && text[end] == '.') {
					end++;
					while (end < text.Length && char.IsDigit(text[end]))
						end++;
				}
				if (end < text.Length && (text[end] == 'e' || text[end] == 'E')) {
					int exp = end + 1;
					if (exp < text.Length && (text[exp] == '+' || text[exp] == '-'))
						exp++;
					if (exp < text.Length && char.IsDigit(text[exp])) {
						while (exp < text.Length && char.IsDigit(text[exp]))
							exp++;
						end = exp;
					}
				}
				double d;
				if (!double.TryParse(text.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					d = double.NaN;
				return context.Push(d);
			}
			int radix = 0;
			if (args.Length > 1) {
				var error = args.Get(context, 1, out var radixData);
				if (error == null)
					error = radixData.ToInt32(context, out radix);
				if (error != null)
					return context.PushNaNIfSilent(error);
			}
			bool negative = false;
			int pos = 0;
			if (pos < text.Length && (text[pos] == '+' || text[pos] == '-')) {
				negative = text[pos] == '-';
				pos++;
			}
			if ((radix == 0 || radix == 16) && pos + 1 < text.Length && text[pos] == '0' && (text[pos + 1] == 'x' || text[pos + 1] == 'X')) {
				radix = 16;
				pos += 2;
			}
			else if (radix == 0) {
				radix = pos < text.Length && text[pos] == '0' && pos + 1 < text.Length ? 8 : 10;
			}
			if (radix < 2 || radix > 36)
				return context.Push(double.NaN);
			double value = 0;
			int digits = 0;
			for (; pos < text.Length; pos++, digits++) {
				char c = char.ToLowerInvariant(text[pos]);
				int digit = c >= '0' && c <= '9' ? c - '0' : c >= 'a' && c <= 'z' ? c - 'a' + 10 : 99;
				if (digit >= radix)
					break;
				value = value * radix + digit;
			}
			if (digits == 0)
				return context.Push(double.NaN);
			return context.Push(negative ? -value : value);
		}
	}
}
