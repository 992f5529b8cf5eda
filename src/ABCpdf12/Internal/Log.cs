using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;
using System.Security.Permissions;

namespace WebAlvetor.ABCpdf12.Internal
{
	internal static partial class Log
	{
		#region Private Fields

		/// <summary>
		/// Cap on distinct messages recorded by UniqueError; the message that reaches it is
		/// followed by one limit notice.
		/// </summary>
		private const int LogMaxUsage = 15;

		private static EventLog log = null;

		/// <summary>
		/// Distinct messages already recorded. Entries are nulled once the cap is hit, while the
		/// count stays at the cap so later calls return early.
		/// </summary>
		private static List<string> errorUsageList = new List<string>();

		#endregion

		/// <summary>
		/// Locks on the Log type object, so any code locking typeof(Log) shares this lock.
		/// </summary>
		private static object LockObject
		{
			get
			{
				return typeof(Log);
			}
		}

		/// <summary>
		/// <para>This method is used to record unique errors.</para>
		/// <para>Should be called with a fixed string ( no params, etc )</para>
		/// </summary>
		/// <param name="m"></param>
		public static void UniqueError(string m)
		{
			UniqueError(m, string.Empty);
		}

		/// <summary>
		/// Used to record unique errors
		/// </summary>
		/// <param name="m">The Message</param>
		/// <param name="a">A fixed string. This usualy includes the the passed in arguments</param>
		public static void UniqueError(string m, string a)
		{
			int c;

			lock (LockObject)
			{
				// Count taken under the lock, so only the caller that adds the last slot writes
				// the limit notice.
				c = errorUsageList.Count;

				if (errorUsageList.Count >= LogMaxUsage)
					return; //  number of messages sent

				if (errorUsageList.Contains(m))
					return; //  If we already have had this 

				errorUsageList.Add(m);

				// if we hit the limit, clear 
				if (errorUsageList.Count >= LogMaxUsage)
				{
					// clean up the strings, clear them
					for (int i = 0; i < errorUsageList.Count; i++)
						errorUsageList[i] = null;
				}
			}

			// Written outside the lock so a slow event log write does not block other callers.
			// Only m is used as the key, so calls that differ only in a are still one entry.
			Error(m + a);

			// With a cap of 15, the caller that found 14 entries writes its own message and then
			// the limit notice.
			if (c + 1 >= LogMaxUsage)
				Error(LimitReachedMessageInternal);
		}

		public static void Error(string s)
		{
			EventLog(s, EventLogEntryType.Error);
		}

		public static void Success(string s)
		{
			EventLog(s, EventLogEntryType.SuccessAudit);
		}

		public static void ExceptionDetails(Exception e)
		{
			// Failures are swallowed so that logging an exception never raises another one.
			try
			{
				EventLog(
					$"Source: {e.Source}{Environment.NewLine}" +
					$"Message: {e.Message}{Environment.NewLine}" +
					$"StackTrace: {e.StackTrace}",
					EventLogEntryType.Error);
			}
			catch
			{
			}
		}

		[SecuritySafeCritical]
		[EventLogPermission(SecurityAction.Assert, PermissionAccess = EventLogPermissionAccess.Write)]
		private static void EventLog(string s, EventLogEntryType type)
		{
			// Event log failures, such as missing rights to create the source, are ignored and the
			// entry is lost.
			try
			{
				GetLog().WriteEntry(s, type);
			}
			catch
			{
			}
		}

		[SecuritySafeCritical]
		[EventLogPermission(SecurityAction.Assert, PermissionAccess = EventLogPermissionAccess.Write)]
		private static EventLog GetLog()
		{
			// Double-checked creation: the unlocked read skips the lock once the log exists, and
			// the second check under the lock stops two threads from creating it.
			if (log != null)
				return log;

			lock (LockObject)
			{
				if (log != null)
					return log;

				string source = "9DBD2513-3E1F-4940-B81E-AE1C944A4AE9";

				bool sourceExists;

				// A SecurityException from the source check counts as "no source", so creation is
				// tried next and may throw, which EventLog then swallows.
				try
				{
					sourceExists = System.Diagnostics.EventLog.SourceExists(source);
				}
				catch (SecurityException)
				{
					sourceExists = false;
				}

				if (!sourceExists)
					System.Diagnostics.EventLog.CreateEventSource(source, "ABCpdf 12 Application");

				log = new EventLog("ABCpdf 12 Application", ".", source);
			}

			return log;
		}
	}
}
