using System;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.FlashEngine.Execution {
	/// <summary>
	/// The state a script runs in: the value stack, the global object, the machine and random
	/// source, and what trace wrote. Actions and native methods push their results here; they
	/// return an error value (or null) in place of throwing.
	/// </summary>
	internal sealed partial class SwfContext {
		private readonly List<SwfData> stack = new List<SwfData>();
		private readonly SwfData.GlobalObject global;
		private readonly SwfMachine machine;
		private readonly Random random = new Random();
		private readonly List<string> traceLog = new List<string>();

		public SwfContext(SwfData.GlobalObject global, SwfMachine machine) {
			this.global = global;
			this.machine = machine ?? new SwfMachine();
		}

		/// <summary>The global object, the scope every script sees last.</summary>
		public SwfData.GlobalObject GlobalObject {
			get { return global; }
		}

		/// <summary>The machine the movie plays in.</summary>
		public SwfMachine Machine {
			get { return machine; }
		}

		/// <summary>The random source of Math.random and the random number action.</summary>
		public Random Random {
			get { return random; }
		}

		/// <summary>The movie's root (the _level0 clip); null before the movie is placed.</summary>
		public SwfSprite RootSprite { get; set; }

		/// <summary>The texts trace has written, in order.</summary>
		public IList<string> TraceLog {
			get { return traceLog; }
		}

		/// <summary>Writes a trace text.</summary>
		public void Trace(string text) {
			traceLog.Add(text);
			System.Diagnostics.Debug.WriteLine(text);
		}

		/// <summary>The number of values on the stack.</summary>
		public int StackCount {
			get { return stack.Count; }
		}

		#region stack

		public SwfData Push(SwfData value) {
			stack.Add(value ?? SwfData.Undefined.Instance);
			return null;
		}

		public SwfData Push(string value) {
			return Push(value == null ? (SwfData)SwfData.Null.Instance : new SwfData.String(value));
		}

		public SwfData Push(double value) {
			return Push(new SwfData.Double(value));
		}

		public SwfData Push(int value) {
			return Push(new SwfData.Int32(value));
		}

		public SwfData Push(bool value) {
			return Push(SwfData.Boolean.From(value));
		}

		public SwfData PushUndefined() {
			return Push(SwfData.Undefined.Instance);
		}

		/// <summary>
		/// For a silent error (a movie without exceptions) pushes undefined in place of the result
		/// that could not be made; any error is handed back.
		/// </summary>
		public SwfData PushUndefinedIfSilent(SwfData error) {
			if (error is SwfData.SwfSilentError)
				return PushUndefined() ?? error;
			return error;
		}

		/// <summary>As PushUndefinedIfSilent, pushing NaN.</summary>
		public SwfData PushNaNIfSilent(SwfData error) {
			if (error is SwfData.SwfSilentError)
				return Push(double.NaN) ?? error;
			return error;
		}

		/// <summary>Whether a result is no error or a silent one, so the script goes on.</summary>
		public bool ErrorIsNullOrSilent(SwfData error) {
			return error == null || error is SwfData.SwfSilentError;
		}

		/// <summary>Pops the top value; an empty stack gives undefined.</summary>
		public SwfData Pop(out SwfData value) {
			if (stack.Count == 0) {
				value = SwfData.Undefined.Instance;
				return null;
			}
			value = stack[stack.Count - 1];
			stack.RemoveAt(stack.Count - 1);
			return null;
		}

		/// <summary>Pops and drops the top value.</summary>
		public SwfData PopDiscard() {
			return Pop(out _);
		}

		/// <summary>Pops the top value as a number.</summary>
		public SwfData PopDouble(out double value) {
			Pop(out var data);
			return data.ToDouble(this, out value);
		}

		/// <summary>Pops two values: first the top (b), then the one below it (a).</summary>
		public SwfData PopTwo(out SwfData a, out SwfData b) {
			Pop(out b);
			return Pop(out a);
		}

		#endregion

		#region errors

		/// <summary>A type error; when pushUndefined is set a silent error pushes undefined.</summary>
		public SwfData NewTypeErrorIn(bool pushUndefined, string message) {
			return global.NewTypeError(pushUndefined ? this : null, message);
		}

		/// <summary>A type error raised by new on something that cannot make objects.</summary>
		public SwfData NewTypeErrorInNew(bool pushUndefined, string name) {
			return global.NewTypeError(pushUndefined ? this : null, "new " + name);
		}

		/// <summary>A type error raised by a member of a class, named Class.member.</summary>
		public SwfData NewTypeErrorInMember(bool pushUndefined, string className, string member) {
			return global.NewTypeError(pushUndefined ? this : null, className + "." + member);
		}

		public SwfData NewRangeErrorInInit(bool pushUndefined, string message) {
			return global.NewRangeError(pushUndefined ? this : null, message);
		}

		#endregion

		#region conversions

		/// <summary>
		/// The number a string gives: surrounding white space is ignored, "0x" starts a hexadecimal
		/// integer, and text that is not a number (or is empty) gives NaN.
		/// </summary>
		public static double ToDouble(string s) {
			s = s.Trim();
			if (s.Length == 0)
				return double.NaN;
			if (s.Length > 2 && s[0] == '0' && (s[1] == 'x' || s[1] == 'X')) {
				long hex;
				if (long.TryParse(s.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out hex))
					return (int)hex;
				return double.NaN;
			}
			double d;
			if (double.TryParse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out d))
				return d;
			if (s == "Infinity" || s == "+Infinity")
				return double.PositiveInfinity;
			if (s == "-Infinity")
				return double.NegativeInfinity;
			return double.NaN;
		}

		public static int ToInt32(string s) {
			return DoubleToInt32(ToDouble(s));
		}

		public static bool TryToInteger(string s, out int outV) {
			return TryDoubleToInteger(ToDouble(s), out outV);
		}

		public static bool TryTruncateToInt32(string s, out int outV) {
			return TryTruncateDoubleToInt32(ToDouble(s), out outV);
		}

		/// <summary>The 32-bit integer of a number, wrapping modulo 2^32; NaN and infinities give 0.</summary>
		public static int DoubleToInt32(double d) {
			if (double.IsNaN(d) || double.IsInfinity(d))
				return 0;
			d = Math.Truncate(d);
			double m = d % 4294967296.0;
			if (m < 0)
				m += 4294967296.0;
			return unchecked((int)(uint)m);
		}

		/// <summary>The integer of a number when it has one that fits (NaN gives 0).</summary>
		public static bool TryDoubleToInteger(double d, out int outV) {
			if (double.IsNaN(d)) {
				outV = 0;
				return true;
			}
			return TryTruncateDoubleToInt32(d, out outV);
		}

		/// <summary>The number without its fraction, when that fits a 32-bit integer.</summary>
		public static bool TryTruncateDoubleToInt32(double d, out int outV) {
			if (double.IsNaN(d) || double.IsInfinity(d) || d <= int.MinValue - 1.0 || d >= int.MaxValue + 1.0) {
				outV = 0;
				return false;
			}
			outV = (int)Math.Truncate(d);
			return true;
		}

		/// <summary>The text of a number: integers without a point, at most 15 significant digits.</summary>
		public static string DoubleToString(double d) {
			if (double.IsNaN(d))
				return "NaN";
			if (double.IsPositiveInfinity(d))
				return "Infinity";
			if (double.IsNegativeInfinity(d))
				return "-Infinity";
			if (d == 0)
				return "0";
			double a = Math.Abs(d);
			if (a >= 1e15 || a < 1e-5)
				return d.ToString("0.##############e+0", CultureInfo.InvariantCulture);
			return d.ToString("0.###############", CultureInfo.InvariantCulture);
		}

		#endregion
	}
}
