/*
 * Collects the settings for launching a process, optionally under other credentials. It starts the
 * process either directly through Process or through a client of the launcher service.
 * NeedsService chooses the route, and Start returns an IProcess either way.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace WebAlvetor.TaskGarden.Core {
    /// <summary>
    /// A mutable value type: fields are set after construction and Start reads them. A copy taken
    /// before the fields are set will not see later changes.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct ProcessStarter {
        public string        UserName;
        public string        Domain;
        public SecureString	 Password;
        public bool          LoadUserProfile;
        public string        FileName;
        public string        Args;
        public string        WorkingDir;
        public bool          RedirectStandardInput;
        public bool          RedirectStandardOutput;
        public bool          RedirectStandardError;
        public bool          Liberate;

        public ProcessStarter(string fileName) {
            UserName               = null;
            Domain                 = null;
            Password               = null;
            LoadUserProfile        = false;
            FileName               = fileName;
            Args                   = null;
            WorkingDir             = null;
            RedirectStandardInput  = false;
            RedirectStandardOutput = false;
            RedirectStandardError  = false;
            // Liberate defaults to true; it is passed both to ClassicAspLiberator.Run and to
            // SimpleProcess.
            Liberate               = true;
        }

        /// <summary>
        /// When set, every launch goes through the service.
        /// </summary>
        static internal bool sAlwaysUseService;

        /// <summary>
        /// The service route is used when forced, or when a user name is given and this process
        /// runs in session 0. If the session id cannot be read, the direct route is used.
        /// </summary>
        public static bool NeedsService(string userName) {
            if (sAlwaysUseService) return true;

            if (!string.IsNullOrEmpty(userName)) {
                try {
                    return Process.GetCurrentProcess().SessionId == 0;
                } catch {
                }
            }

            return false;
        }

        /// <summary>
        /// The service route requires the launcher service to be running and hands it the
        /// credentials and paths; the client is disposed after LaunchAsUser returns. The direct
        /// route wraps the started Process.
        /// </summary>
        public IProcess Start(BasicFormatter formatter, bool useService) {
            if (useService) {
                if (!Launcher.ServiceCore.IsRunning) throw new CoreException(am.bkh(-421364666)); // service is not running
                using (Launcher.Client kernel = Launcher.ServiceCore.MakeClient(formatter)) {
                    return kernel.LaunchAsUser(UserName, Domain, Password, LoadUserProfile, FileName, Args, WorkingDir);
                }
            } else {
                return new SimpleProcess(StartProcess(), Liberate);
            }
        }

        private Process StartProcess() {
            Process proc = null;
            bool started;
            try {
                proc = new Process();
                // Lets the Process raise its Exited event.
                proc.EnableRaisingEvents = true;

                var si = proc.StartInfo;

                // UseShellExecute must be false for the UserName and Password credentials and for
                // stream redirection to take effect.
                si.UseShellExecute = false;

                si.UserName          = UserName;
                si.Domain            = Domain;
                si.Password          = Password;
                si.LoadUserProfile   = LoadUserProfile;
                si.FileName          = FileName;
                si.Arguments         = Args;
                si.WorkingDirectory  = WorkingDir;
                si.RedirectStandardInput  = RedirectStandardInput;
                si.RedirectStandardOutput = RedirectStandardOutput;
                si.RedirectStandardError  = RedirectStandardError;

                // This seems counter-intuitive, but watchdog is started after certain timeout elapses, so we need to start the process on the same thread
                started = ClassicAspLiberator.Run(proc.Start, ApartmentState.Unknown, Liberate);
            } catch (Win32Exception wex) {
                // On failure the partly built Process is disposed before anything is thrown.
                proc?.Dispose();

                // Native error 5, access denied, with a user name set is rewrapped as a
                // CoreException naming the file and the user.
                if (wex.NativeErrorCode == 5 && !string.IsNullOrEmpty(UserName)) {
                    throw new CoreException(am.bkh(-421364257) + FileName + am.bkh(-421364446) + UserName + am.bkh(-420780101), wex);
                }

                throw;  // preserve trace
            } catch (Exception ex) {
                proc?.Dispose();

                // If a working directory was set and the message contains one particular text, the
                // failure is rethrown with that directory added, passing on the inner exception.
                if (proc != null && !string.IsNullOrEmpty(WorkingDir) && ex.Message.Contains(am.bkh(-421364464)))
                {
                    throw new CoreException(ex.Message + am.bkh(-421364364) + WorkingDir + am.bkh(-420780101), ex.InnerException);
                }
                throw; // preserve trace
            }

            // A false result from Run means the process did not start, so it is disposed and
            // reported as a failure.
            if (!started) {
                proc.Dispose();
                throw new CoreException(am.bkh(-421364400)); // failed to start local process
            }

            return proc;
        }
    }
}
