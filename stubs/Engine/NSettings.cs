// Stand-in for the native engine (see README, "Stand-ins"): the engine's settings and licence store.
// It keeps the preference strings and numbers in memory and reports the version. It refuses every
// licence: installing a licence or a trial licence reports failure, LicenseValid is false, and no
// key or licensee is ever reported. No licence key is made here.
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>The engine's settings and licence store (managed stand-in).</summary>
	internal static class NSettings
	{
		private static readonly Dictionary<string, string> sPrefs = new Dictionary<string, string>(StringComparer.Ordinal);
		private static string sLicense = string.Empty;

		/// <summary>The engine version number.</summary>
		public static int Version { get { return 14; } }

		/// <summary>Whether errors are logged.</summary>
		public static bool LogErrors { get; set; }

		/// <summary>The licence kind: always the trial kind, as no licence is accepted.</summary>
		public static int LicenseType { get { return 0; } }

		/// <summary>The description of the installed licence (none is ever installed).</summary>
		public static string get_License() { return sLicense; }

		/// <summary>Records the licence text; it does not make the licence valid.</summary>
		public static void put_License(string value) { sLicense = string.Empty; }

		/// <summary>The licensee: none.</summary>
		public static string get_Licensee() { return string.Empty; }

		/// <summary>The licence key: none.</summary>
		public static string get_Key() { return string.Empty; }

		/// <summary>Whether a valid licence is installed: never.</summary>
		public static bool get_LicenseValid() { return false; }

		/// <summary>Licence installation: every licence is refused.</summary>
		public static bool InstallLicense(string license, bool redistribution) { return false; }

		/// <summary>Trial licence installation: refused.</summary>
		public static bool InstallTrialLicense(string license) { return false; }

		/// <summary>Registration: nothing to register.</summary>
		public static void Register() { }

		/// <summary>The engine holds no embedded files: the size is zero.</summary>
		public static int GetEmbeddedFile(string name, string type, byte[] buffer, int length) { return 0; }

		/// <summary>Number precision: 0 to 15 digits are accepted.</summary>
		public static bool SetPrecision(int digits)
		{
			if (digits < 0 || digits > 15) return false;
			sPrecision = digits;
			return true;
		}

		internal static int sPrecision = 6;

		/// <summary>A preference string; empty when it was never set.</summary>
		public static string GetPrefString(string name)
		{
			lock (sPrefs)
			{
				string value;
				return sPrefs.TryGetValue(name ?? string.Empty, out value) ? value : string.Empty;
			}
		}

		/// <summary>Sets a preference string.</summary>
		public static void SetPrefString(string name, string value)
		{
			lock (sPrefs) { sPrefs[name ?? string.Empty] = value ?? string.Empty; }
		}

		/// <summary>A preference number; zero when it was never set or is not a number.</summary>
		public static int GetPrefInt(string name)
		{
			int value;
			return int.TryParse(GetPrefString(name), out value) ? value : 0;
		}
	}
}
