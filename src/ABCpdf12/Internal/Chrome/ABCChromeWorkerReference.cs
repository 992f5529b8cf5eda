/*
 * Tracks use of a shared ABCChromeWorker and describes how its process is launched.
 * ABCChromeWorkerReference raises the worker's RefCount when created and lowers it when disposed.
 * It uses the same lock on the worker that Shutdown takes, so a non-forced shutdown does nothing
 * until every holder is gone. ChromeWorkerCmd records the settings a worker was built with,
 * decides whether a later request may reuse it, and formats the switches passed at startup.
 */
namespace WebAlvetor.ABCpdf12.Internal.Chrome
{
    using System;
    using System.Diagnostics;
    using System.Threading;

    internal sealed class ABCChromeWorkerReference : IDisposable
    {

        public ABCChromeWorkerReference(ABCChromeWorker worker)
        {
            Worker = worker;
            lock (Worker)
            {
                ++Worker.RefCount;
            }
        }

        public ABCChromeWorker Worker { get; private set; }

        ~ABCChromeWorkerReference()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releasing the last reference stamps AccessTime before the count drops to zero. Worker is
        /// then cleared, so a second Dispose or the finalizer does nothing.
        /// </summary>
        void Dispose(bool b)
        {
            if (Worker != null)
            {
                lock (Worker)
                {
                    if (Worker.RefCount <= 1)
                    {
                        Worker.AccessTime = Stopwatch.GetTimestamp();
                        Thread.MemoryBarrier();
                    }
                    --Worker.RefCount;
                }
                Worker = null;
            }
            GC.KeepAlive(this);
        }

    }

    internal sealed class ChromeWorkerCmd
    {
        private ChromeWorkerCmd()
        {
        }

        public ChromeWorkerCmd(NHtmlOptions options, HtmlManagedOptions hmOptions)
        {
            this.UseProxyServer = options.UseProxyServer;
            this.Engine = (EngineType)options.Engine;
            this.DisableFireShield = options.DisableFireShield;
            this.FireShieldRuleText = GetRulesIP(hmOptions.FireShield);
        }

        readonly bool UseProxyServer;
        public readonly EngineType Engine;
        public readonly Boolean DisableFireShield;
        public readonly String FireShieldRuleText;

        /// <summary>
        /// A worker is reused only when engine, proxy use, FireShield switch and rule text all
        /// match the new request.
        /// </summary>
        public bool IsCompatible(NHtmlOptions options, HtmlManagedOptions hmOptions)
        {
            return
                (int)this.Engine == options.Engine &&
                this.UseProxyServer == options.UseProxyServer &&
                this.DisableFireShield == options.DisableFireShield &&
                FireShieldRuleText == ChromeWorkerCmd.GetRulesIP(hmOptions.FireShield);
        }

        /// <summary>
        /// Full rule text, as the filter passed here accepts every rule.
        /// </summary>
        public static String GetRulesIP(HtmlFireShieldOptions fireShieldOptions)
        {
            return fireShieldOptions.GetRules(new System.Text.StringBuilder(), str1 => true).ToString();
        }
        /// <summary>
        /// Builds e.g. "--max_renderers=1 --mmfname=path --no_proxy --no_sandbox ...". Switches
        /// without a value appear bare. Access rules and the log file are added only when not
        /// blank, and severity only when not Default.
        /// </summary>
        public String MakeCommandLine(String ipcFile, String logFile, HtmlErrorLevel errorLevel, int maxRenderProcesses, String accessRules)
        {
            String str = String.Empty;
            str = MakeSwitchPair(str, "max_renderers", maxRenderProcesses.ToString());
            str = MakeSwitchPair(str, "mmfname", ipcFile);
            if (!UseProxyServer) str = MakeSwitchPair(str, "no_proxy", null);
            str = MakeSwitchPair(str, "no_sandbox", null);
            str = MakeSwitchPair(str, "main_process_id", Process.GetCurrentProcess().Id.ToString());
            str = MakeSwitchPair(str, "disable_nacl", null);
            str = MakeSwitchPair(str, "disable_bookmark_bar", null);
            str = MakeSwitchPair(str, "disable_software_rasterizer", null);
            str = MakeSwitchPair(str, "renderer-cmdprefix", null);
            if (!String.IsNullOrWhiteSpace(accessRules)) str = MakeSwitchPair(str, HtmlFireShieldOptions.CmdLineName, accessRules);
            if (!String.IsNullOrWhiteSpace(logFile)) str = MakeSwitchPair(str, "log-file", logFile);
            if (errorLevel != HtmlErrorLevel.Default) str = MakeSwitchPair(str, "log-severity", errorLevel.ToString());
            return str;

        }

        /// <summary>
        /// Puts one space between switches and none before the first. A null or empty value gives a
        /// bare switch; otherwise the value is escaped and joined with '='.
        /// </summary>
        static String MakeSwitchPair(String str, String name, String value)
        {
            if (!String.IsNullOrEmpty(str)) str += " ";
            str = str + "--" + name;
            if (!String.IsNullOrEmpty(value)) str = str + "=" + Utilities.EscapeCommandLineArg(value, false);
            return str;
        }

    }

}
