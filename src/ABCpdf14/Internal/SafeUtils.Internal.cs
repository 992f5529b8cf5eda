using System;
using System.Security;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static partial class SafeUtils
	{
		/// <summary>
		/// The path of a special folder; an empty string where the system has none.
		/// </summary>
		[SecuritySafeCritical]
		public static string Environment_GetFolderPath(Environment.SpecialFolder folder)
		{
			return Environment.GetFolderPath(folder);
		}
	}
}
