/*
 * Writes messages to the Windows Application event log under a fixed source and caps unique-error
 * reporting at 15 distinct messages. Every write goes through _WriteEntry, which swallows
 * failures, and the EventLog handle is created once, lazily, under a lock on the Log type object.
 */
using System;
namespace WebAlvetor.ABCpdf14.Internal {
	using System.Collections.Generic;
	using System.Diagnostics;

	internal static class Log {
		private static EventLog _sEventLog = null;
		private static List<string> _errors = new List<string>();
		#region Class Lock
		private static object _TypeLock() { return typeof(Log); }
		#endregion

		#region Public Methods
		public static void UniqueError(string inMsg) {
			UniqueError(inMsg, string.Empty);
		}

		/// <summary>
		/// Once 15 distinct messages are recorded, the entries are nulled but the count stays 15,
		/// so every later call returns at the first check. For example, with 14 recorded, a new
		/// message makes 15; it is logged, then the "Failing after 15" notice follows.
		/// </summary>
		public static void UniqueError(string inUniqueMsg, string inDescription) {
			int count;
			lock (_TypeLock()) {
				count = _errors.Count;
				if (_errors.Count >= 15) { return; }
				if (_errors.Contains(inUniqueMsg)) { return; }

				_errors.Add(inUniqueMsg);
				if (_errors.Count >= 15) {
					for (int i = 0; i < _errors.Count; i++) {
						_errors[i] = null;
					}
				}
			}

			Error(inUniqueMsg + inDescription);

			if ((count + 1) >= 15) {
				Error("Failing after 15 unique errors.");
			}
		}

		public static void Error(string inMsg) {
			_WriteEntry(inMsg, EventLogEntryType.Error);
		}

		public static void Success(string inMsg) {
			_WriteEntry(inMsg, EventLogEntryType.SuccessAudit);
		}

		public static void ExceptionDetails(Exception e) {
			// This should not throw.
			try {
				_WriteEntry(string.Format("Source: {0}\r\nMessage: {1}\r\nStack Trace: {2}\r\n",
					e.Source, e.Message, e.StackTrace), EventLogEntryType.Error);
			}
			catch {
            }
		}

		#endregion

		#region Private Methods
		private static void _WriteEntry(string inMsg, EventLogEntryType inType) {
			try {
				_GetEventLog().WriteEntry(inMsg, inType);
			}
			catch {
            }
		}

		private static EventLog _GetEventLog() {
			if (_sEventLog != null) { return _sEventLog; }

			// Checked again inside the lock so that concurrent first callers create only one
			// EventLog; a SecurityException from SourceExists counts as a missing source, so
			// creating it is then attempted.
			lock (_TypeLock()) {
				if (_sEventLog != null) { return _sEventLog; }

				string source = "ABCpdfLog";
				bool exists;
				try {
					exists = EventLog.SourceExists(source);
				}
				catch (System.Security.SecurityException) {
					exists = false;
				}
				if (!exists) {
					EventLog.CreateEventSource(source, "Application");
				}
				_sEventLog = new EventLog("Application", ".", source);
			}
			return _sEventLog;
		}
		#endregion

	}
}
