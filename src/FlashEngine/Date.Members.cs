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
				return Math.Floor((DateTime.UtcNow - Epoch).TotalMilliseconds);
			}

			static bool ToDateTime(double time, bool utc, out DateTime value)
			{
				value = default(DateTime);
				if (double.IsNaN(time) || Math.Abs(time) > 8.64e15)
					return false;
				value = Epoch.AddMilliseconds(time);
				if (!utc)
					value = value.ToLocalTime();
				return true;
			}

			static double FromDateTime(DateTime value, bool utc)
			{
				if (!utc)
					value = DateTime.SpecifyKind(value, DateTimeKind.Local).ToUniversalTime();
				return (value - Epoch).TotalMilliseconds;
			}

			static SwfData GetPart(SwfContext context, ref CallArgs args, bool utc, Func<DateTime, double> part)
			{
				var date = GetNativeObject<Date>(args.Object);
				if (date == null)
					return context.NewTypeErrorInMember(true, "Date", "get");
				if (!ToDateTime(date.Time, utc, out var value))
					return context.Push(double.NaN);
				return context.Push(part(value));
			}

			static SwfData SetPart(SwfContext context, ref CallArgs args, bool utc, Func<DateTime, int, DateTime> part)
			{
				var date = GetNativeObject<Date>(args.Object);
				if (date == null)
					return context.NewTypeErrorInMember(true, "Date", "set");
				double d = double.NaN;
				if (args.Length > 0) {
					var error = args.Get(context, 0, out var data);
					if (error == null)
						error = data.ToDouble(context, out d);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
				}
				if (double.IsNaN(d) || double.IsInfinity(d) || !ToDateTime(double.IsNaN(date.Time) ? 0 : date.Time, utc, out var value)) {
					date.Time = double.NaN;
					return context.Push(double.NaN);
				}
				try {
					date.Time = FromDateTime(part(value, (int)Math.Truncate(d)), utc);
				}
				catch (ArgumentOutOfRangeException) {
					date.Time = double.NaN;
				}
				return context.Push(date.Time);
			}

			static DateTime With(DateTime v, int year, int month, int day)
			{
				return new DateTime(year, 1, 1, v.Hour, v.Minute, v.Second, v.Millisecond, v.Kind).AddMonths(month).AddDays(day - 1);
			}

			/// <summary>toString: the local date and time, as "Mon Dec 14 02:03:04 GMT+0000 2026".</summary>
			static SwfData qdp(SwfContext context, ref CallArgs args)
			{
				var date = GetNativeObject<Date>(args.Object);
				if (date == null)
					return context.NewTypeErrorInMember(true, "Date", "toString");
				if (!ToDateTime(date.Time, false, out var v))
					return context.Push("Invalid Date");
				var offset = TimeZoneInfo.Local.GetUtcOffset(v);
				var zone = (offset < TimeSpan.Zero ? "-" : "+") + Math.Abs(offset.Hours).ToString("00", CultureInfo.InvariantCulture) + Math.Abs(offset.Minutes).ToString("00", CultureInfo.InvariantCulture);
				return context.Push(v.ToString("ddd MMM d HH:mm:ss", CultureInfo.InvariantCulture) + " GMT" + zone + " " + v.Year.ToString(CultureInfo.InvariantCulture));
			}

			/// <summary>valueOf: the time.</summary>
			static SwfData qdq(SwfContext context, ref CallArgs args)
			{
				var date = GetNativeObject<Date>(args.Object);
				return date == null ? context.NewTypeErrorInMember(true, "Date", "valueOf") : context.Push(date.Time);
			}

			static SwfData qdr(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Year); }
			static SwfData qds(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Year - 1900); }
			static SwfData qdt(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Month - 1); }
			static SwfData qdu(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Day); }
			static SwfData qdv(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => (int)v.DayOfWeek); }
			static SwfData qdw(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Hour); }
			static SwfData qdx(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Minute); }
			static SwfData qdy(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Second); }
			static SwfData qdz(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, false, v => v.Millisecond); }
			static SwfData qea(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Year); }
			static SwfData qeb(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Year - 1900); }
			static SwfData qec(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Month - 1); }
			static SwfData qed(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Day); }
			static SwfData qee(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => (int)v.DayOfWeek); }
			static SwfData qef(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Hour); }
			static SwfData qeg(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Minute); }
			static SwfData qeh(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Second); }
			static SwfData qei(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => v.Millisecond); }
			/// <summary>getTime.</summary>
			static SwfData qej(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => (v - Epoch).TotalMilliseconds); }
			/// <summary>getTimezoneOffset: minutes to add to local time to get UTC.</summary>
			static SwfData qek(SwfContext c, ref CallArgs a) { return GetPart(c, ref a, true, v => -TimeZoneInfo.Local.GetUtcOffset(v).TotalMinutes); }

			static SwfData qel(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => With(v, n, v.Month - 1, v.Day)); }
			static SwfData qem(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => With(v, n >= 0 && n <= 99 ? 1900 + n : n, v.Month - 1, v.Day)); }
			static SwfData qen(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => With(v, v.Year, n, v.Day)); }
			static SwfData qeo(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => With(v, v.Year, v.Month - 1, n)); }
			static SwfData qep(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => v.Date.AddHours(n).AddMinutes(v.Minute).AddSeconds(v.Second).AddMilliseconds(v.Millisecond)); }
			static SwfData qeq(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(n).AddSeconds(v.Second).AddMilliseconds(v.Millisecond)); }
			static SwfData qer(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(v.Minute).AddSeconds(n).AddMilliseconds(v.Millisecond)); }
			static SwfData qes(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, false, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(v.Minute).AddSeconds(v.Second).AddMilliseconds(n)); }
			/// <summary>setTime.</summary>
			static SwfData qet(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => Epoch.AddMilliseconds(n)); }
			static SwfData qeu(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => With(v, n, v.Month - 1, v.Day)); }
			static SwfData qev(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => With(v, v.Year, n, v.Day)); }
			static SwfData qew(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => With(v, v.Year, v.Month - 1, n)); }
			static SwfData qex(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => v.Date.AddHours(n).AddMinutes(v.Minute).AddSeconds(v.Second).AddMilliseconds(v.Millisecond)); }
			static SwfData qey(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(n).AddSeconds(v.Second).AddMilliseconds(v.Millisecond)); }
			static SwfData qez(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(v.Minute).AddSeconds(n).AddMilliseconds(v.Millisecond)); }
			static SwfData qfa(SwfContext c, ref CallArgs a) { return SetPart(c, ref a, true, (v, n) => v.Date.AddHours(v.Hour).AddMinutes(v.Minute).AddSeconds(v.Second).AddMilliseconds(n)); }
		}
	}
}
