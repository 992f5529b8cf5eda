/*
 * Runs one external Chrome worker process that turns HTML into PDF, and passes request and
 * response messages to it through a JSON file in a private temporary directory. A caller builds
 * the worker with options. AddImageURL then starts the process on demand through Startup, sends
 * one encoded request, and polls for replies until a final one arrives, the process is lost or the
 * timeout passes, and turns the reply into a WebPageResult. CheckResponse and IsOurPdfPath
 * validate each reply before any PDF path is kept or deleted, and the reply's error text goes
 * through SanitizeError. A background thread gathers stderr lines into a small shared buffer,
 * which MergeErrors condenses when the process is lost. Shutdown, reached from Dispose or the
 * finalizer, removes the message file, waits for or kills the process and deletes the temporary
 * files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.ABCpdf14.Internal.Chrome
{
    internal sealed class ABCChromeWorker : IDisposable
    {
        /// <summary>
        /// MaxProcesses starts at this value and is read only when Startup builds the command line,
        /// so a change after the process exists has no effect until a new process is launched.
        /// </summary>
        public const int InitMaxProcesses = 1;
        public readonly Guid Guid = Guid.NewGuid();
        public readonly TempDirectory TempDir;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IProcess m_process;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ABCChromeMessenger m_messenger;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ChromeWorkerCmd m_workerCmd;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string m_commPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string m_userDataPath;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string m_cefLogFilePath;
        public HtmlErrorLevel CEFLogSeverity;
        /// <summary>
        /// Counts live users of this worker. A non-forced Shutdown refuses to run while it is above
        /// zero, and ABCChromeWorkerReference decrements it under the pool's SyncRoot lock.
        /// </summary>
        public int RefCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private CircularList<string> m_stdErrorBuffer;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Thread m_stdErrorThread;
        public bool IsFinished;
        public bool IsBad;
        public int MaxProcesses;
        /// <summary>
        /// Holds a Stopwatch.GetTimestamp value, not a DateTime, and is written when the last
        /// reference is released.
        /// </summary>
        public long AccessTime;

        /// <summary>
        /// A final reply whose script return value is longer than 4,194,304 characters is rejected.
        /// MaxErrorLength caps sanitized error text and also sizes the stderr read buffer.
        /// </summary>
        internal const int MaxScriptReturnLength = 4 * 1024 * 1024;
        internal const int MaxErrorLength = 4096;

        public ABCChromeWorker(NHtmlOptions options, HtmlManagedOptions managedOptions)
        {
            TempDir = new TempDirectory("Chrome", true);
            TempDir.AllowsDelay = true;
            TempDir.Lock();
            m_workerCmd = new ChromeWorkerCmd(options, managedOptions);
            m_commPath = Path.Combine(TempDir.Path, "client.json");
            // Only engines other than Chrome65 get a user_data directory. For Chrome65
            // m_userDataPath stays null, so the command line receives null and Shutdown skips
            // deleting it.
            if (m_workerCmd.Engine != HtmlEngine.Chrome65) m_userDataPath = Path.Combine(TempDir.Path, "user_data");
            m_cefLogFilePath = Path.Combine(TempDir.Path, "cef.log");
            CEFLogSeverity = HtmlErrorLevel.Default;
            // The buffer is created with a size of 20 and is shared with the collector thread, so
            // every read or write of it takes its lock.
            m_stdErrorBuffer = new CircularList<string>(20);
            m_stdErrorThread = null;
            IsFinished = false;
            MaxProcesses = InitMaxProcesses;
        }
        ~ABCChromeWorker()
        {
            // The finalizer passes force as false, so it does nothing while RefCount is above
            // zero.
            Shutdown(false);
        }
        public void Dispose()
        {
            Shutdown(true);
        }
        public string AccessLogPath { get { return Path.Combine(TempDir.Path, Guid.ToString() + ".access.log"); } }
        public bool IsCompatible(NHtmlOptions options, HtmlManagedOptions managedOptions)
        {
            return m_workerCmd.IsCompatible(options, managedOptions);
        }
        public bool IsOK
        {
            get {
                // A quick unlocked check comes first, then a recheck under the lock. A worker with
                // no process yet counts as OK. Once the process has exited, IsFinished latches
                // true, so later calls return false without touching the process.
                if (IsFinished) return false;
                lock (this) {
                    if (IsFinished == false) {
                        if (m_process == null) return true;
                        if (m_process.HasExited == false) return true;
                        IsFinished = true;
                    }
                }
                return false;
            }
        }
        public void Startup(HtmlEngine engine, string chromeExe, string fireShieldRules)
        {
            lock (this) {
                // The process is launched only when none exists, so repeated calls do nothing. The
                // messenger is created first, on the same path that goes into the command line.
                // Any failure is rethrown wrapped, with the original as its inner exception.
                if (m_process == null) {
                    try {
                        m_messenger = new ABCChromeMessenger(m_commPath);
                        string commandLine = m_workerCmd.MakeCommandLine(m_commPath, m_userDataPath, m_cefLogFilePath, CEFLogSeverity, MaxProcesses, fireShieldRules);
                        m_process = ABCChromePool.Instance.StartProcess(engine, chromeExe, commandLine);
                        m_stdErrorThread = ErrorCollector(m_process, m_stdErrorBuffer);
                    } catch (Exception ex) {
                        throw new Exception("Could not startup ABCChrome worker process.", ex);
                    }
                }
            }
        }
        public bool Shutdown(bool force)
        {
            // A non-forced call returns false without touching anything while references remain.
            // Dispose forces the shutdown.
            if ((force == false) && (RefCount > 0)) return false;
            bool result = true;
            lock (this) {
                IsFinished = true;
                // The message file is deleted first, with up to 10 attempts 200 ms apart (about 2
                // seconds). The method's return value says whether the file was gone by then.
                if (m_commPath != null) {
                    result = false;
                    for (int cnt = 0; cnt < 10; cnt++) {
                        result = !File.Exists(m_commPath);
                        if (result == false) { TempFile.DeleteFile(m_commPath); result = !File.Exists(m_commPath); }
                        if (result) break;
                        Thread.Sleep(200);
                    }
                }
                if (m_process != null) {
                    // Waits up to 100,000 one-millisecond sleeps for the process to exit and calls
                    // Kill on every 1000th pass. Kill failures are swallowed so the wait
                    // continues.
                    for (int cnt = 0; cnt < 1000 * 100; cnt++) {
                        if (m_process.HasExited) break;
                        if ((cnt % 1000) == 999) {try{m_process.Kill();} catch {}} // Once per second
                        Thread.Sleep(1); // sadly can busy-spin for 100s
                    }
                    m_process.Close();
                    m_process.Dispose();
                    m_process = null;
                }
                // Each deletion status below uses 0 for not attempted, 1 for existed, 2 for
                // already absent and 3 for a failure. A 3 in any of them leaves TempDir
                // undisposed.
                int commDeleted = 0;
                if (m_commPath != null) {
                    try {
                        commDeleted = (File.Exists(m_commPath)) ? 1 : 2;
                        if (commDeleted == 1) TempFile.DeleteFile(m_commPath);
                    } catch { commDeleted = 3; }
                }
                int userDeleted = 0;
                if (m_userDataPath != null) {
                    try {
                        userDeleted = (Directory.Exists(m_userDataPath)) ? 1 : 2;
                        if (userDeleted == 1) Directory.Delete(m_userDataPath, true);
                    }
                    catch (Exception e) { if ((e is DirectoryNotFoundException) == false) userDeleted = 3; }
                }
                int cefLogDeleted = 0;
                // The CEF log is kept when a non-default severity was requested, so its path can
                // still be handed back through CEFLogFilePath.
                if ((m_cefLogFilePath != null) && (CEFLogSeverity == HtmlErrorLevel.Default)) {
                    try {
                        cefLogDeleted = (File.Exists(m_cefLogFilePath)) ? 1 : 2;
                        if (cefLogDeleted == 1) TempFile.DeleteFile(m_cefLogFilePath);
                    } catch { cefLogDeleted = 3; }
                }
                if (TempDir != null) {
                    if ((commDeleted != 3) && (userDeleted != 3) && (cefLogDeleted != 3)) {// If we had problems deleting the temp directory allow its finalizer to retry this
                        try {
                            if ((cefLogDeleted != 0) || (m_cefLogFilePath == null) || (File.Exists(m_cefLogFilePath) == false)) TempDir.Dispose(); // if we still have the CEF log around and cannot delete it it means CEF is still running so leave directory in place for now
                        } catch { }
                    }
                }
            }
            // Runs for every call that gets past the RefCount check, forced or not, so the
            // finalizer will not repeat the work.
            GC.SuppressFinalize(this);
            return result;
        }
        private static string NewlinesIntoSingleLine(string str)
        {// Any whitespace other than a plain space (line breaks, tabs) is replaced by a space.
            StringBuilder sb = null;
            int offset = 0;
            for (int cnt = 0; cnt < str.Length; cnt++) {
                if (char.IsWhiteSpace(str[cnt]) && (str[cnt] != ' ') ) {
                    // The builder is created only at the first character to replace and is seeded
                    // with everything before it, so a string with no such whitespace comes back
                    // unchanged. Characters are replaced one for one, so "a\r\nb" becomes "a  b"
                    // with two spaces.
                    if (sb == null) sb = new StringBuilder(str, offset, cnt, str.Length);
                    else sb.Append(str, offset, cnt - offset);
                    sb.Append(' ');
                    offset = cnt + 1;
                }
            }
            if (sb == null) return str;
            sb.Append(str, offset, str.Length - offset);
            return sb.ToString();

        }
        /// <summary>
        /// Writes the UTF-8 bytes as lowercase hex, two digits per byte, so "Hi" becomes "4869" and
        /// "é" becomes "c3a9". Null and empty strings come back unchanged.
        /// </summary>
        public static string ConvertToHexString(string str)
        {
            if (string.IsNullOrEmpty(str)) return str;
            var bytes = Encoding.UTF8.GetBytes(str);
            var hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes) hex.Append(b.ToString("x2"));
            return hex.ToString();
        }
        public WebPageResult AddImageURL(string url, NHtmlOptions options, int browserWidth, HtmlManagedOptions managedOptions, double pageWidth, double pageHeight, bool allPages, double pointToMicron)
        {
            ABCChromeMessage info = new ABCChromeMessage();
            int val;
            ABCChromeMessage backInfo = null;
            WebPageResult result;
            string lastPDFPath = null; // this the last PDF path we saw from either the initial message (progressive) or the finished message)
            // The pool reference is taken before anything in the try block can throw and is
            // released in the finally block, so every way out of the method pairs AddRef with
            // DecRef.
            ABCChromePool.Instance.AddRef(managedOptions); // Ensure this options stays in the pool
            try
            {
                string chromeExe = ABCChromePool.GetABCChromePath(options.Engine);
                string chromeDir = Path.GetDirectoryName(chromeExe);
                string fireShieldRules = GetFireShieldRules(options.DisableFireShield == false, options.Engine, url, AccessLogPath, managedOptions.FireShield, chromeDir, m_cefLogFilePath, TempDir.Path);
                StringBuilder blessedFireShieldRules = new StringBuilder();
                // The command line gets the rules without the READ-FILE, BLESS file_p_resource and
                // SHIELD content=head lines. The complete set still reaches the worker in the
                // ACCESS_RULES field below. When FireShield is disabled the rules are empty, so
                // both are empty.
                foreach(string rule in fireShieldRules.Split(new[]{'\n','\r'},StringSplitOptions.RemoveEmptyEntries))
                {
                    if (rule.StartsWith("READ-FILE (") == false && rule.StartsWith("BLESS (file_p_resource[") == false && rule.StartsWith("SHIELD (content=head)") == false) blessedFireShieldRules.AppendLine(rule);
                }
                Startup(options.Engine, chromeExe, blessedFireShieldRules.ToString()); // Ensure a process is up and running

                if (allPages)
                {
                    // Margins are sent only for whole-page output, and their point values are
                    // converted and added to the page size. For example, left and right margins of
                    // 36 with a pointToMicron of 352.8 widen pageWidth by 72 × 352.8 = 25401.6.
                    if ((managedOptions.Margins != null) && (managedOptions.Margins.AreZero == false))
                    {
                        info.Set(false, ABCChromeMessage.Field.MARGIN_TOP,managedOptions.Margins.Top.ToString(NumberFormatInfo.InvariantInfo));
                        info.Set(false, ABCChromeMessage.Field.MARGIN_RIGHT,managedOptions.Margins.Right.ToString(NumberFormatInfo.InvariantInfo));
                        info.Set(false, ABCChromeMessage.Field.MARGIN_BOTTOM,managedOptions.Margins.Bottom.ToString(NumberFormatInfo.InvariantInfo));
                        info.Set(false, ABCChromeMessage.Field.MARGIN_LEFT,managedOptions.Margins.Left.ToString(NumberFormatInfo.InvariantInfo));

                        pageWidth += (managedOptions.Margins.Right + managedOptions.Margins.Left) * pointToMicron;
                        pageHeight += (managedOptions.Margins.Top + managedOptions.Margins.Bottom) * pointToMicron;
                    }
                }

                // Computed after the margin adjustment. A pageWidth of zero gives Infinity or NaN
                // rather than an exception, because this is double division.
                double aspect = pageHeight / pageWidth;
                info.Set(true, ABCChromeMessage.Field.URL,url);
                info.Set(true, ABCChromeMessage.Field.TIMEOUT, options.Timeout.ToString());
                info.Set(true, ABCChromeMessage.Field.BASE_URI, options.BaseURI);
                val = Convert.ToInt32(options.Media);
                info.Set(true, ABCChromeMessage.Field.MEDIA, val.ToString());
                info.Set(true, ABCChromeMessage.Field.GENERATE_TAGGED, (managedOptions.Tagged) ? "Y" : "N");
                info.Set(true, ABCChromeMessage.Field.GENERATE_OUTLINE, (managedOptions.Outline) ? "Y" : "N");
                val = Convert.ToInt32(options.RepaintDelay);
                info.Set(true, ABCChromeMessage.Field.REPAINT_DELAY, val.ToString());
                val = Convert.ToInt32(options.RepaintTimeout);
                info.Set(true, ABCChromeMessage.Field.REPAINT_TIMEOUT, val.ToString());
                val = Convert.ToInt32(options.AddForms);
                info.Set(true, ABCChromeMessage.Field.ADD_FORMS, val.ToString());
                val = Convert.ToInt32(options.AddTags);
                info.Set(true, ABCChromeMessage.Field.ADD_TAGS, val.ToString());
                // IDs and names are requested only when links are added too, and a null AddIDs or
                // AddNames counts as false.
                val = Convert.ToInt32((options.AddLinks && (options.AddIDs ?? false)));
                info.Set(true, ABCChromeMessage.Field.ADD_IDS, val.ToString());
                val = Convert.ToInt32((options.AddLinks && (options.AddNames ?? false)));
                info.Set(true, ABCChromeMessage.Field.ADD_NAMES, val.ToString());
                val = Convert.ToInt32(browserWidth);
                info.Set(true, ABCChromeMessage.Field.BROWSER_WIDTH, val.ToString());
                info.Set(true, ABCChromeMessage.Field.PAGE_WIDTH, pageWidth.ToString(NumberFormatInfo.InvariantInfo));
                info.Set(true, ABCChromeMessage.Field.PAGE_HEIGHT, pageHeight.ToString(NumberFormatInfo.InvariantInfo));
                info.Set(true, ABCChromeMessage.Field.ASPECT_RATIO, aspect.ToString(NumberFormatInfo.InvariantInfo));
                if (allPages)
                {
                    // Both templates are sent together if either is non-blank. A null or empty one
                    // passes through ConvertToHexString unchanged.
                    if ((string.IsNullOrWhiteSpace(managedOptions.Header) == false) || (string.IsNullOrWhiteSpace(managedOptions.Footer) == false))
                    {
                        info.Set(false, ABCChromeMessage.Field.HEADER_TEMPLATE, ConvertToHexString(managedOptions.Header));
                        info.Set(false, ABCChromeMessage.Field.FOOTER_TEMPLATE, ConvertToHexString(managedOptions.Footer));
                    }
                }
                info.Set(false, ABCChromeMessage.Field.LANDSCAPE, Convert.ToInt32(managedOptions.Landscape).ToString());
                info.Set(false, ABCChromeMessage.Field.PREFER_CSS_PAGE_SIZE, Convert.ToInt32(managedOptions.PreferCssPageSize).ToString());
                info.Set(true, ABCChromeMessage.Field.HIDE_BACKGROUND, Convert.ToInt32(options.HideBackground).ToString());
                info.Set(true, ABCChromeMessage.Field.DISABLE_WEB_SECURITY, Convert.ToInt32(options.DisableWebSecurity).ToString());
                info.Set(true, ABCChromeMessage.Field.IGNORE_CERT_ERRORS, Convert.ToInt32(options.IgnoreCertErrors).ToString());
                info.Set(true, ABCChromeMessage.Field.ALLOWED_SCHEMES, SchemeUtils.Normalize(managedOptions.AllowedSchemes));
                info.Set(true, ABCChromeMessage.Field.USE_SCRIPT, Convert.ToInt32(options.UseScript).ToString());
                // OnLoadScript and JsonPreferences must be non-null because Trim is called on
                // them. Each is flattened to one line and then hex-encoded.
                info.Set(false, ABCChromeMessage.Field.ON_LOAD_SCRIPT, ConvertToHexString(NewlinesIntoSingleLine(options.OnLoadScript.Trim())));
                info.Set(true, ABCChromeMessage.Field.INITIAL_WIDTH, options.InitialWidth.ToString());
                info.Set(false, ABCChromeMessage.Field.CHROME_PREFS_JSON, ConvertToHexString(NewlinesIntoSingleLine(options.JsonPreferences.Trim())));
                info.Set(false, ABCChromeMessage.Field.ACCESS_RULES, ConvertToHexString(fireShieldRules.ToString().Trim()));

                // The stopwatch starts before the send, so options.Timeout, compared with
                // ElapsedMilliseconds, covers the send, the first sleep and all the polling.
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                m_messenger.Send(info);
                Thread.Sleep(100); // first timeout is twice as long
                bool firstTimeout = false;

                // Replies are matched on the GUID that the request message carries.
                string guid = info.Get(ABCChromeMessage.Field.GUID);
                while (true)
                {
                    // A null from Receive means no reply for this GUID yet. The loop then checks
                    // process health, then the timeout, then sleeps 50 ms before polling again.
                    backInfo = m_messenger.Receive(guid);
                    if (backInfo != null)
                    {
                        // CheckResponse also records the path from each PROGRESS message in
                        // lastPDFPath, which the finally block uses for cleanup.
                        string cause = CheckResponse(backInfo, ref lastPDFPath);
                        if (cause != null) // validation error: treat as a comms failure and abort the worker
                        {
                            backInfo = null; // Ensure no attempt at message logging
                            result = new WebPageResult(cause);
                            break;
                        }
                        if (backInfo.Type == ABCChromeMessage.MsgType.PROGRESS) // not done yet: more to come
                        {
                            backInfo = null;
                            continue;
                        }
                        result = new WebPageResult();
                        // A success clears the stored stderr lines so they are not attached to a
                        // later error from this worker.
                        lock (m_stdErrorBuffer) m_stdErrorBuffer.Clear();
                        break;
                    }
                    if (IsOK == false)
                    {
                        // On the first pass firstTimeout is still false, so a process found dead
                        // straight away reports lost contact. From the second pass on it reports
                        // that communication could not start.
                        result = Error((!firstTimeout) ? "Lost contact with Chrome worker process." : "Could not start communication with Chrome worker process.");
                        break;
                    }

                    if (stopWatch.ElapsedMilliseconds > options.Timeout)
                    {

                        result = new WebPageResult("Chrome workload execution timed out.");
                        break;
                    }
                    firstTimeout = true;
                    Thread.Sleep(50);
                }
            }
            finally
            {
                ABCChromePool.Instance.DecRef();
                // cleanupPath comes from the kept reply, or from the request when no reply was
                // kept. If the recorded progress path differs, it is deleted and lastPDFPath takes
                // cleanupPath, which the caller owns on success. For example, a progress path and
                // a final path that are equal cause no deletion.
                string cleanupPath = (backInfo ?? info).Get(ABCChromeMessage.Field.PDF_PATH);
                if (lastPDFPath != cleanupPath) {if (lastPDFPath != null)TempFile.DeleteFile(lastPDFPath);lastPDFPath = cleanupPath;}// Delete any path generated (for incomplete operations) that were not returned to out caller - otherwise caller does delete
            }

            // backInfo is null on every error path out of the loop, so the local error is copied
            // into the request message for logging. Otherwise the worker's own ERROR field,
            // sanitized, replaces result.Error.
            if (backInfo == null)
            {
                Logger.Log("THREAD: {0}, ERROR RESULT: {1}",Thread.CurrentThread.ManagedThreadId,result.Error);
                backInfo = info;
                backInfo.Set(true,ABCChromeMessage.Field.ERROR,result.Error);
            }
            else
            {
                Logger.LogMessage("BACK MESSAGE",backInfo);
                result.Error = SanitizeError(backInfo.Get(ABCChromeMessage.Field.ERROR));
            }
            // Any error deletes the PDF. A result with ExitCode 104 is returned to the caller, and
            // every other error is thrown as an exception.
            if (string.IsNullOrEmpty(result.Error) == false)
            {
                if(string.IsNullOrEmpty(lastPDFPath)==false) TempFile.DeleteFile(lastPDFPath);
                if (result.ErrorIsDeterministic) return result;
                throw new Exception(result.Error);
            }
            WebPageResponse response = new WebPageResponse();
            response.PDFPath = lastPDFPath;
            response.ScriptReturnValue = backInfo.Get(ABCChromeMessage.Field.SCRIPT_RETVAL);
            string status = backInfo.Get(ABCChromeMessage.Field.HTTP_STATUS);
            // A status of 0 means the reply carried none. CheckResponse has already rejected any
            // status that does not parse.
            response.HTTPStatusCode = string.IsNullOrEmpty(status) ? 0 : ParseHttpStatus(status);
            response.ActualURL = backInfo.Get(ABCChromeMessage.Field.ACTUAL_URL);
            response.CEFLogFilePath = m_cefLogFilePath;
            result.Response = response;
            return result;
        }
        /// Validates the worker-supplied fields of a response before they are
        /// used. Returns an error description, or null when the message is
        /// well-formed and safe to act on.
        internal string CheckResponse(ABCChromeMessage msg, ref string progressPdfPath)
        {
            // Almost every rejection returns the same generic text. Only an oversized script value
            // gets its own message.
            if (msg.IsValid == false) return "Invalid or missing response message.";
            string pdfPath = msg.Get(ABCChromeMessage.Field.PDF_PATH);
            // A returned PDF path is later deleted, so it must lie in the
            // worker's own directory and must not change between messages.
            if (pdfPath.Length > 0)
            {
                if (IsOurPdfPath(pdfPath) == false) return "Invalid or missing response message.";
                if ((progressPdfPath != null) && (pdfPath != progressPdfPath))
                return "Invalid or missing response message.";
            }
            // A PROGRESS message must carry a PDF path, which is then remembered. Any later
            // message that carries a path must repeat it exactly.
            if (msg.Type == ABCChromeMessage.MsgType.PROGRESS)
            {
                if (pdfPath.Length == 0) return "Invalid or missing response message.";
                progressPdfPath = pdfPath;
                return null;
            }
            // The script value and the status are checked only on non-progress messages. For
            // example, a status of "404" passes, while "1000" or "-1" fails.
            if (msg.Get(ABCChromeMessage.Field.SCRIPT_RETVAL).Length > MaxScriptReturnLength) return "Script return value too large.";
            string status = msg.Get(ABCChromeMessage.Field.HTTP_STATUS);
            if ((status.Length > 0) && (ParseHttpStatus(status) < 0)) return "Invalid or missing response message.";
            return null;
        }
        /// true when path is fully qualified, its file name has the expected
        /// prefix and only letters, digits or '-' after it, it lies directly in
        /// the worker's directory, and it is neither a directory nor a reparse point.
        internal bool IsOurPdfPath(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path) || (Path.IsPathRooted(path) == false)) return false;
                string fullPath = Path.GetFullPath(path);
                string name = Path.GetFileName(fullPath);
                // The name must start with "ABC" and be longer than four characters. The loop then
                // accepts only ASCII letters, digits and '-', so a name with an extension such as
                // ".pdf" is rejected.
                if (name.Length <= 4 || name.StartsWith("ABC", StringComparison.Ordinal) == false) return false;
                for (int cnt = 4; cnt < name.Length; cnt++)
                {
                    char ch = name[cnt];
                    if ((ch >= '0') && (ch <= '9')) continue;
                    if ((ch >= 'a') && (ch <= 'z')) continue;
                    if ((ch >= 'A') && (ch <= 'Z')) continue;
                    if (ch == '-') continue;
                    return false;
                }
                char[] sep = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
                string dir = Path.GetDirectoryName(fullPath);
                string workerDir = Path.GetFullPath(Path.GetDirectoryName(m_commPath));
                // The comparison ignores case and trailing separators. The worker directory is the
                // one that holds the message file, so a file in a subfolder or a sibling folder is
                // rejected.
                if ((dir == null) || (string.Equals(dir.TrimEnd(sep), workerDir.TrimEnd(sep), StringComparison.OrdinalIgnoreCase) == false)) return false;
                FileAttributes attr;
                try
                {
                    attr = File.GetAttributes(fullPath);
                }
                catch (FileNotFoundException)
                {
                    // A file that does not exist is accepted.
                    return true;
                }
                // Rejecting directories and reparse points keeps the later deletion from acting on
                // a folder or a link.
                return (attr & (FileAttributes.Directory | FileAttributes.ReparsePoint)) == 0;
            }
            catch { return false; }
        }
        private static int ParseHttpStatus(string status)
        {
            int value;
            // NumberStyles.None accepts only digits, so "200" gives 200, while " 200", "+200" and
            // "1000" give -1.
            if (int.TryParse(status, NumberStyles.None, CultureInfo.InvariantCulture, out value) == false) return -1;
            return (value <= 999) ? value : -1;
        }
        internal static string SanitizeError(string error)
        {
            // Output is capped at 4096 characters plus "...". Control characters and U+2028/U+2029
            // become spaces, so "a\nb" becomes "a b".
            if (string.IsNullOrEmpty(error)) return error;
            StringBuilder sb = new StringBuilder(Math.Min(error.Length, MaxErrorLength) + 3);
            foreach (char ch in error)
            {
                if (sb.Length >= MaxErrorLength)
                {
                    if (char.IsHighSurrogate(sb[sb.Length - 1])) sb.Length--;// Never split a surrogate pair
                    sb.Append("...");
                    break;
                }
                sb.Append((char.IsControl(ch) || (ch == '\u2028') || (ch == '\u2029')) ? ' ' : ch);// Strip anything that could forge a log line before it reaches the logging callback.
            }
            return sb.ToString();
        }
        public static string GetFireShieldRules(bool enabled, HtmlEngine engine, string url, string log, HtmlFireShieldOptions options, string chromeDir, string cefLogFilePath, string tempDir)
        {
            // Rules are built in this order: the pre-core rules with the access log path, the CEF
            // log file, the file URL, a temp and Chrome directory rule for Chrome145 and later
            // engines, then the post-core rules. Temp-dir expansion runs before the {TempDir} and
            // {ChromeDir} placeholders are replaced.
            if (enabled == false) return string.Empty;

            StringBuilder sb = new StringBuilder();
            options.GetPreCoreRules(sb, log);

            Add(sb, cefLogFilePath); // Allow access to CEF log file, regardless of settings
            AddUrlRule(sb, url); // Allow access to the chosen file URL

            if (engine >= HtmlEngine.Chrome145) Add(sb, @"file_p_resource[({TempDir}|{ChromeDir}{SEP}...)");

            HtmlFireShieldOptions.OptionalOptions optionalOptions = new HtmlFireShieldOptions.OptionalOptions();
            optionalOptions.TempDir = tempDir;
            options.GetPostCoreRules(sb, optionalOptions);

            HtmlFireShieldOptions.ExpandTempDirsInFireShieldRules(sb);
            return sb.Replace(@"{TempDir}", tempDir).Replace(@"{ChromeDir}", chromeDir).ToString();
        }
        private static void AddUrlRule(StringBuilder sb, string url)
        {
            if (string.IsNullOrWhiteSpace(url)) return;
            string path = url;
            if (path.StartsWith ("file:///")) path = url.Substring(8);
            else if (path.StartsWith ("file://")) path = url.Substring(7);
            else return;
            path = path.Replace('/','\\');
            Add(sb, path);
            string unescaped = HttpUtils.UrlDecode(path);
            if (path != unescaped) Add(sb, unescaped);
        }
        private static void Add(StringBuilder sb, string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return;
            // Get directory path of the URL
            var parentDir = Path.GetDirectoryName(path);
            // On Windows a file at a drive root such as C:\x.html has the parent C:\, so its rule
            // is written "READ-FILE (C:\x.html\)".
            bool withTrailingSlash = parentDir != null && parentDir.EndsWith(Path.DirectorySeparatorChar.ToString());

            sb.AppendLine(withTrailingSlash ? @"READ-FILE (" + path + @"\)" : @"READ-FILE (" + path + @")" );
        }
        private WebPageResult Error(string message)
        {
            // Waits up to 500 ms for the stderr collector to finish, so lines written just before
            // exit can be included. It then combines the message, the merged stderr text and the
            // exit code.
            Thread thread = m_stdErrorThread;
            if (thread != null) thread.Join(500);
            string errors = MergeErrors(m_stdErrorBuffer);
            WebPageResult result = new WebPageResult();
            uint code = exitCode();
            result.ExitCode = code;
            // A zero code, meaning no process, a process still running or a clean exit, adds no
            // code text.
            if (code == 0)
            {
                result.Error = (errors == null) ? message : message + " " + errors;
                return result;
            }
            StringBuilder sb = new StringBuilder(message);
            sb.Append(' ');
            if (errors != null) sb.Append(errors).Append(' ');
            string codeName = Utilities.ExitCodeToError(code);
            // An unnamed code is shown as a number. A name such as "ABC_DEF" becomes "Abc def",
            // with underscores turned into spaces and only the first letter upper case.
            if (codeName == null) sb.AppendFormat("Exit code {0}", code);
            else if (codeName.Length > 0)
            {
                char ch = codeName[0];
                sb.Append((ch == '_') ? ' ' : char.ToUpperInvariant(ch));
                for (int cnt = 1; cnt < codeName.Length; cnt++)
                {
                    ch = codeName[cnt];
                    sb.Append((ch == '_') ? ' ' : char.ToLowerInvariant(ch));
                }
            }
            sb.Append('.');
            result.Error = sb.ToString();
            return result;
        }

        private Thread ErrorCollector(IProcess proc, CircularList<string> errors)
        {
            Stream stderrStream = null;
            // Returns null when stderr is not redirected. Otherwise reading runs on a background
            // thread, so it does not keep the host process alive, and any exception it throws is
            // discarded.
            try { stderrStream = proc?.StandardError?.BaseStream; } catch (InvalidOperationException) { } // stderr not redirected - nothing to collect

            if (stderrStream == null) return null;

            Thread collectorThread = new Thread(delegate ()
            {
                try { ErrorCollector(stderrStream,errors); } catch { }
            });
            collectorThread.IsBackground = true;
            collectorThread.Name = "ABCChrome synchronous stderr error collection thread";
            collectorThread.Start();
            return collectorThread;
        }
        private uint exitCode()
        {
            if (m_process == null) return 0;// Not started up yet
            if (m_process.HasExited == false) return 0;// Not finished yet
            return (uint)m_process.ExitCode;
        }
        internal static void ErrorCollector(Stream stream, CircularList<string> errors)
        {
            // Reads stderr in 4096-byte chunks until the stream ends or a read fails. CR or LF
            // ends a line, and bytes past 1000 in one line are dropped. The partial last line is
            // flushed after the loop.
            byte[] buffer = new byte[MaxErrorLength];
            List<byte> line = new List<byte>();
            try
            {
                while (true)
                {
                    int cnt = stream.Read(buffer, 0, buffer.Length);
                    if (cnt <= 0) break;
                    for (int pos = 0; pos < cnt; pos++)
                    {
                        byte ch = buffer[pos];
                        if (ch == '\n' || ch == '\r') ErrorLineFlush(line, errors);
                        else if (line.Count < 1000) line.Add(ch);
                    }
                }
            }
            catch { }
            ErrorLineFlush(line, errors);
        }
        internal static void ErrorLineFlush(List<byte> line, CircularList<string> errors)
        {
            if (line.Count == 0) return;
            // The bytes are decoded as ASCII, so non-ASCII bytes become '?'. Each trimmed,
            // non-blank line is stored with a trailing newline under the buffer lock.
            string str = Encoding.ASCII.GetString(line.ToArray()).Trim();
            line.Clear();
            if (str.Length > 0) lock (errors) errors.Add(str.EndsWith(Environment.NewLine)?str:str+Environment.NewLine);
        }
        private static string MergeErrors(CircularList<string> errors)
        {
            // Picks one line: the first WRN line wins outright, then the earliest ERR line, then
            // the earliest line not starting with NaClIPC. NFO lines are never chosen, and the
            // result is cut to 300 characters plus "...".
            lock (errors)
            {
                string result = null;
                string fallback = null;
                string last = null;
                for(int cnt= 0; cnt < errors.Count;cnt++)
                {
                    string val = errors[cnt];
                    if (val.IndexOf("[NFO:", StringComparison.Ordinal) >= 0) continue;// Ignore NFO
                    if (val.IndexOf("[WRN:", StringComparison.Ordinal) >= 0) {result = val;break;}// Prioritize WRN
                    if (val.IndexOf("[ERR:", StringComparison.Ordinal) >= 0) {if (fallback == null) fallback = val;continue;}// Next priority and prioritize earlier one
                    if ((last == null) && (val.StartsWith("NaClIPC",StringComparison.Ordinal) ==  false)) last = val;
                }
                if (result == null) result = fallback ?? last;
                if ((result != null) && (result.Length > 300)) result = result.Substring(0,300) + "...";// Cap the size returned
                return result;
            }
        }

        public struct WebPageResult
        {
            public WebPageResponse Response;
            public uint ExitCode;
            public string Error;

            public WebPageResult(string err)
            {
                Response = null;
                ExitCode = 0;
                Error = err;
            }

            /// <summary>
            /// Only exit code 104 counts as deterministic, which makes AddImageURL return the error
            /// instead of throwing.
            /// </summary>
            public bool ErrorIsDeterministic { get { return ExitCode == 104; } }
        }
    }
}
