/*
 * Implements the Date class members. A Date holds a single number, milliseconds since 1970 UTC,
 * and each getter or setter turns it into a DateTime, local or UTC as the member asks. The getter
 * reads one field, while the setter replaces one field and converts back. GetPart and SetPart
 * carry the shared steps: checking that this is a Date, the NaN and range checks, and error
 * handling. Each member only supplies a lambda that reads or replaces one field. Months are
 * zero-based on the script side, and With rolls overflowing months and days into larger units.
 */
using System;
using System.Globalization;

namespace WebAlvetor.FlashEngine
{
	using Execution;

	internal abstract partial class SwfData
	{
		public partial class Date
		{
			static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

			/// <summary>The time: milliseconds since 1 January 1970 UTC (NaN for an invalid date).</summary>
			public double Time;

			/// <summary>
			/// Used for the prototype object; Time keeps its default of 0.
			/// </summary>
			protected Date(ConstructInfoT info, Object prototype, Function? constructor) : base(info, prototype, constructor)
			{
			}

			/// <summary>A date of the given time.</summary>
			public Date(GlobalObject global, double time) : base(global.ConstructInfo, global.DatePrototype, global.DateConstructor)
			{
				Time = time;
			}

			public override string Class => "Date";

			public static Date NewDatePrototype(ConstructInfoT info, Function funcPrototype, Object objectPrototype)
			{
				return new DatePrototype(info, funcPrototype, objectPrototype);
			}

			/// <summary>The current time in the Date form.</summary>
			public static double Now()
			{
				// Whole milliseconds only: Math.Floor drops the fraction of the current
				// millisecond.
				return Math.Floor((DateTime.UtcNow - Epoch).TotalMilliseconds);
			}

			static bool ToDateTime(double time, bool utc, out DateTime value)
			{
				value = default(DateTime);
				// NaN or anything beyond ±8.64e15 ms (100,000,000 days either side of 1970) is
				// invalid; callers then produce NaN or "Invalid Date".
				if (double.IsNaN(time) || Math.Abs(time) > 8.64e15)
					return false;
				value = Epoch.AddMilliseconds(time);
				// Local-time members see the same instant shifted into the machine's time zone.
				if (!utc)
					value = value.ToLocalTime();
				return true;
			}

			static double FromDateTime(DateTime value, bool utc)
			{
				// The value is marked Local so ToUniversalTime applies the local zone offset,
				// whatever Kind the lambda returned.
				if (!utc)
					value = DateTime.SpecifyKind(value, DateTimeKind.Local).ToUniversalTime();
				return (value - Epoch).TotalMilliseconds;
			}

			static SwfData GetPart(SwfContext context, ref CallArgs args, bool utc, Func<DateTime, double> part)
			{
				var date = GetNativeObject<Date>(args.Object);
				if (date == null)
					return context.NewTypeErrorInMember(true, "Date", "get");
				// An invalid stored time reads as NaN for every part, not as an error.
				if (!ToDateTime(date.Time, utc, out var value))
					return context.Push(double.NaN);
				return context.Push(part(value));
			}

			static SwfData SetPart(SwfContext context, ref CallArgs args, bool utc, Func<DateTime, int, DateTime> part)
			{
				var date = GetNativeObject<Date>(args.Object);
				if (date == null)
					return context.NewTypeErrorInMember(true, "Date", "set");
				// With no argument d stays NaN, so the date becomes invalid below.
				double d = double.NaN;
				if (args.Length > 0) {
					var error = args.Get(context, 0, out var data);
					if (error == null)
						error = data.ToDouble(context, out d);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
				}
				// A NaN or infinite argument invalidates the date. A date that is already invalid
				// is taken as time 0, so for example setFullYear(2000) on it starts from 1 January
				// 1970 (local or UTC) and yields a valid date.
				if (double.IsNaN(d) || double.IsInfinity(d) || !ToDateTime(double.IsNaN(date.Time) ? 0 : date.Time, utc, out var value)) {
					date.Time = double.NaN;
					return context.Push(double.NaN);
				}
				try {
					// The argument is truncated toward zero before the lambda sees it: 2.9 becomes
					// 2 and -2.9 becomes -2.
					date.Time = FromDateTime(part(value, (int)Math.Truncate(d)), utc);
				}
				catch (ArgumentOutOfRangeException) {
					// A result outside the DateTime range, such as a year above 9999, makes the
					// date invalid instead of failing the call.
					date.Time = double.NaN;
				}
				return context.Push(date.Time);
			}

			static DateTime With(DateTime v, int year, int month, int day)
			{
				// Month is zero-based and may overflow; day is one-based and may be 0 or negative.
				// For year 2024, month 13, day 0: 1 Jan 2024 plus 13 months is 1 Feb 2025, minus
				// one day is 31 Jan 2025. The time of day and Kind of v are kept.
				return new DateTime(year, 1, 1, v.Hour, v.Minute, v.Second, v.Millisecond, v.Kind).AddMonths(month).AddDays(day - 1);
			}

