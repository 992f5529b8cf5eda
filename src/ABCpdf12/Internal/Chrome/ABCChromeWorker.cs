/*
 * Runs one external ABCChrome process per worker and drives it to render a URL. AddImageURL builds
 * the access rules and starts the process through Startup on first use. It then sends a request
 * over the messenger bound to the IPC file in the worker's temp directory and polls for the reply
 * matching that request's GUID until it arrives, the process dies or the timeout passes. Startup,
 * Shutdown and IsOK all lock the worker itself, and Shutdown does nothing while RefCount is above
 * zero unless forced. Failures become exceptions whose text comes from GetLastError, which
 * combines the latest stderr line with the process exit code.
 */
namespace WebAlvetor.ABCpdf12.Internal.Chrome
{
    using Microsoft.Win32.SafeHandles;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using WebAlvetor.ABCpdf12.Internal.FireShield;
    using WebAlvetor.TaskGarden.Core;

    internal sealed class ABCChromeWorker : IDisposable
    {
        /// <summary>
        /// Default for MaxProcesses, which Startup passes to the process as the max_renderers
        /// switch.
        /// </summary>
        public const int InitMaxProcesses = 1;

        private ABCChromeWorker()
        {
        }

        public ABCChromeWorker(NHtmlOptions options, HtmlManagedOptions hmOptions)
        {
            // The IPC file, CEF log and access log of this worker are all placed under this
            // directory.
            this.TempDir = new TempDirectory("HTMLCfW", true);
            TempDir.AllowsDelay = true;
            TempDir.Lock();

            this.HMOptions = hmOptions;
            this.CmdLine = new ChromeWorkerCmd(options, hmOptions);
            IPCFilePath = Path.Combine(TempDir.Path, "sharedmem.dat");
            CEFLogFilePath = Path.Combine(TempDir.Path, "debug.log");
            this.CEFLogSeverity = HtmlErrorLevel.Default;

            // Keeps only the 20 most recent stderr lines; GetLastError reads the newest one.
            this.StdErrOutput = new CircularList<string>(20);
            // Holds the bytes of a stderr line not yet ended by CR or LF, carried over between
            // ReadStdErrOutput calls.
            this.LogData = new List<byte>();
            IsFinished = false;
            MaxProcesses = InitMaxProcesses;
        }

        /// <summary>
        /// Identifies this worker and also names its access log file.
        /// </summary>
        public readonly Guid Guid = Guid.NewGuid();

        public TempDirectory TempDir { get; private set; }
        IProcess ChromeProcess { get; set; }
        ABCChromeMessenger Messenger { get; set; }
        HtmlManagedOptions HMOptions { get; set; }
        ChromeWorkerCmd CmdLine { get; set; }
        string IPCFilePath { get; set; }
        string CEFLogFilePath { get; set; }

        public HtmlErrorLevel CEFLogSeverity { get; set; }

        /// <summary>
        /// Number of live ABCChromeWorkerReference holders, changed under a lock on this worker;
        /// Shutdown(false) returns without acting while it is above zero.
        /// </summary>
        public int RefCount { get; set; }

        CircularList<string> StdErrOutput { get; set; }
        List<byte> LogData { get; set; }

        public bool IsFinished { get; set; }
        public int MaxProcesses { get; set; }
        /// <summary>
        /// Stopwatch timestamp, set when the last reference is released.
        /// </summary>
        public long AccessTime { get; set; }

        ~ABCChromeWorker()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Both Dispose and the finalizer force a shutdown, whatever RefCount is.
        /// </summary>
        void Dispose(Boolean b)
        {
            Shutdown(true);
            GC.KeepAlive(this);
        }
        public string AccessLogPath { get { return Path.Combine(TempDir.Path, Guid.ToString() + ".log"); } }

        public bool IsCompatible(NHtmlOptions options, HtmlManagedOptions hmOptions)
        {
            return CmdLine.IsCompatible(options, hmOptions);
        }

