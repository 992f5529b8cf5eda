/*
 * Runs one wkhtmltopdf conversion per worker. The constructor builds a WebKitTask whose FireShield
 * log and PDF output paths are new GUID-named files in a temp directory shared by all workers.
 * AddImageURL then checks the executable, sets the page size and target URL, and builds the
 * command line. It starts a FireShieldProcess registered with WebKitPool and blocks until the
 * process ends, returning a WebPageResponse. Dispose and the finalizer both ask WebKitPool to
 * terminate whatever process this worker holds.
 */
using System;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf14.Internal.Chrome;
using WebAlvetor.ABCpdf14.Internal.FireShield;

namespace WebAlvetor.ABCpdf14.Internal.WebKit
{
    internal sealed class WebKitWorker : IDisposable
    {
        #region Creation

        public WebKitWorker(NHtmlOptions options, int browserWidth, HtmlManagedOptions managedOptions)
        {
            // The ".log" path becomes the task's FShieldLogPath, which GetFireShieldRules passes
            // to the rule builder and which the FShieldLogPath property exposes.
            task = new WebKitTask(options, browserWidth, managedOptions.FireShield, GetTempFilePath(".log"));
            task.OutputFilepath = GetTempFilePath(".pdf");
        }

        #endregion
        #region Private Members

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly WebKitTask task;

        #endregion

