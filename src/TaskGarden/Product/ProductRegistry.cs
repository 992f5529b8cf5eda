/*
 * Holds shared name constants, and reads or writes the license string in a local-machine registry
 * key whose path ends with the executing assembly's major version. The getter returns null on a
 * missing key or any error, and the setter creates the key as needed and lets failures propagate.
 */
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Reflection;

#nullable disable
namespace WebAlvetor.TaskGarden.Product
{
  internal static class ProductRegistry
  {
    public const string PipeNamePrefix = "TaskGarden_";
    public const string LauncherWindowStationName = "TaskGardenWinSta";
    public const string LauncherDefaultServerName = "TaskGardenLauncherService";
    public const string SyncPrefix = "TaskGarden";

    /// <summary>
    /// For an assembly version of 14.x, "14" is appended, formatted with the invariant culture.
    /// </summary>
    private static readonly string FullKeyName = am.bkh(-421370665) + Assembly.GetExecutingAssembly().GetName().Version.Major.ToString((IFormatProvider) NumberFormatInfo.InvariantInfo);

    public static string LicenseString
    {
      get
      {
        try
        {
          // OpenSubKey returns null for an absent key, and the resulting exception is caught
          // below, so the getter yields null.
          using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(ProductRegistry.FullKeyName))
            return (string) registryKey.GetValue(am.bkh(-421370834));
        }
        catch (Exception ex)
        {
          return (string) null;
        }
      }
      set
      {
        using (RegistryKey registryKey = Registry.LocalMachine.CreateSubKey(ProductRegistry.FullKeyName))
          registryKey.SetValue(am.bkh(-421370834), (object) value, RegistryValueKind.String);
      }
    }
  }
}
