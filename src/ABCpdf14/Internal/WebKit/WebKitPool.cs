/*
 * Hands out WebKitWorker instances up to a configured limit, tracks the FireShieldProcess behind
 * each worker, and finds the wkhtmltopdf executable on disk. A single static Instance owns the
 * worker dictionary, and every access to that dictionary is made under the static _sync lock. A
 * worker enters through GetWorker with no process, RegisterProcess attaches its process, and
 * Deregister removes the worker and waits for or kills that process. The executable search runs
 * through a fixed series of stages and keeps the first path it finds for later calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Security.Policy;
using System.Text;
using System.Threading;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal.FireShield;
using WebAlvetor.ABCpdf14.Internal.WebKit;
using WebAlvetor.TaskGarden.Core;
using Microsoft.Win32;

namespace WebAlvetor.ABCpdf14.Internal.WebKit
{
    class WebKitPool
    {
        /// <summary>
        /// Maps each current worker to its process; the value stays null until RegisterProcess runs
        /// for that worker.
        /// </summary>
        private Dictionary<WebKitWorker, FireShieldProcess> _workers = new Dictionary<WebKitWorker, FireShieldProcess>();

        private bool _PoolHasStarted;

        public bool PoolHasStarted { get { lock(_sync) { return this._PoolHasStarted; } } }

        private int _MaxProcesses;

        private WebKitPool()
        {
            // Read once at construction; if the limit is zero or less, GetWorker never returns.
            _MaxProcesses = NSettings.GetPrefInt("Precache.Processes");
        }

        readonly static object _sync = new object();
        public readonly static WebKitPool Instance = new WebKitPool();

        public static bool StartPool()
        {
            return true;
        }

        

        public int MaxProcesses { 
            get
            {
                return this._MaxProcesses;
            }
            set
            {
                // Written atomically; GetWorker reads the limit under _sync on every retry, so
                // raising it lets callers that are waiting go through.
                Interlocked.Exchange(ref this._MaxProcesses, value);
            }
        }

        /// <summary>
        /// Blocks until the pool holds fewer than MaxProcesses workers, then adds a new worker with
        /// a null process and marks the pool as started.
        /// </summary>
        public WebKitWorker GetWorker(NHtmlOptions options, HtmlManagedOptions managedOptions, HtmlFireShieldOptions fsOptions)
        {
            while (true)
            {
                lock (_sync)
                {
                    if (_workers.Count < _MaxProcesses)
                    {
                        var worker = new WebKitWorker(options, options.BrowserWidth, managedOptions);
                        this._workers.Add(worker, null);
                        this._PoolHasStarted = true;
                        return (worker);
                    }
                }

                // Sleeping outside the lock lets Deregister free a slot between retries.
                Thread.Sleep(200);
            }
        }

        public int WorkerCount
        {
            get
            {
                lock (_sync)
                {
                    return _workers == null ? 0 : _workers.Count;
                }
            }
        }

        /// <summary>
        /// Records the process only for workers still in the dictionary, so a worker that was
        /// already deregistered is not added back.
        /// </summary>
        public void RegisterProcess(WebKitWorker worker)
        {
            lock (_sync)
            {
                //if the worker hasn't been deregistered
                if (_workers.ContainsKey(worker))
                {
                    _workers[worker] = worker.Process;
                }
            }
        }

        /// <summary>
        /// Returns true once the worker is removed and Terminate has run, even when no process had
        /// been registered. Returns false for a worker not in the pool, or if any step throws.
        /// </summary>
        public bool Deregister(WebKitWorker worker)
        {
            try
            {
                lock(_sync)
                {
                    if (_workers.ContainsKey(worker))
                    {
                        try
                        {
                            var fsProcess = _workers[worker];
                            _workers.Remove(worker);
                            // Terminate runs while the lock is held, so other pool calls wait
                            // until it finishes, which can take about two seconds.
                            Terminate(fsProcess);
                            return (true);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }

            return (false);
        }

        /// <summary>
        /// Terminates every recorded process and returns the number of entries visited, including
        /// entries with no process; the entries themselves stay in the dictionary.
        /// </summary>
        public static int TerminateWorkers()
        {
            int count = 0;

            lock (_sync)
            {
                foreach (var pair in Instance._workers)
                {
                    Terminate(pair.Value);
                    count++;
                }
            }

            return (count);
        }

        /// <summary>
        /// Polls the process every 200 ms while it is alive. After ten polls, about two seconds, it
        /// calls Terminate(1) and stops; if that call throws, the loop sleeps and tries again on
        /// each later pass. A null process and any exception are ignored.
        /// </summary>
        public static void Terminate(FireShieldProcess process)
        {
            if (process != null)
            {
                try
                {
                    if (process.IsAlive)
                    {
                        var i = 0;

                        while (process.IsAlive)
                        {
                            if (i >= 10)
                            {
                                try
                                {
                                    process.Terminate(1);
                                    break;
                                }                                
                                catch
                                {
                                }
                            }

                            Thread.Sleep(200);
                            i++;
                        }
                    }
                }
                catch
                {
                }
            }
        }


        #region file locations
        /// <summary>
        /// Both paths are cached after the first lookup; null means no lookup has finished yet.
        /// </summary>
        static string _WkHtmlToPdfPath;
        static string _FileShieldDllPath;

        public static string GetWkHtmlToPdfPath()
        {
            if (_WkHtmlToPdfPath == null)
            {
                var path = getWkHtmlToPdfOrDefault();
                // The barrier orders the finished search before the field is published; callers
                // that arrive together before the first lookup completes may each run the search.
                Thread.MemoryBarrier();
                _WkHtmlToPdfPath = path;
            }
            return (_WkHtmlToPdfPath);
        }

        public static string GetFireShieldDllPath()
        {
            if (_FileShieldDllPath == null)
            {
                // Runs a new search and puts a fixed DLL name in the folder of the executable it
                // finds.
                var path = Path.Combine(Path.GetDirectoryName(getWkHtmlToPdfOrDefault()), "A12_FileShield.dll");
                Thread.MemoryBarrier();
                _FileShieldDllPath = path;
            }
            return (_FileShieldDllPath);
        }

        #region Find wkhtmltopdf.exe

        /// <summary>
        /// Prefers the local path from the escaped code base and falls back to Assembly.Location
        /// only when that path does not name an existing file.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        [FileIOPermission(SecurityAction.Assert, AllFiles = FileIOPermissionAccess.PathDiscovery)]
        private static string getAssemblyFileLocation()
        {
            // This location method is not compatible with partially trusted libraries.
            var asm = Assembly.GetAssembly(typeof(WebKitPool));
            var uri = new Uri(asm.EscapedCodeBase);
            if (!FileUtils.FileExists(uri.LocalPath))
            {
                // Using LocalPath (above) is prefered for ".dll"'s as it cleans the path of unsavory characters such as '#'
                return asm.Location; // the safe version
            }
            return uri.LocalPath;
        }

        /// <summary>
        /// Throws PDFException when every search stage misses. If the
        /// Precache.TraceWkhtmltopdfSearch preference is nonzero, the message also lists each path
        /// that was tried.
        /// </summary>
        private static string getWkHtmlToPdfOrDefault()
        {
            var assemblyFileLocation = getAssemblyFileLocation();


            var searchLocations = new List<string>();

            // The configured path is tested as a complete file path in stage 2, without the folder
            // and file name being appended.
            var settingsPath = getFullPath(NSettings.GetPrefString("Precache.WkHtmlToPdfPath"));
            var searchResult = FindWkHtmlToPdfInArray("wkhtmltopdf.exe", "wkhtmltopdf", assemblyFileLocation, settingsPath, searchLocations);
            if (searchResult == null)
            {
                var tracing = NSettings.GetPrefInt("Precache.TraceWkhtmltopdfSearch") != 0;
                var searched = tracing ? "\n" + string.Join(",\n", searchLocations) + "\n" : string.Empty;
                throw PDFException.Create("Please install wkhtmltopdf.exe and reload this page. For more information, see https://help.example/pdf/BuildHelper.html" + searched);
            }
            return (searchResult);
        }

        /// <summary>
        /// Null or empty input is returned unchanged, so the search's IsNullOrEmpty check skips
        /// that stage.
        /// </summary>
        private static string getFullPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            return XPath.GetFullPath(path);
        }

        /// <summary>
        /// Tests candidate paths one stage at a time and returns the first that exists. Stages 0 to
        /// 6 are fixed places; stage 7 takes the first PATH entry and each later stage takes the
        /// next one, and null is returned once PATH runs out. Except in stage 2, exeFolder and
        /// exeName are appended to each folder, giving dir\wkhtmltopdf\wkhtmltopdf.exe.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        [FileIOPermission(SecurityAction.Assert, AllFiles = FileIOPermissionAccess.PathDiscovery)]
        private static string FindWkHtmlToPdfInArray(string exeName, string exeFolder, string assemblyFileLocation, string settingsPath, List<string> searchLocations)
        {
            StringBuilder tempStringBuilder = null;

            string currentSearchDir, envPath = null;
            string wkhtmltopdfWithEXE;

            string retVal = null;
            int currentPosInEnv = 0;
            int nextPosInEnv;

            for (int searchStage = 0; retVal == null; ++searchStage)
            {
                bool usingEnv = false;
                bool skipRelativePathCheck = false;
                
                switch(searchStage)
                {
                    case 0: // settingsValue
                        currentSearchDir = getFullPath(NSettings.GetPrefString("Precache.WkHtmlToPdfFolder"));
                        break;

                    case 1: // calling assembly location
                        currentSearchDir = Path.GetDirectoryName(assemblyFileLocation);
                        break;

                    case 2: // configured path
                        // Path.Combine with one argument returns it unchanged, so this stage tests
                        // settingsPath itself as the executable.
                        currentSearchDir = string.IsNullOrEmpty(settingsPath) ? null : Path.Combine(settingsPath);
                        skipRelativePathCheck = true;
                        break;

                    case 3: // current directory
                        currentSearchDir = Environment.CurrentDirectory;
                        break;

                    case 4: // system folder (x86)
                        currentSearchDir = SafePInvoke.SHGetFolderPath(SafePInvoke.CSIDL.SystemX86, IntPtr.Zero, ref tempStringBuilder);
                        break;

                    case 5: // windows folder
                        currentSearchDir = SafePInvoke.SHGetFolderPath(SafePInvoke.CSIDL.Windows, IntPtr.Zero, ref tempStringBuilder);
                        break;

                    case 6: // walk up directories looking for a bin folder
                        {
                            currentSearchDir = null;

                            // Walks up from the application base directory to the first ancestor
                            // that contains a bin folder, then looks under that ancestor at
                            // wkhtmltopdf\wkhtmltopdf\bin\win64. If no ancestor qualifies, the
                            // stage is skipped.
                            var info = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                            while (info != null)
                            {
                                if (Directory.Exists(Path.Combine(info.FullName, "bin")))
                                {
                                    var combined = "wkhtmltopdf\\wkhtmltopdf\\bin\\win64";
                                    currentSearchDir = Path.GetFullPath(Path.Combine(info.FullName, combined));
                                    break;
                                }
                                info = info.Parent;
                            }
                        }
                        break;

                    case 7: // first entry of the PATH environment value
                        currentSearchDir = null;
                        envPath = SafeUtils.GetEnvironmentVariable("PATH");
                        if (envPath != null)
                        {
                            // For example, with PATH set to C:\a;C:\b, this stage yields C:\a and
                            // sets the cursor to 5. The next stage yields C:\b and moves the
                            // cursor to 9, and the stage after that returns null. A PATH with no
                            // separator is used whole, and the search ends at the next stage.
                            currentPosInEnv = envPath.IndexOf(Path.PathSeparator); //like a semicolon
                            if (currentPosInEnv < 0)
                            {
                                currentPosInEnv = envPath.Length;
                                currentSearchDir = envPath;
                            }
                            else
                            {
                                currentSearchDir = envPath.Substring(0, currentPosInEnv);
                                currentPosInEnv++;
                            }

                            usingEnv = true;
                        }
                        break;

                    default:

                        // A missing PATH or a cursor at the end of PATH ends the search with null.
                        if (envPath == null || currentPosInEnv >= envPath.Length)
                        {
                            return null;
                        }

                        nextPosInEnv = envPath.IndexOf(Path.PathSeparator, currentPosInEnv);

                        if (nextPosInEnv < 0)
                        {
                            currentSearchDir = envPath.Substring(currentPosInEnv);
                            currentPosInEnv = envPath.Length;
                        }
                        else
                        {
                            currentSearchDir = envPath.Substring(currentPosInEnv, nextPosInEnv - currentPosInEnv);
                            currentPosInEnv = nextPosInEnv + 1;
                        }
                        break;
                }

                // Empty folders are skipped, including an empty PATH entry such as the one between
                // two adjacent separators.
                if(string.IsNullOrEmpty(currentSearchDir))
                {
                    continue;
                }

                if (usingEnv)
                {
                    // Only PATH entries are passed through getFullPath at this point.
                    currentSearchDir = getFullPath(currentSearchDir);
                }

                if (skipRelativePathCheck)
                {
                    wkhtmltopdfWithEXE = currentSearchDir;
                }
                else
                {
                    currentSearchDir = Path.Combine(currentSearchDir, exeFolder);
                    wkhtmltopdfWithEXE = Path.Combine(currentSearchDir, exeName);
                }

                // Records every tested path for the trace message, whether or not a file exists
                // there.
                if (searchLocations != null)
                {
                    searchLocations.Add(wkhtmltopdfWithEXE);
                }

                if (FileUtils.FileExists(wkhtmltopdfWithEXE))
                {
                    return wkhtmltopdfWithEXE;
                }
            }

            //exiting early from loop above is the only way to exit this function.
            throw new InvalidOperationException("Unexpected Loop-Exit (FindWkHtmlToPdfInArray)");
        }

        /// <summary>
        /// Reads a string value from a subkey of the given hive. Returns null when the value is
        /// absent or is not a string, and an empty string when the subkey is missing or any step
        /// throws.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        [RegistryPermission(SecurityAction.Assert, Read="Computer\\HKEY_LOCAL_MACHINE\\SOFTWARE\\wkhtmltopdf")]
        private static string FindWkHtmlToPdfPathInInstallRegistry(RegistryHive softwareBasedHive, string registrySubkey, string registryValue)
        {
            try
            {
                using (RegistryKey softwareHive = RegistryKey.OpenBaseKey(softwareBasedHive, RegistryView.Default))
                {
                    RegistryKey wkHtmlToPdfRegistrySubKey = softwareHive == null? null : softwareHive.OpenSubKey(registrySubkey);
                    if (wkHtmlToPdfRegistrySubKey != null)
                    {
                        return (wkHtmlToPdfRegistrySubKey.GetValue(registryValue) as string);
                    }
                }
            }
            catch
            {
            }

            return string.Empty;
        }
        #endregion
        #endregion
    }

}
