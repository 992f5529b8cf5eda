using System;
using System.Text;

namespace WebAlvetor.TaskGarden.Core
{
	internal static partial class SafePInvoke
	{
		/// <summary>
		/// The shell's special folders (CSIDL values) that the library looks for programs in.
		/// </summary>
		public enum CSIDL
		{
			Windows = 0x0024,
			SystemX86 = 0x0029,
		}

		/// <summary>
		/// The path of a special folder, or an empty string where the system has none (as on
		/// systems other than Windows). buffer is kept for the callers that reuse one; it is
		/// left as it is.
		/// </summary>
		public static string SHGetFolderPath(CSIDL folder, IntPtr token, ref StringBuilder buffer)
		{
			switch (folder)
			{
				case CSIDL.Windows: return Environment.GetFolderPath(Environment.SpecialFolder.Windows);
				case CSIDL.SystemX86: return Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
				default: return string.Empty;
			}
		}
	}
}