        #region Public Members

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static readonly object tempDirLock = new object();
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        static TempDirectory tempDir = null;
        public WebAlvetor.ABCpdf14.Internal.FireShield.FireShieldProcess Process
        {
            get
            {
                return process;
            }
        }
        void SetProcess(WebAlvetor.ABCpdf14.Internal.FireShield.FireShieldProcess value)
        {
            process = value;
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private WebAlvetor.ABCpdf14.Internal.FireShield.FireShieldProcess process;
        /// <summary>
        /// Created on first use under tempDirLock, so concurrent workers get the same instance;
        /// GetFireShieldRules also substitutes this path into the FireShield rules.
        /// </summary>
        public static TempDirectory TempDir
        {
            get
            {
                lock (tempDirLock)
                {
                    if (tempDir == null)
                        tempDir = new TempDirectory(@"html_as_pdf"){AllowsDelay = true};
                    return tempDir;
                }
            }
        }

        /// <summary>
        /// The extension is appended as given, so it must include its dot: ".pdf" yields
        /// "&lt;guid&gt;.pdf" inside TempDir.
        /// </summary>
        public static string GetTempFilePath(string ext)
        {
            string format = "{0}{1}";
            return Path.Combine(TempDir.Path, string.Format(format, Guid.NewGuid(), ext));
        }

        /// <summary>
        /// Any exception from the write is replaced by a plain Exception naming the path.
        /// </summary>
        public static string SaveHtmlToTempFile(string html)
        {
            string path = GetTempFilePath(".html");
            bool saved = true;
            try
            {
                System.IO.File.WriteAllText(path, html);
            }
            catch
            {
                saved = false;
            }
            if (!saved)
                throw new Exception("Failed to create temp file (" + path + ") for Chrome conversion tasklet");
            return path;
        }

        public string FShieldLogPath
        {
            get { return task?.FShieldLogPath; }
        }

        void CheckFiles(string exePath, string fShieldDllPath)
        {
            // Integrity checks run only when the FileCheckerVersion preference is 0, but the
            // executable's existence is always required; the FireShield DLL is checked only when
            // both checking and FireShield are enabled.
            bool check = NSettings.GetPrefInt("FileCheckerVersion") == 0;
            string owner = "ABCpdf.dll";

            if (!File.Exists(exePath))
                throw new Exception("The file WebKit/wkhtmltopdf.exe must be in the same directory as ABCpdf for Web Page to PDF operations");

            if (check)
            {
                FileChecker.CheckFile(exePath, 0, 0, 0, 1260, owner, -1);

                if (task.FireShieldEnabled)
                {
                    if (!File.Exists(fShieldDllPath))
                        throw new Exception("The file WebKit/FireShield.dll must be in the same directory as ABCpdf for Windows 7/8 Web Page to PDF operations");

                    if (check)
                        FileChecker.CheckFile(fShieldDllPath, 0, 0, 0, 3001, owner, -1);
                }
            }
        }

        /// <summary>
        /// Assembles the wkhtmltopdf arguments and runs the process,
        /// blocking until it has finished or timed out.
        /// </summary>
        public WebPageResponse AddImageURL(string url, double width, double height)
        {
            var exePath = WebKitPool.GetWkHtmlToPdfPath();
            var fShieldDllPath = WebKitPool.GetFireShieldDllPath();
            try
            {
                CheckFiles(exePath, fShieldDllPath);

                // Sizes are rounded and divided by 1000 to give inches, e.g. width 8500.4 becomes
                // 8500 and then "8.50in".
                task.SetAspectRatio(width, height);
                task.UrlOrFilepath = url;
                // The output path goes last, after the URL and all local options.
                string args = task.GetCommandlineArgs() + ' ' + WebKitTask.QuoteArgument(task.OutputFilepath);
                log.AppendLine("wkHTMLtoPDF worker.AddImageURL: " + task.UrlOrFilepath);
                log.AppendLine(args);
                SetProcess(new WebAlvetor.ABCpdf14.Internal.FireShield.FireShieldProcess(exePath, args, Path.GetDirectoryName(exePath), fShieldDllPath));
                // Registered before Start so the pool can see and terminate the running process;
                // the finally block deregisters it whether or not the run succeeded.
                WebKitPool.Instance.RegisterProcess(this);
                if (task.FireShieldEnabled)
                {
                    Process.Rules = task.GetFireShieldRules();
                }
                Process.Flags = 0x0A000000;
                // Task.Timeout is in milliseconds, taken from the options, defaulting to 20000.
                Process.Timeout = TimeSpan.FromMilliseconds(task.Timeout);
                var webPageResponse = new WebPageResponse();
                webPageResponse.ActualURL = url;
                // This method never fills ScriptReturnValue or HTTPStatusCode after this, so
                // callers always see empty and -1.
                webPageResponse.ScriptReturnValue = String.Empty;
                webPageResponse.PDFPath = null;
                webPageResponse.HTTPStatusCode = -1;
                webPageResponse.Results = Process.Start();
                // PDFPath stays null when no output file exists; an empty file instead throws,
                // which is logged and rethrown below.
                if (System.IO.File.Exists(task.OutputFilepath)) // wkHTMLtoPDF deletes failed outputs
                {
                    var fi = new System.IO.FileInfo(task.OutputFilepath);
                    if (fi.Length <= 0)
                        throw new Exception("wkHTMLtoPDF produced an empty file. This can happen when a resource is inaccessible.");

                    webPageResponse.PDFPath = task.OutputFilepath;
                }
                return webPageResponse;
            }
            catch(Exception ex)
            {
                log.AppendLine(string.Format("wkHTMLtoPDF worker.AddImageURL failed with: {0}", ex));
                // A bare throw keeps the original stack trace after the failure is recorded in the
                // worker's log.
                throw;
            }
            finally
            {
                Cleanup();
                // A failed deregistration is only logged, so it never hides the result or an
                // exception already in flight.
                if (!WebKitPool.Instance.Deregister(this))
                    log.AppendLine("wkHTMLtoPDF worker.AddImageURL failed to deregister.");
                Finish();
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        readonly StringBuilder log = new StringBuilder();

        void Finish() { }

        #endregion

        #region Finalization
        /// <summary>
        /// Terminates the process even if Dispose was never called.
        /// </summary>
        ~WebKitWorker() // Our class has native resources which the GC knows nothing about. This forces cleanup.
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer would only repeat the termination, so it is
            // suppressed.
            System.GC.SuppressFinalize(this);
        }

        void Dispose(bool disposing)
        {
            // Both the Dispose and finalizer paths do the same work; the disposing flag is not
            // consulted.
            TerminateProcess();
            System.GC.KeepAlive(this);
        }

        void TerminateProcess()
        {
            try
            {
                // Exceptions from termination are swallowed so neither Dispose nor the finalizer
                // throws from here.
                WebKitPool.Terminate(Process);
            }
            catch
            {
            }
        }

        void Cleanup()
        {}

        #endregion
    }
}
