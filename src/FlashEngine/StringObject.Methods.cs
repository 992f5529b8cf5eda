/*
 * Implements the String methods on top of a few shared helpers. ThisString resolves the string a
 * method runs on. Arg, IntArg and StringArg read arguments, and a missing argument becomes
 * undefined. Each method chains these reads with ??, so the first error stops every later read and
 * is passed to PushUndefinedIfSilent, or to PushNaNIfSilent for charCodeAt. Every index is clamped
 * to the string before Substring or IndexOf, so out-of-range input never reaches those calls.
 */
using System;
using System.Text;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public partial class StringObject
	{
		/// <summary>
		/// The string a method runs on: a String object's value, or the text of any other this.
		/// </summary>
		static SwfData ThisString(SwfContext context, ref CallArgs args, out string s)
		{
			// A String object supplies its stored value directly, a null this gives the global
			// undefined text, and anything else is converted with _ToString.
			var obj = args.Object;
			var so = GetNativeObject<StringObject>(obj);
			if (so != null) {
				s = so.Value;
				return null;
			}
			if (obj == null) {
				s = context.GlobalObject.UndefinedString;
				return null;
			}
			return obj._ToString(context, out s);
		}

		static SwfData Arg(SwfContext context, ref CallArgs args, int index, out SwfData value)
		{
			// Reading past the given arguments is not an error: the value becomes undefined, which
			// IntArg then turns into its default.
			if (index >= args.Length) {
				value = Undefined.Instance;
				return null;
			}
			return args.Get(context, index, out value);
		}

		/// <summary>An integer argument; a missing one (or undefined) gives the default.</summary>
		static SwfData IntArg(SwfContext context, ref CallArgs args, int index, int defaultValue, out int value)
		{
			// Truncates toward zero and saturates. For example, 3.9 gives 3, -2.7 gives -2, NaN
			// gives 0, and 1e10 gives int.MaxValue. The default is set first so it survives an
			// early return.
			value = defaultValue;
			var error = Arg(context, ref args, index, out var data);
			// The check compares against the Undefined singleton by reference, so only undefined
			// selects the default.
			if (error != null || data == Undefined.Instance)
				return error;
			error = data.ToDouble(context, out var d);
			if (error != null)
				return error;
			value = double.IsNaN(d) ? 0 : d >= int.MaxValue ? int.MaxValue : d <= int.MinValue ? int.MinValue : (int)Math.Truncate(d);
			return null;
		}

		static SwfData StringArg(SwfContext context, ref CallArgs args, int index, out string value)
		{
			var error = Arg(context, ref args, index, out var data);
			if (error != null) {
				value = null;
				return error;
			}
			return data._ToString(context, out value);
		}

		static SwfData __ToString(SwfContext context, ref CallArgs args)
		{
			var error = ThisString(context, ref args, out var s);
			return error != null ? context.PushUndefinedIfSilent(error) : context.Push(s);
		}

		/// <summary>charAt(i): the character at i, or "" outside the string.</summary>
		static SwfData __CharAt(SwfContext context, ref CallArgs args)
		{
			int i = 0;
			// The ?? stops at the first error, so the index is not read when the this conversion
			// fails.
			var error = ThisString(context, ref args, out var s) ?? IntArg(context, ref args, 0, 0, out i);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			return context.Push(i >= 0 && i < s.Length ? s[i].ToString() : string.Empty);
		}

		/// <summary>charCodeAt(i): the UTF-16 code at i, or NaN outside the string.</summary>
		static SwfData __CharCodeAt(SwfContext context, ref CallArgs args)
		{
			int i = 0;
			var error = ThisString(context, ref args, out var s) ?? IntArg(context, ref args, 0, 0, out i);
			if (error != null)
				return context.PushNaNIfSilent(error);
			// The result is the UTF-16 code unit pushed as an int, so a surrogate pair is read one
			// half at a time.
			return i >= 0 && i < s.Length ? context.Push((int)s[i]) : context.Push(double.NaN);
		}

		/// <summary>concat(a, b, ...): the string followed by the text of each argument.</summary>
		static SwfData __Concat(SwfContext context, ref CallArgs args)
		{
			var error = ThisString(context, ref args, out var s);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			var sb = new StringBuilder(s);
			// Every argument is appended in order, and the first argument whose conversion fails
			// ends the call.
			for (int i = 0; i < args.Length; i++) {
				error = StringArg(context, ref args, i, out var part);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				sb.Append(part);
			}
			return context.Push(sb.ToString());
		}

		/// <summary>String.fromCharCode(c1, c2, ...): the string of those UTF-16 codes.</summary>
		static SwfData __FromCharCode(SwfContext context, ref CallArgs args)
		{
			var sb = new StringBuilder(args.Length);
			for (int i = 0; i < args.Length; i++) {
				var error = Arg(context, ref args, i, out var data);
				int code = 0;
				if (error == null)
					error = data.ToInt32(context, out code);
				if (error != null)
					return context.PushUndefinedIfSilent(error);
				// The ushort cast keeps the low 16 bits, so a code of 65601 gives code 65.
				sb.Append((char)(ushort)code);
			}
			return context.Push(sb.ToString());
		}

		/// <summary>indexOf(text, start): the first position of text at or after start, or -1.</summary>
		static SwfData __IndexOf(SwfContext context, ref CallArgs args)
		{
			string text = null;
			int start = 0;
			var error = ThisString(context, ref args, out var s) ?? StringArg(context, ref args, 0, out text) ?? IntArg(context, ref args, 1, 0, out start);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// Clamps start to the range 0 to s.Length. For example, indexOf("", 10) on "abc"
			// searches from 3 and gives 3.
			start = Math.Max(0, Math.Min(start, s.Length));
			return context.Push(s.IndexOf(text, start, StringComparison.Ordinal));
		}

		/// <summary>lastIndexOf(text, start): the last position of text at or before start, or -1.</summary>
		static SwfData __LastIndexOf(SwfContext context, ref CallArgs args)
		{
			string text = null;
			int start = 0;
			var error = ThisString(context, ref args, out var s) ?? StringArg(context, ref args, 0, out text) ?? IntArg(context, ref args, 1, int.MaxValue, out start);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// The default start is int.MaxValue, so a missing start searches from the end.
			if (start < 0)
				return context.Push(-1);
			// Start is moved back so that the text fits after it. For example, "abcabc" with "bc"
			// starts at 4 and finds a match there. Text longer than s makes start negative, so the
			// loop is skipped and the result is -1.
			start = Math.Min(start, s.Length - text.Length);
			for (int i = start; i >= 0; i--)
				if (string.CompareOrdinal(s, i, text, 0, text.Length) == 0)
					return context.Push(i);
			return context.Push(-1);
		}

		/// <summary>slice(start, end): negative positions count from the end.</summary>
		static SwfData __Slice(SwfContext context, ref CallArgs args)
		{
			int start = 0, end = 0;
			var error = ThisString(context, ref args, out var s) ?? IntArg(context, ref args, 0, 0, out start);
			// The end default needs s.Length, so it is read only after ThisString has succeeded.
			if (error == null)
				error = IntArg(context, ref args, 1, s.Length, out end);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// For example, slice(-3) on "hello" gives start 2 and end 5, which is "llo". A
			// reversed range gives "".
			if (start < 0)
				start = Math.Max(0, s.Length + start);
			if (end < 0)
				end = Math.Max(0, s.Length + end);
			start = Math.Min(start, s.Length);
			end = Math.Min(end, s.Length);
			return context.Push(end > start ? s.Substring(start, end - start) : string.Empty);
		}

		/// <summary>substring(start, end): positions are clamped to the string and swapped when reversed.</summary>
		static SwfData __Substring(SwfContext context, ref CallArgs args)
		{
			int start = 0, end = 0;
			var error = ThisString(context, ref args, out var s) ?? IntArg(context, ref args, 0, 0, out start);
			if (error == null)
				error = IntArg(context, ref args, 1, s.Length, out end);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			start = Math.Max(0, Math.Min(start, s.Length));
			end = Math.Max(0, Math.Min(end, s.Length));
			// substring(4, 1) on "hello" becomes 1 to 4, which is "ell".
			if (start > end) {
				var swap = start;
				start = end;
				end = swap;
			}
			return context.Push(s.Substring(start, end - start));
		}

		/// <summary>substr(start, length): a negative start counts from the end.</summary>
		static SwfData __Substr(SwfContext context, ref CallArgs args)
		{
			int start = 0, length = 0;
			var error = ThisString(context, ref args, out var s) ?? IntArg(context, ref args, 0, 0, out start);
			if (error == null)
				error = IntArg(context, ref args, 1, s.Length, out length);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// For example, substr(-2, 5) on "hello" gives start 3, with the length cut to 2, which
			// is "lo".
			if (start < 0)
				start = Math.Max(0, s.Length + start);
			start = Math.Min(start, s.Length);
			length = Math.Max(0, Math.Min(length, s.Length - start));
			return context.Push(s.Substring(start, length));
		}

		/// <summary>split(separator): an array of the parts; no separator gives the whole string.</summary>
		static SwfData __Split(SwfContext context, ref CallArgs args)
		{
			var error = ThisString(context, ref args, out var s);
			SwfData sepData = Undefined.Instance;
			if (error == null)
				error = Arg(context, ref args, 0, out sepData);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			var array = new Array(context.GlobalObject);
			// Only a missing or undefined separator keeps the whole string as one element.
			if (sepData == Undefined.Instance) {
				array.Elements.Add(new String(s));
				return context.Push(array);
			}
			error = sepData._ToString(context, out var separator);
			if (error != null)
				return context.PushUndefinedIfSilent(error);
			// An empty separator splits into single UTF-16 characters. Any other separator splits
			// at every match and keeps empty parts.
			if (separator.Length == 0) {
				foreach (var c in s)
					array.Elements.Add(new String(c.ToString()));
			}
			else {
				foreach (var part in s.Split(new[] { separator }, StringSplitOptions.None))
					array.Elements.Add(new String(part));
			}
			return context.Push(array);
		}

		static SwfData __ToLowerCase(SwfContext context, ref CallArgs args)
		{
			var error = ThisString(context, ref args, out var s);
			// The conversion uses the invariant culture, so the result does not depend on the
			// machine's locale.
			return error != null ? context.PushUndefinedIfSilent(error) : context.Push(s.ToLowerInvariant());
		}

		static SwfData __ToUpperCase(SwfContext context, ref CallArgs args)
		{
			var error = ThisString(context, ref args, out var s);
			return error != null ? context.PushUndefinedIfSilent(error) : context.Push(s.ToUpperInvariant());
		}
	}
}