        /// <summary>
        /// A worker whose process has not been started yet counts as OK. Once the process is seen
        /// to have exited, IsFinished is set, so later calls return false at the first check
        /// without taking the lock.
        /// </summary>
        public bool IsOK
        {
            get
            {
                if (IsFinished) return false;
                lock (this)
                {
                    if (!IsFinished)
                    {
                        if (ChromeProcess == null || !ChromeProcess.HasExited) return true;
                        IsFinished = true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Creates the messenger and process only when no process exists. Later calls reuse the
        /// running process even with different rules, so the command-line rules are those of the
        /// first request.
        /// </summary>
        public void Startup(String abcChromePath, string fireShieldRules)
        {
            lock (this)
            {

                if (ChromeProcess == null)
                {
                    try
                    {
                        this.Messenger = new ABCChromeMessenger(IPCFilePath);
                        string cmdLine = CmdLine.MakeCommandLine(IPCFilePath, CEFLogFilePath, CEFLogSeverity, MaxProcesses, fireShieldRules);
                        ChromeProcess = ABCChromePool.Instance.StartProcess(abcChromePath, cmdLine);
                    }
                    catch (Exception inner)
                    {
                        // Wraps any failure of messenger creation or process start in one
                        // exception.
                        throw new Exception("Unable to start ABCChrome", inner);
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether the IPC file was gone after the retry loop, not whether the process
        /// stopped.
        /// </summary>
        public Boolean Shutdown(Boolean force)
        {
            lock (this)
            {
                if (!force && RefCount > 0) return false;

                IsFinished = true;
                bool deleted = false;
                // Up to 10 delete attempts 200 ms apart, so roughly 2 seconds at most before the
                // process is dealt with.
                for (int n = 0; n < 10; ++n)
                {
                    deleted = File.Exists(IPCFilePath) == false;
                    if (deleted == false) TempFile.DeleteFile(IPCFilePath);
                    deleted = File.Exists(IPCFilePath) == false;
                    if (deleted) break;

                    Thread.Sleep(200);

                }
                if (ChromeProcess != null)
                {
                    // Polls for exit each millisecond and calls Kill on iterations 999, 1999 and
                    // so on; a failed Kill is ignored and polling goes on. After 100000 iterations
                    // the handle is closed even if the process is still running.
                    for (int i = 0; i < 100000; i++)
                    {
                        if (ChromeProcess.HasExited)
                            break;
                        else if (i % 1000 == 999)
                        {
                            try { ChromeProcess.Kill(); } catch { }
                        }

                        Thread.Sleep(1);
                    }

                    ChromeProcess.Close();
                    ChromeProcess.Dispose();
                    ChromeProcess = null;
                }

                // Last delete attempts for the IPC file and the CEF log; errors here are swallowed
                // so they do not stop the method.
                try
                {
                    if (File.Exists(IPCFilePath))
                        TempFile.DeleteFile(IPCFilePath);
                }
                catch { }
                try
                {
                    if (File.Exists(CEFLogFilePath))
                        TempFile.DeleteFile(CEFLogFilePath);
                }
                catch { }
                return deleted;
            }
        }

        /// <summary>
        /// Replaces each whitespace character other than a plain space with one space; runs are not
        /// merged, so "a\r\nb" becomes "a  b". The builder is created only when needed, so input
        /// without such characters is returned as the same string. The constructor copies the first
        /// segment, Append copies later ones from prevSegment.
        /// </summary>
        private static string CollapseMulitpleWhiteSpace(string str)
        {
            StringBuilder sb = null;
            int prevSegment = 0;
            for (int i = 0; i < str.Length; i++)
            {
                if (Char.IsWhiteSpace(str[i]) && str[i] != ' ')
                {
                    if (sb == null)
                        sb = new StringBuilder(str, prevSegment, i, str.Length);
                    else
                        sb.Append(str, prevSegment, i - prevSegment);
                    sb.Append(' ');
                    prevSegment = i + 1;
                }
            }
            if (sb == null)
                return str;

            sb.Append(str, prevSegment, str.Length - prevSegment);
            return sb.ToString();
        }

        /// <summary>
        /// Encodes as UTF-8 and writes two uppercase hex digits per byte, e.g. "ab" gives "6162";
        /// null or empty input is returned unchanged.
        /// </summary>
        public static string ConvertToHexString(String str)
        {
            if (String.IsNullOrEmpty(str)) return str;

            byte[] bytes = Encoding.UTF8.GetBytes(str);
            StringBuilder sb = new StringBuilder(bytes.Length * 2);

            foreach (byte b in bytes) sb.Append(b.ToString("X2"));

            return sb.ToString();
        }

        /// <summary>
        /// Renders cleanUrl through this worker's process and returns the PDF path, status and URL
        /// from the reply. A pool reference is held for the whole exchange and released in finally,
        /// even on failure. Throws when the wait or the reply yields an error message.
        /// </summary>
        public WebPageResponse AddImageURL(String cleanUrl, NHtmlOptions options, HtmlFireShieldOptions fireShieldOptions, int width = 0, int height = 0, double aspectRatio = 1.0)
        {
            ABCChromeMessage message;
            ABCChromeMessage outputMsg = null;
            String errMsg = null;
            WebAlvetor.ABCpdf12.Internal.ABCChromePool.Instance.AddRef(HMOptions);
            try
            {
                var abcChromePath = WebAlvetor.ABCpdf12.Internal.ABCChromePool.GetABCChromePath((EngineType)options.Engine);

                var appDir = Path.GetDirectoryName(abcChromePath);
                // With FireShield disabled this is empty, so no rules go on the command line and
                // ACCESS_RULES is empty.
                String fireShieldRules = GetFireShieldRules(
                    !options.DisableFireShield,
                    cleanUrl,
                    AccessLogPath,
                    fireShieldOptions,
                    appDir,
                    this.CEFLogFilePath,
                    this.TempDir.Path);

                var b = new StringBuilder();
                // Every line starting with ^, including the path rules from AddPathAccessRules, is
                // kept off the command line; the full rule text is still sent in ACCESS_RULES
                // below.
                foreach (var line in fireShieldRules.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (line.StartsWith("^") || line.StartsWith("^getShowHTML") || line.StartsWith("^getShowDefaultText")) continue;
                    b.AppendLine(line);
                }
                Startup(abcChromePath, b.ToString());

                message = new ABCChromeMessage();
                message.Set(true, ABCChromeMessage.Field.URL, cleanUrl);
                message.Set(true, ABCChromeMessage.Field.TIMEOUT, options.Timeout.ToString());
                message.Set(true, ABCChromeMessage.Field.BASE_URI, options.BaseURI);
                message.Set(true, ABCChromeMessage.Field.MEDIA, Convert.ToInt32(options.Media).ToString());
                message.Set(true, ABCChromeMessage.Field.REPAINT_DELAY, Convert.ToInt32(options.RepaintDelay).ToString());
                message.Set(true, ABCChromeMessage.Field.REPAINT_TIMEOUT, Convert.ToInt32(options.RepaintTimeout).ToString());
                message.Set(true, ABCChromeMessage.Field.ADD_FORMS, Convert.ToInt32(options.AddForms).ToString());
                message.Set(true, ABCChromeMessage.Field.ADD_TAGS, Convert.ToInt32(options.AddTags).ToString());
                // IDs and names are requested only when AddLinks is also set.
                message.Set(true, ABCChromeMessage.Field.ADD_IDS, Convert.ToInt32(options.AddLinks && (options.AddIDs == true)).ToString());
                message.Set(true, ABCChromeMessage.Field.ADD_NAMES, Convert.ToInt32(options.AddLinks && (options.AddNames == true)).ToString());
                message.Set(true, ABCChromeMessage.Field.BROWSER_WIDTH, Convert.ToInt32(options.BrowserWidth).ToString());
                message.Set(true, ABCChromeMessage.Field.IMAGE_WIDTH, Convert.ToInt32(width).ToString());
                message.Set(true, ABCChromeMessage.Field.IMAGE_HEIGHT, Convert.ToInt32(height).ToString());
                // Invariant culture keeps the decimal point as '.' whatever the thread culture.
                message.Set(true, ABCChromeMessage.Field.ASPECT_RATIO, Convert.ToDouble(aspectRatio).ToString(NumberFormatInfo.InvariantInfo));
                message.Set(true, ABCChromeMessage.Field.HIDE_BACKGROUND, Convert.ToInt32(options.HideBackground).ToString());
                message.Set(true, ABCChromeMessage.Field.DISABLE_WEB_SECURITY, Convert.ToInt32(options.DisableWebSecurity).ToString());
                message.Set(true, ABCChromeMessage.Field.IGNORE_CERT_ERRORS, Convert.ToInt32(options.IgnoreCertErrors).ToString());
                message.Set(true, ABCChromeMessage.Field.USE_SCRIPT, Convert.ToInt32(options.UseScript).ToString());
                // Script and JSON text is trimmed, has line breaks and tabs turned into spaces,
                // then is hex-encoded.
                message.Set(false, ABCChromeMessage.Field.ON_LOAD_SCRIPT, ConvertToHexString(CollapseMulitpleWhiteSpace(options.OnLoadScript.Trim())));
                message.Set(true, ABCChromeMessage.Field.INITIAL_WIDTH, options.InitialWidth.ToString());
                message.Set(false, ABCChromeMessage.Field.CHROME_PREFS_JSON, ConvertToHexString(CollapseMulitpleWhiteSpace(options.JsonPreferences.Trim())));
                message.Set(false, ABCChromeMessage.Field.ACCESS_RULES, ConvertToHexString(fireShieldRules.ToString().Trim()));

                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                this.Messenger.Send(message);

                // Polls every 20 ms for the reply carrying this request's GUID. IsOK is checked
                // before and after each receive so a dead process ends the wait at once rather
                // than at the timeout, which is compared in milliseconds.
                while (outputMsg == null)
                {
                    //Get out if we have no process object, or if process has exited...
                    if (IsOK == false)
                    {
                        errMsg = GetLastError("Could not create PDF");
                        break;
                    }

                    Thread.Sleep(20);
                    outputMsg = this.Messenger.Receive(message.Get(ABCChromeMessage.Field.GUID));

                    if (IsOK == false)
                    {
                        errMsg = GetLastError("Could not create PDF");
                        break;
                    }
                    else if (stopwatch.ElapsedMilliseconds > options.Timeout)
                    {
                        errMsg = "Timed out";
                        break;
                    }
                }
            }
            finally
            {
                WebAlvetor.ABCpdf12.Internal.ABCChromePool.Instance.DecRef();
            }
            // With no reply, the request message carries the wait's error. If a reply did arrive,
            // its ERROR field replaces any error set in the loop, so a late timeout or exit is
            // ignored.
            if ((outputMsg == null))
            {
                Logger.Log("NULL output Message: {0} {1}", Thread.CurrentThread.ManagedThreadId, errMsg ?? "");
                outputMsg = message;
                outputMsg.Set(true, ABCChromeMessage.Field.ERROR, errMsg);
            }
            else
            {
                Logger.Log("output Message: {0}", outputMsg);

                errMsg = outputMsg.Get(ABCChromeMessage.Field.ERROR);
            }

            if (!string.IsNullOrEmpty(errMsg))
            {
                throw new Exception(errMsg);
            }

            string httpStatus;

            // A missing or empty HTTP status becomes 0.
            var retVal = new WebPageResponse()
            {
                PDFPath = outputMsg.Get(ABCChromeMessage.Field.PDF_PATH),
                HTTPStatusCode = (string.IsNullOrEmpty(httpStatus = outputMsg.Get(ABCChromeMessage.Field.HTTP_STATUS))) ? 0 : Convert.ToInt32(httpStatus),
                ActualURL = outputMsg.Get(ABCChromeMessage.Field.ACTUAL_URL),
                CEFLogFilePath = this.CEFLogFilePath,
                ScriptReturnValue = outputMsg.Get(ABCChromeMessage.Field.SCRIPT_RETVAL)
            };

            return retVal;
        }

        /// <summary>
        /// Returns empty when disabled. Otherwise rules allowing the log file and, for file URLs,
        /// the local file are serialized together with the options, and the placeholders are then
        /// filled in.
        /// </summary>
        public static String GetFireShieldRules(bool fireShieldEnabled, String cleanUrl, String accessLogPath, HtmlFireShieldOptions options, String appDir, String logPath, String tmpPath)
        {
            if (!fireShieldEnabled) return String.Empty;

            // One builder collects the log path rule first, then the file URL rules.
            var fileRules = AddFileUrlAccessRules(cleanUrl, AddPathAccessRules(logPath, new StringBuilder()));

            var sb = new StringBuilder();
            // The placeholders are replaced in this exact pairing: SUBSTITUTE_DIRNAME with the
            // application directory, SUBSTITUTE_LOGFILE with the temp path.
            return options.Serialize(accessLogPath, fileRules.ToString(), sb).ToString().Replace("SUBSTITUTE_DIRNAME", appDir).Replace("SUBSTITUTE_LOGFILE", tmpPath);
        }

        public static StringBuilder AddFileUrlAccessRules(String cleanUrl, StringBuilder sb)
        {
            if (string.IsNullOrWhiteSpace(cleanUrl)) return sb;

            string tmpStr = cleanUrl;
            if (tmpStr.StartsWith("file://")) tmpStr = cleanUrl.Substring(8);
            else if (tmpStr.StartsWith("file:")) tmpStr = cleanUrl.Substring(7);
            else return sb;
            var filePath = tmpStr.Replace('/', '\\');
            AddPathAccessRules(filePath, sb);
            var strUnescaped = HttpUtils.UrlDecode(filePath);
            if (filePath != strUnescaped) AddPathAccessRules(strUnescaped, sb);
            return sb;
        }

        /// <summary>
        /// Appends one rule line anchored with ^ and marked IgnoreCase. Its form depends on whether
        /// the directory name ends with a separator, as for a file directly under a drive root like
        /// C:\a.html. Blank paths add nothing.
        /// </summary>
        public static StringBuilder AddPathAccessRules(String path, StringBuilder sb)
        {
            if (!string.IsNullOrWhiteSpace(path))
            {
                var dirName = Path.GetDirectoryName(path);
                var endsWithSeparator = dirName.EndsWith(Path.DirectorySeparatorChar.ToString());
                sb.AppendLine(endsWithSeparator ? "^" + path + "(?:[\\?#]|$)I IgnoreCase" : "^" + path + "d IgnoreCase");
            }
            return sb;
        }

        /// <summary>
        /// Adds the newest stderr line and, if the process exited with a nonzero code, a readable
        /// form of that code. A known name like FOO_BAR becomes "Foo bar"; an unknown code 5 gives
        /// "Unexpected exit! (exit code 0x00000005)".
        /// </summary>
        public string GetLastError(String errMsg)
        {
            String firstMsg;
            // Locking the list keeps concurrent callers from interleaving the reading and adding
            // of lines.
            lock (StdErrOutput)
            {
                ReadStdErrOutput();
                if (StdErrOutput.Count > 0)
                {
                    errMsg += " " + StdErrOutput[0];
                }
            }
            UInt32 exitCode = GetChromeExitCode();
            if (exitCode != 0)
            {
                firstMsg = Utilities.ExitCodeToError(exitCode);
                if (firstMsg != null)
                {
                    firstMsg = firstMsg.Replace('_', ' ');
                    firstMsg = firstMsg.Substring(0, 1).ToUpperInvariant() + firstMsg.Substring(1, firstMsg.Length - 1).ToLowerInvariant();
                }
                else
                    firstMsg = string.Format("Unexpected exit! (exit code 0x{0:X08})", exitCode);
                errMsg += " " + firstMsg + "\r";
            }
            return errMsg;
        }
        /// <summary>
        /// Reads stderr bytes until the stream ends. On each CR or LF the buffered bytes are
        /// decoded as ASCII and right-trimmed. If the text is not blank it is stored with a
        /// trailing CR and the buffer is cleared. The separator byte is then buffered too, so it
        /// leads the next line, and a blank buffer is never cleared. Any read error simply ends the
        /// call.
        /// </summary>
        void ReadStdErrOutput()
        {
            if (this.ChromeProcess == null) return;
            StreamReader standardError = this.ChromeProcess.StandardError;
            if (standardError == null) return;
            Stream stream = standardError.BaseStream;
            if (stream == null) return;
            lock (stream)
            {
                try
                {
                    int read;
                    while ((read = stream.ReadByte()) != -1)
                    {
                        if (read == 10 || read == 13)
                        {
                            var str = System.Text.Encoding.ASCII.GetString(LogData.ToArray()).TrimEnd();
                            if (!string.IsNullOrEmpty(str))
                            {
                                StdErrOutput.Add(str.EndsWith("\r") ? str : str + "\r");
                                LogData.Clear();
                            }
                        }
                        LogData.Add((byte)read);

                    }
                    return;
                }
                catch { return; }
            }
        }
        /// <summary>
        /// Zero while there is no process or it is still running, so GetLastError then adds no exit
        /// text.
        /// </summary>
        UInt32 GetChromeExitCode()
        {
            if (ChromeProcess == null) return 0;
            if (ChromeProcess.HasExited == false) return 0;
            UInt32 exitCode = 0;
            WebAlvetor.TaskGarden.Core.SafePInvoke.GetExitCodeProcess(ChromeProcess.Handle, out exitCode);
            return exitCode;
        }
    }


}
