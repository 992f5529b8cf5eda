/*
 * Deletes files or directories. The handler methods delete the stored path at once and ignore
 * errors, DeleteSilently passes the path to a native call, and DeleteWithDelay starts a hidden
 * child process that waits numSeconds before deleting. For a directory it first picks an unused
 * GUID name beside the target to include in the command. A one-time probe, recorded in a static
 * flag, decides which of two argument formats is used.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.TaskGarden.Core;

#nullable disable
namespace WebAlvetor.TaskGarden.Windows
{
  internal sealed class FileDeleter
  {
    private string _path;
    /// <summary>
    /// 0 means not probed, 1 means the probe exited with code 0 within 5 s, and 2 means the probe
    /// failed or timed out.
    /// </summary>
    private static int _supportsTimeout;

    public FileDeleter(string path) => this._path = path;

    public void HandleDeleteFile(object sender, EventArgs e)
    {
      try
      {
        File.Delete(this._path);
      }
      catch
      {
      }
    }

    public void HandleDeleteDirectory(object sender, EventArgs e)
    {
      try
      {
        Directory.Delete(this._path, true);
      }
      catch
      {
      }
    }

    public static void DeleteSilently(string path)
    {
      SafePInvoke.DeleteFile(path);
    }

    public static void DeleteWithDelay(string path, int numSeconds)
    {
      string command;
      string workingDirectory = null;
      if (File.Exists(path))
      {
        command = string.Format(CultureInfo.InvariantCulture, am.bkh(-421370813), path);
      }
      else
      {
        // A path that is neither a file nor a directory throws FileNotFoundException.
        if (!Directory.Exists(path))
          throw new FileNotFoundException(path + am.bkh(-421370484));
        string directoryName = Path.GetDirectoryName(path);
        string fileName;
        string tempPath;
        int tries = 0;
        // Up to five GUID names are tried; if all collide, the last one is still used.
        do
        {
          fileName = Guid.NewGuid().ToString();
          tempPath = Path.Combine(directoryName, fileName);
          tries = tries + 1;
        }
        while (tries < 5 && (File.Exists(tempPath) || Directory.Exists(tempPath)));
        command = string.Format(CultureInfo.InvariantCulture, am.bkh(-421370442), path, fileName, tempPath);
        path = Utils.GetFullPath(path);
        string currentDirectory = Environment.CurrentDirectory;
        // If the current directory is the target or lies inside it, the child runs from the
        // parent; for example, path C:\a matches C:\a\b but not C:\ab, because the character at
        // index 4 is 'b', not a separator.
        if (currentDirectory.StartsWith(path, StringComparison.OrdinalIgnoreCase) && (currentDirectory.Length <= path.Length || currentDirectory[path.Length] == Path.DirectorySeparatorChar))
          workingDirectory = directoryName;
      }
      string programPath = SafeUtils.GetEnvironmentVariable(am.bkh(-421370395));
      if (FileDeleter._supportsTimeout == 0)
      {
        Process process = null;
        try
        {
          process = new Process();
          process.StartInfo.FileName = programPath;
          process.StartInfo.Arguments = am.bkh(-421370409);
          process.StartInfo.UseShellExecute = false;
          process.StartInfo.CreateNoWindow = true;
          process.Start();
          // The probe gets 5000 ms, and a process still running is killed in finally.
          if (process.WaitForExit(5000) && process.ExitCode == 0)
            Interlocked.CompareExchange(ref FileDeleter._supportsTimeout, 1, 0);
        }
        catch
        {
        }
        finally
        {
          if (process != null)
          {
            if (!process.HasExited)
            {
              try
              {
                process.Kill();
              }
              catch
              {
              }
            }
            process.Close();
            process.Dispose();
          }
          // If the probe did not store 1, this stores 2, so the first stored result sticks even
          // when concurrent callers both probe.
          Interlocked.CompareExchange(ref FileDeleter._supportsTimeout, 2, 0);
        }
      }
      string arguments = string.Format(CultureInfo.InvariantCulture, FileDeleter._supportsTimeout == 1 ? am.bkh(-421370501) : am.bkh(-421370569), numSeconds, command);
      Process deleteProcess = new Process();
      try
      {
        deleteProcess.StartInfo.FileName = programPath;
        deleteProcess.StartInfo.Arguments = arguments;
        if (workingDirectory != null)
          deleteProcess.StartInfo.WorkingDirectory = workingDirectory;
        deleteProcess.StartInfo.UseShellExecute = false;
        deleteProcess.StartInfo.CreateNoWindow = true;
        deleteProcess.Start();
        // Close releases the handle without waiting, and the child carries on with the deletion.
        deleteProcess.Close();
      }
      finally
      {
        deleteProcess.Dispose();
      }
    }
  }
}
