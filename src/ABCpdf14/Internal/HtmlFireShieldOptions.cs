using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// The FireShield file and network access rules of HTML conversions, one rule a line. The
	/// HTML engines put their own rules (the log file, the page's own file) between the rules
	/// written by GetPreCoreRules and by GetPostCoreRules.
	/// </summary>
	internal sealed class HtmlFireShieldOptions
	{
		/// <summary>
		/// Expanded by ExpandTempDirsInFireShieldRules to the system temp folder.
		/// </summary>
		public const string SystemTempDirMacro = "{SystemTempDir}";

		/// <summary>
		/// Settings the post-core rules depend on.
		/// </summary>
		public struct OptionalOptions
		{
			/// <summary>The conversion's own temp folder: its files may be read and written.</summary>
			public string TempDir;
		}

		private readonly List<string> mRules = new List<string>();

		public HtmlFireShieldPolicy Policy = HtmlFireShieldPolicy.Default;

		/// <summary>
		/// The user's rules, one a line, in the order given.
		/// </summary>
		public List<string> Rules { get { return mRules; } }

		/// <summary>
		/// Every user rule that filter accepts, one a line.
		/// </summary>
		public void GetRules(StringBuilder sb, Func<string, bool> filter)
		{
			foreach (string rule in mRules)
			{
				if (!string.IsNullOrWhiteSpace(rule) && filter(rule))
					sb.AppendLine(rule.Trim());
			}
		}

		/// <summary>
		/// The rules that go first: where FireShield writes its access log.
		/// </summary>
		public void GetPreCoreRules(StringBuilder sb, string logPath)
		{
			if (!string.IsNullOrWhiteSpace(logPath))
				sb.AppendLine("LOG (" + logPath + ")");
		}

		/// <summary>
		/// The rules that go last: the user's rules, then read access to the temp folder when
		/// one is given.
		/// </summary>
		public void GetPostCoreRules(StringBuilder sb, in OptionalOptions options)
		{
			GetRules(sb, _ => true);
			if (!string.IsNullOrWhiteSpace(options.TempDir))
				sb.AppendLine("READ-FILE (" + options.TempDir.TrimEnd('\\', '/') + "\\)");
		}

		/// <summary>
		/// Replaces SystemTempDirMacro with the system temp folder (without a trailing separator).
		/// </summary>
		public static void ExpandTempDirsInFireShieldRules(StringBuilder sb)
		{
			string temp = Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			sb.Replace(SystemTempDirMacro, temp);
		}
	}
}
