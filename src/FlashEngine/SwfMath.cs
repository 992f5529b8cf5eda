/*
 * Builds the script Math object: eight constants and eighteen functions become non-enumerable,
 * non-deletable, read-only properties, while calling or constructing Math itself yields a type
 * error. Each function reads its arguments through __GetArgDouble or __GetArg2Double, which
 * convert them to double and use undefined for any that are missing. A non-null result from
 * fetching or converting is an error and is passed to PushNaNIfSilent instead of computing a
 * result.
 */
using System;
using System.Reflection;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

abstract partial class SwfData
{
	public sealed class SwfMath : Function
	{
		public SwfMath(GlobalObject global) : base(global, 0)
		{
			AddProperty(VM2Data.Math_E, new Double(Math.E), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			// Natural logarithms of 10 and 2, about 2.302585 and 0.693147.
			AddProperty(VM2Data.Math_LN10, new Double(Math.Log(10)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_LN2, new Double(Math.Log(2)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			// Math.Log(value, base) takes the base second, so this is log base 2 of e, about
			// 1.442695.
			AddProperty(VM2Data.Math_LOG2E, new Double(Math.Log(Math.E, 2)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_LOG10E, new Double(Math.Log10(Math.E)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_PI, new Double(Math.PI), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			// The square root of 0.5, about 0.707107, which equals 1/sqrt(2).
			AddProperty(VM2Data.Math_SQRT1_2, new Double(Math.Sqrt(0.5)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_SQRT2, new Double(Math.Sqrt(2.0)), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);

			// Every function shares the global function prototype as its prototype.
			var info = global.ConstructInfo;
			AddProperty(VM2Data.Math_abs, new DelegateFunction(info, global.FunctionPrototype, __Abs, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_acos, new DelegateFunction(info, global.FunctionPrototype, __Acos, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_asin, new DelegateFunction(info, global.FunctionPrototype, __Asin, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_atan, new DelegateFunction(info, global.FunctionPrototype, __Atan, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_atan2, new DelegateFunction(info, global.FunctionPrototype, __Atan2, 2), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_ceil, new DelegateFunction(info, global.FunctionPrototype, __Ceiling, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_cos, new DelegateFunction(info, global.FunctionPrototype, __Cos, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_exp, new DelegateFunction(info, global.FunctionPrototype, __Exp, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_floor, new DelegateFunction(info, global.FunctionPrototype, __Floor, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_log, new DelegateFunction(info, global.FunctionPrototype, __Log, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_max, new DelegateFunction(info, global.FunctionPrototype, __Max, 2), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_min, new DelegateFunction(info, global.FunctionPrototype, __Min, 2), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_pow, new DelegateFunction(info, global.FunctionPrototype, __Pow, 2), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_random, new DelegateFunction(info, global.FunctionPrototype, __Random, 0), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_round, new DelegateFunction(info, global.FunctionPrototype, __Round, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_sin, new DelegateFunction(info, global.FunctionPrototype, __Sin, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_sqrt, new DelegateFunction(info, global.FunctionPrototype, __Sqrt, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
			AddProperty(VM2Data.Math_tan, new DelegateFunction(info, global.FunctionPrototype, __Tan, 1), PropertyAttributes.DontEnum | PropertyAttributes.DontDelete | PropertyAttributes.ReadOnly);
		}

		public override string Class => VM2Strings.Math;

		/// <summary>
		/// Length is always zero, whatever the base class would report.
		/// </summary>
		public override int Length => 0;

		public override SwfData Call(SwfContext context, ref CallArgs args)
		{
			// Math can't be called or constructed; both paths return the type error instead of a
			// result.
			return context.NewTypeErrorIn(true, VM2Strings.Math);
		}

		public override SwfData New(SwfContext context, ref CallArgs args)
		{
			return context.NewTypeErrorInNew(true, VM2Strings.Math);
		}

		/// <summary>
		/// Reads only the first argument; extra ones are never fetched. With no argument the value
		/// is undefined converted to double. On a fetch error outArg is 0 and the error is
		/// returned.
		/// </summary>
		SwfData? __GetArgDouble(SwfContext context, ref CallArgs args, out double outArg)
		{
			if (args.Length <= 0) {
				outArg = Undefined.Instance.ToDouble(context.GlobalObject);
				return null;
			}
			var rv = args.Get(context, 0, out var v);
			if (rv != null) {
				outArg = 0d;
				return rv;
			}
			// The conversion's own return is null on success, or its error.
			return v.ToDouble(context, out outArg);
		}

		SwfData? __GetArg2Double(SwfContext context, ref CallArgs args, out double outArg1, out double outArg2)
		{
			var argLen = args.Length;
			if (argLen <= 0) {
				// With no arguments, both values are undefined converted to double.
				outArg1 = outArg2 = Undefined.Instance.ToDouble(context.GlobalObject);
				return null;
			}
			var rv = args.Get(context, 0, out var v);
			if (rv != null) {
				outArg1 = 0d;
				outArg2 = 0d;
				return rv;
			}
			// The first argument is converted before the second is fetched, so an error in the
			// first stops here with outArg2 set to 0.
			rv = v.ToDouble(context, out outArg1);
			if (rv != null) {
				outArg2 = 0d;
				return rv;
			}
			// With one argument only the second falls back to undefined, so pow(2) computes
			// Math.Pow(2, undefined as a double).
			if (argLen <= 1) {
				outArg2 = Undefined.Instance.ToDouble(context.GlobalObject);
				return null;
			}
			rv = args.Get(context, 1, out v);
			if (rv != null) {
				outArg2 = 0d;
				return rv;
			}
			return v.ToDouble(context, out outArg2);
		}

		SwfData __Abs(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Abs(arg));
		}

		/// <summary>
		/// Inputs outside -1 to 1 give NaN, as Math.Acos does.
		/// </summary>
		SwfData __Acos(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Acos(arg));
		}

		SwfData __Asin(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Asin(arg));
		}

		SwfData __Atan(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Atan(arg));
		}

		/// <summary>
		/// arg1 is the y coordinate and arg2 the x, matching Math.Atan2(y, x); atan2(1, 0) gives
		/// about 1.570796.
		/// </summary>
		SwfData __Atan2(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArg2Double(context, ref args, out var arg1, out var arg2);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Atan2(arg1, arg2));
		}

		/// <summary>
		/// Math.Ceiling returns a double, so ceil(1.2) pushes 2 as a double value.
		/// </summary>
		SwfData __Ceiling(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Ceiling(arg));
		}

		SwfData __Cos(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Cos(arg));
		}

		SwfData __Exp(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Exp(arg));
		}

		SwfData __Floor(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Floor(arg));
		}

		SwfData __Log(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(arg > 0 ? Math.Log(arg) : (arg == 0) ? double.NegativeInfinity : double.NaN);
		}

		SwfData __Max(SwfContext context, ref CallArgs args)
		{
			// With no arguments the result is negative infinity, the starting value for a maximum.
			var len = args.Length;
			if (len <= 0) {
				return context.Push(Double.NegativeInfinity);
			}
			var value = double.NegativeInfinity;
			var i = 0u;
			// A do-while works here because len is at least 1. Arguments are fetched and converted
			// in order, and the first error ends the loop without touching later ones.
			do {
				var rv = args.Get(context, i, out var v);
				if (rv != null) {
					return context.PushNaNIfSilent(rv);
				}
				rv = v.ToDouble(context, out var v2);
				if (rv != null) {
					return context.PushNaNIfSilent(rv);
				}
				// Math.Max returns NaN if either operand is NaN, so one NaN argument makes the
				// result NaN. For (3, 7) the running value goes from negative infinity to 3, then
				// to 7.
				value = Math.Max(value, v2);
			} while (++i < len);
			return context.Push(value);
		}

		SwfData __Min(SwfContext context, ref CallArgs args)
		{
			var len = args.Length;
			if (len <= 0) {
				// Mirrors __Max, starting from positive infinity and using Math.Min, which also
				// yields NaN for any NaN argument.
				return context.Push(Double.PositiveInfinity);
			}
			var value = double.PositiveInfinity;
			var i = 0u;
			do {
				var rv = args.Get(context, i, out var v);
				if (rv != null) {
					return context.PushNaNIfSilent(rv);
				}
				rv = v.ToDouble(context, out var v2);
				if (rv != null) {
					return context.PushNaNIfSilent(rv);
				}
				value = Math.Min(value, v2);
			} while (++i < len);
			return context.Push(value);
		}

		SwfData __Pow(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArg2Double(context, ref args, out var arg1, out var arg2);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Pow(arg1, arg2));
		}

		SwfData __Random(SwfContext context, ref CallArgs args)
		{
			// Takes no arguments; any that are passed are ignored.
			return context.Push(context.Random.NextDouble());
		}

		SwfData __Round(SwfContext context, ref CallArgs args)
		{
			// Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4; a half that went
			// down is moved up, so halves always round toward positive infinity.
			var rv = __GetArgDouble(context, ref args, out var arg);
			if (rv != null) {
				return context.PushNaNIfSilent(rv);
			}
			var r = Math.Round(arg);
			// Traces: 2.5 rounds to 2, and 2 - 2.5 is -0.5, so the result is 3. -2.5 rounds to -2;
			// the difference is 0.5, so -2 is kept. -3.5 rounds to -4; the difference is -0.5, so
			// the result is -3. NaN fails the comparison and passes through unchanged.
			return context.Push(r - arg == -0.5 ? r + 1 : r);
		}

		SwfData __Sin(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Sin(arg));
		}

		/// <summary>
		/// Negative inputs give NaN, as Math.Sqrt does.
		/// </summary>
		SwfData __Sqrt(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Sqrt(arg));
		}

		SwfData __Tan(SwfContext context, ref CallArgs args)
		{
			var rv = __GetArgDouble(context, ref args, out var arg);
			return rv != null
				? context.PushNaNIfSilent(rv)
				: context.Push(Math.Tan(arg));
		}
	}
}
