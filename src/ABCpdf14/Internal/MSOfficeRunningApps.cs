using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The applications an import keeps running for reuse: for each application kind, the process
	/// that was launched (its id as text) and the XPS path it prints to. A default value holds none.
	/// </summary>
	internal struct MSOfficeRunningApps
	{
		private Dictionary<int, KeyValuePair<string, string>> mApps;

		/// <summary>Registers a launched process and the XPS path it prints to.</summary>
		public void AddApp(int app, string process, string xpsPath)
		{
			if (mApps == null) mApps = new Dictionary<int, KeyValuePair<string, string>>();
			mApps[app] = new KeyValuePair<string, string>(process, xpsPath);
		}

		/// <summary>The process kept for an application and its XPS path, or null when none runs.</summary>
		public string GetApp(int app, out string xpsPath)
		{
			xpsPath = null;
			KeyValuePair<string, string> entry;
			if (mApps == null || !mApps.TryGetValue(app, out entry)) return null;
			if (!IsRunning(entry.Key))
			{
				mApps.Remove(app);
				return null;
			}
			xpsPath = entry.Value;
			return entry.Key;
		}

		/// <summary>Whether a process kept for an application still runs.</summary>
		public bool AppIsRunning(int app)
		{
			string xpsPath;
			return GetApp(app, out xpsPath) != null;
		}

		/// <summary>Ends the process kept for an application; false when none was kept.</summary>
		public bool CloseApp(int app)
		{
			KeyValuePair<string, string> entry;
			if (mApps == null || !mApps.TryGetValue(app, out entry)) return false;
			mApps.Remove(app);
			return CloseApp(entry.Key);
		}

		/// <summary>Ends every process kept.</summary>
		public void Close()
		{
			if (mApps == null) return;
			foreach (KeyValuePair<string, string> entry in mApps.Values) CloseApp(entry.Key);
			mApps.Clear();
		}

		/// <summary>Ends the process with the id given as text; false when it does not run.</summary>
		public static bool CloseApp(string process)
		{
			Process p = Find(process);
			if (p == null) return false;
			try { p.Kill(); return true; }
			catch (Exception) { return false; }
			finally { p.Dispose(); }
		}

		private static bool IsRunning(string process)
		{
			Process p = Find(process);
			if (p == null) return false;
			try { return !p.HasExited; }
			catch (Exception) { return false; }
			finally { p.Dispose(); }
		}

		private static Process Find(string process)
		{
			int id;
			if (!int.TryParse(process, NumberStyles.Integer, CultureInfo.InvariantCulture, out id)) return null;
			try { return Process.GetProcessById(id); }
			catch (ArgumentException) { return null; }
		}
	}
}
