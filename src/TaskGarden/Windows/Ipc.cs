/*
 * Redirects the process's standard output to a handle opened by name, which is kept in a static
 * field and makes later calls no-ops. On failure the handle is closed and the field reset, so a
 * later call can retry, and the exception is rethrown.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.ComponentModel;
using System.Security;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.TaskGarden.Core;

#nullable disable
namespace WebAlvetor.TaskGarden.Windows
{
  internal static class Ipc
  {
    private static SafeFileHandle _nulHandle;

    [SecuritySafeCritical]
    public static void DisableConsoleOutput()
    {
      if (Ipc._nulHandle != null)
        return;
      try
      {
        Ipc._nulHandle = SafePInvoke.CreateFile(am.bkh(-421370539), SafePInvoke.FileAccessT.GenericRead | SafePInvoke.FileAccessT.GenericWrite, SafePInvoke.FileShareT.Read | SafePInvoke.FileShareT.Write, IntPtr.Zero, SafePInvoke.CreationDispositionT.OpenExisting, default (SafePInvoke.FileAttributesT), IntPtr.Zero);
        if (Ipc._nulHandle.IsInvalid)
          throw new Exception(am.bkh(-421370557));
        // Win32Exception picks up the last Win32 error from the failed SetStdHandle call.
        if (!SafePInvoke.SetStdHandle(SafePInvoke.StdHandle.STD_OUTPUT_HANDLE, Ipc._nulHandle))
          throw new Exception(am.bkh(-421370201), new Win32Exception());
      }
      catch
      {
        if (Ipc._nulHandle != null)
        {
          Ipc._nulHandle.Close();
          Ipc._nulHandle = null;
        }
        throw;
      }
    }
  }
}
