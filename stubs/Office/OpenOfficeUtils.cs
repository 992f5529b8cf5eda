// Stand-in for the library's OpenOffice helpers (see README, "Stand-ins"). OpenOffice cannot be
// had here: it is never installed, so files it would read are not sent to it.
using System;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class OpenOfficeUtils
	{
		private static readonly string[] sExtensions = { "odt", "ods", "odp", "odg", "sxw", "sxc", "sxi", "sxd" };

		/// <summary>Whether the extension (without its dot) is one of the OpenDocument formats.</summary>
		public static bool IsOpenOfficeExtension(string extension)
		{
			return Array.IndexOf(sExtensions, (extension ?? "").ToLowerInvariant()) >= 0;
		}

		/// <summary>Whether OpenOffice is installed: never.</summary>
		public static bool OpenOfficeInstalled
		{
			get { return false; }
		}
	}
}
