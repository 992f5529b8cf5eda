/*
 * Appends formatted lines to a log file, doing nothing while no path is set.
 */
namespace WebAlvetor.ABCpdf12.Internal.Chrome
{
    using System;
    using System.IO;

    internal class Logger
    {

        static String path;
        static int LogCount;
        public Logger()
        {
        }

        /// <summary>
        /// Arguments are turned into strings before formatting. The first call deletes any existing
        /// file so each run starts a fresh log; the lock on path keeps writers from overlapping.
        /// </summary>
        public static void Log(String logMessage, params Object[] list)
        {
            if (path == null) return;
            lock (path)
            {
                String[] args = null;
                if (list != null)
                {
                    args = new string[list.Length];
                    for (int i = 0; i < list.Length; ++i) args[i] = list[i].ToString();
                }

                if (LogCount++ == 0 && File.Exists(path)) File.Delete(path);
                using (StreamWriter w = File.AppendText(path))
                {
                    w.WriteLine(string.Format(logMessage, args));
                }
            }

        }

    }

}
