/*
 * Appends formatted lines to a log file when a path is set and does nothing otherwise; the first
 * write deletes any existing file, so the log starts empty.
 */
using System.IO;

namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
	internal static class Logger
	{
		private static string logFile;
		private static int logCount;
		public static void Log(string format, params object[] args)
		{
			if (logFile == null)
			{
				return;
			}
			// Locking on the path string keeps concurrent writes and the logCount update from
			// interleaving.
			lock (logFile)
			{
				if (logCount++ == 0 && File.Exists(logFile))
				{
					File.Delete(logFile);
				}
				string msg = string.Format(format, args);
				using (StreamWriter sw = File.AppendText(logFile))
				{
					sw.WriteLine(msg);
				}
			}
		}

		public static void LogMessage(string format, ABCChromeMessage msg)
		{
			if (logFile == null)
			{
				return;
			}
			lock (logFile)
			{
				if (logCount++ == 0 && File.Exists(logFile))
				{
					File.Delete(logFile);
				}
				string line = string.Format(format, msg.Serialize());
				using (StreamWriter sw = File.AppendText(logFile))
				{
					sw.WriteLine(line);
				}
			}
		}
	}

}
