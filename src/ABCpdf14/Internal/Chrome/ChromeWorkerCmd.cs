/*
 * Captures engine, proxy, FireShield and extra option settings from two option objects, and turns
 * them into a command line of --key or --key=value arguments for a worker process. The constructor
 * takes the snapshot, IsCompatible checks whether new options match it, and MakeCommandLine adds
 * per-launch values such as the message file and log settings.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
	internal sealed class ChromeWorkerCmd
	{
		readonly bool useProxyServer;
		public readonly HtmlEngine Engine;
		public readonly bool DisableFireShield;
		public readonly string FireShieldRuleText;
		public readonly Dictionary<string, string> Options;
		public readonly string CmdOptions;

		public ChromeWorkerCmd(NHtmlOptions options, HtmlManagedOptions managedOptions)
		{
			useProxyServer = options.UseProxyServer;
			Engine = options.Engine;
			DisableFireShield = options.DisableFireShield;
			FireShieldRuleText = FireShield(managedOptions.FireShield);
			// Copies the dictionary, so later edits to the caller's options cannot change the
			// snapshot that IsCompatible compares against.
			Options = managedOptions.Options == null ? null : new Dictionary<string, string>(managedOptions.Options);
			CmdOptions = managedOptions.CmdOptions;
		}

		/// <summary>
		/// FireShield settings are compared by their rebuilt rule text, so options that produce the
		/// same text count as equal.
		/// </summary>
		public bool IsCompatible(NHtmlOptions options, HtmlManagedOptions managedOptions)
		{
			return
				Engine == options.Engine &&
				useProxyServer == options.UseProxyServer &&
				DisableFireShield == options.DisableFireShield &&
				FireShieldRuleText == FireShield(managedOptions.FireShield) &&
				Utilities.DictsEqual(Options, managedOptions.Options, true);
		}

		private static string FireShield(HtmlFireShieldOptions h)
		{
			StringBuilder sb = new StringBuilder();
			// The filter returns true for every rule it is given.
			h.GetRules(sb, _ => true);
			return sb.ToString();
		}

		public string MakeCommandLine(string messageFile, string cefRootCache, string logFile, HtmlErrorLevel logSeverity, int maxNumProcesses, string fireShieldRules)
		{
			StringBuilder cmdLine = new StringBuilder();
			AppendArg(cmdLine, "mcw-processes", maxNumProcesses.ToString());
			AppendArg(cmdLine, "mcw-file", messageFile);
			if (cefRootCache != null)
			{
				AppendArg(cmdLine, "root-cache-path", cefRootCache);
			}
			if (!useProxyServer)
			{
				AppendArg(cmdLine, "no-proxy-server", null);
			}
			AppendArg(cmdLine, "mcw-mutex-name", null);
			AppendArg(cmdLine, "mcw-manager", Process.GetCurrentProcess().Id.ToString());
			// Relies on enum order: any engine whose value is at or below Chrome also gets
			// --single-process.
			if (Engine <= HtmlEngine.Chrome)
			{
				AppendArg(cmdLine, "single-process", null);
			}
			AppendArg(cmdLine, "mask-canvas-fonts", null);
			if (DisableFireShield)
			{
				AppendArg(cmdLine, "disable-fire-shield", null);
			}
			if (!string.IsNullOrWhiteSpace(fireShieldRules))
			{
				AppendArg(cmdLine, "fire-shield-rules", fireShieldRules);
			}
			AppendArg(cmdLine, "disable-web-security", null);
			if (!string.IsNullOrWhiteSpace(logFile))
			{
				AppendArg(cmdLine, "log-file", logFile);
			}
			if (logSeverity != HtmlErrorLevel.None)
			{
				AppendArg(cmdLine, "log-severity", logSeverity.ToString());
			}
			if (Options != null)
			{
				foreach (KeyValuePair<string, string> p in Options)
				{
					AppendArg(cmdLine, p.Key, p.Value);
				}
			}
			// Raw extra arguments go last, unescaped, after the Options pairs.
			if (!string.IsNullOrWhiteSpace(CmdOptions))
			{
				cmdLine.Append(' ');
				cmdLine.Append(CmdOptions);
			}
			return cmdLine.ToString();
		}

		/// <summary>
		/// Separates arguments with single spaces, with none before the first. A null or empty
		/// value gives a bare flag such as --disable-web-security. Otherwise the value follows '='
		/// after Windows command-line escaping, so maxNumProcesses 4 yields --mcw-processes=
		/// followed by the escaped 4.
		/// </summary>
		private static void AppendArg(StringBuilder sb, string key, string value)
		{
			if (sb.Length != 0)
			{
				sb.Append(' ');
			}
			sb.Append("--").Append(key);
			if (!string.IsNullOrEmpty(value))
			{
				sb.Append('=');
				Utilities.EscapeCommandLineArgWindows(ref sb, value, false);
			}
		}

	}

}