			/// <summary>toString: the local date and time, as "Mon Dec 14 02:03:04 GMT+0000 2026".</summary>
			static SwfData DateToString(SwfContext context, ref CallArgs args)
			{
				var date = GetNativeObject<Date>(args.Object);
				if (date == null)
					return context.NewTypeErrorInMember(true, "Date", "toString");
				if (!ToDateTime(date.Time, false, out var v))
					return context.Push("Invalid Date");
				// GetUtcOffset gives the offset in force at that date, so daylight saving at that
				// moment is reflected.
				var offset = TimeZoneInfo.Local.GetUtcOffset(v);
				// Hours and minutes are formatted from their absolute values with the sign in
				// front, so an offset of -5:30 gives "-0530" and +1:00 gives "+0100".
				var zone = (offset < TimeSpan.Zero ? "-" : "+") + Math.Abs(offset.Hours).ToString("00", CultureInfo.InvariantCulture) + Math.Abs(offset.Minutes).ToString("00", CultureInfo.InvariantCulture);
				// Invariant culture keeps English day and month names whatever the machine's
				// locale.
				return context.Push(v.ToString("ddd MMM d HH:mm:ss", CultureInfo.InvariantCulture) + " GMT" + zone + " " + v.Year.ToString(CultureInfo.InvariantCulture));
			}

			/// <summary>valueOf: the time.</summary>
			static SwfData ValueOf(SwfContext context, ref CallArgs args)
			{
				var date = GetNativeObject<Date>(args.Object);
				return date == null ? context.NewTypeErrorInMember(true, "Date", "valueOf") : context.Push(date.Time);
			}

			static SwfData GetFullYear(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Year); }
			/// <summary>
			/// getYear counts from 1900: the year 2024 reads as 124.
			/// </summary>
			static SwfData GetYear(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Year - 1900); }
			/// <summary>
			/// Months are zero-based: January reads as 0.
			/// </summary>
			static SwfData GetMonth(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Month - 1); }
			static SwfData GetDate(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Day); }
			/// <summary>
			/// Sunday is 0, following the DayOfWeek numbering.
			/// </summary>
			static SwfData GetDay(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => (int)v.DayOfWeek); }
			static SwfData GetHours(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Hour); }
			static SwfData GetMinutes(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Minute); }
			static SwfData GetSeconds(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Second); }
			static SwfData GetMilliseconds(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Millisecond); }
			static SwfData GetUTCFullYear(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Year); }
			static SwfData GetUTCYear(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Year - 1900); }
			static SwfData GetUTCMonth(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Month - 1); }
			static SwfData GetUTCDate(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Day); }
			static SwfData GetUTCDay(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => (int)v.DayOfWeek); }
			static SwfData GetUTCHours(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Hour); }
			static SwfData GetUTCMinutes(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Minute); }
			static SwfData GetUTCSeconds(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Second); }
			static SwfData GetUTCMilliseconds(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Millisecond); }
			/// <summary>getTime.</summary>
			static SwfData GetTime(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => (v - Epoch).TotalMilliseconds); }
			/// <summary>getTimezoneOffset: minutes to add to local time to get UTC.</summary>
			static SwfData GetTimezoneOffset(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => -TimeZoneInfo.Local.GetUtcOffset(v).TotalMinutes); }

			/// <summary>
			/// Setters keep every other field; the zero-based month is passed back to With, which
			/// adds it onto January.
			/// </summary>
			static SwfData SetFullYear(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => With(v, n, v.Month - 1, v.Day)); }
			/// <summary>
			/// Values 0 to 99 mean 1900 to 1999: setYear(99) gives 1999, while setYear(100) gives
			/// the year 100.
			/// </summary>
			static SwfData SetYear(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => With(v, n >= 0 && n <= 99 ? 1900 + n : n, v.Month - 1, v.Day)); }
			/// <summary>
			/// setMonth(12) rolls into January of the following year through With.
			/// </summary>
			static SwfData SetMonth(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => With(v, v.Year, n, v.Day)); }
			static SwfData SetDate(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => With(v, v.Year, v.Month - 1, n)); }
			/// <summary>
			/// The time is rebuilt from midnight by adding each field, so out-of-range values roll
			/// over. setHours(25) gives 01:00 of the next day, and setHours(-1) gives 23:00 of the
			/// previous day.
			/// </summary>
			static SwfData SetHours(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => v.Date.AddHours(n).AddMinutes(v.Minute).AddSeconds(v.Second).AddMilliseconds(v.Millisecond)); }
			static SwfData SetMinutes(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(n).AddSeconds(v.Second).AddMilliseconds(v.Millisecond)); }
			static SwfData SetSeconds(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(v.Minute).AddSeconds(n).AddMilliseconds(v.Millisecond)); }
			static SwfData SetMilliseconds(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(v.Minute).AddSeconds(v.Second).AddMilliseconds(n)); }
			/// <summary>setTime.</summary>
			static SwfData SetTime(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => Epoch.AddMilliseconds(n)); }
			/// <summary>
			/// Same rolls as the local setters, applied to the UTC fields.
			/// </summary>
			static SwfData SetUTCFullYear(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => With(v, n, v.Month - 1, v.Day)); }
			static SwfData SetUTCMonth(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => With(v, v.Year, n, v.Day)); }
			static SwfData SetUTCDate(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => With(v, v.Year, v.Month - 1, n)); }
			static SwfData SetUTCHours(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => v.Date.AddHours(n).AddMinutes(v.Minute).AddSeconds(v.Second).AddMilliseconds(v.Millisecond)); }
			static SwfData SetUTCMinutes(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(n).AddSeconds(v.Second).AddMilliseconds(v.Millisecond)); }
			static SwfData SetUTCSeconds(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(v.Minute).AddSeconds(n).AddMilliseconds(v.Millisecond)); }
			static SwfData SetUTCMilliseconds(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(v.Minute).AddSeconds(v.Second).AddMilliseconds(n)); }
		}
	}
}
