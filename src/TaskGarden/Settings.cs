/*
 * Holds the process-wide current license. The License getter tries to load it from the registry
 * once and ignores failure, InstallLicense reads and validates a string under a lock and throws
 * InvalidLicenseException otherwise, and InstallLicenseOnSystem also saves the string to the
 * registry after success.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf14.Internal;

#nullable disable
namespace WebAlvetor.TaskGarden
{
  internal static class Settings
  {
    private static License _license;
    private static bool _triedRegLicense = false;
    private static readonly object _sync = new object();

    public static License License
    {
      get
      {
        // After the first attempt the flag stops further registry reads even when no license was
        // found, but a later InstallLicense can still set one.
        if (Settings._license == null && !Settings._triedRegLicense)
        {
          try
          {
            Settings.InstallLicense(WebAlvetor.TaskGarden.Product.ProductRegistry.LicenseString);
          }
          catch (Exception ex)
          {
          }
          Settings._triedRegLicense = true;
        }
        return Settings._license;
      }
    }

    public static void InstallLicense(string license)
    {
      lock (Settings._sync)
      {
        License l = WebAlvetor.TaskGarden.Product.LicenseManager.Instance.ReadLicenseString(license);
        // On failure the previously installed license stays in place.
        if (l == null || !WebAlvetor.TaskGarden.Product.LicenseManager.Instance.Validate(l))
          throw new InvalidLicenseException();
        Settings._license = l;
      }
    }

    internal static void InstallLicenseOnSystem(string license)
    {
      Settings.InstallLicense(license);
      if (Settings.License == null)
        throw new WebAlvetor.TaskGarden.Core.CoreException(am.bkh(-420737116));
      // The registry is written only after install succeeds.
      WebAlvetor.TaskGarden.Product.ProductRegistry.LicenseString = license;
    }
  }
}
