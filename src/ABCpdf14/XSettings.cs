/*
 * Exposes process-wide settings as static members that mostly forward straight to NSettings:
 * licence queries and installation, version, configuration paths, error logging and the debug log.
 * The four Install methods share one pattern. Each installs through NSettings, then optionally
 * checks validity, and either throws or returns false depending on throwOnFailure. Image decoder
 * names and extensions are parsed once from an NSettings preference string and cached in a list
 * that also serves as its own lock. Embedded resources are fetched with a two-call size-then-fill
 * protocol.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14 {
    /// <summary>
    /// XSettings Class.
    /// </summary>
    [Category("Component")]
    [Description("XSettings Class.")]
    public static class XSettings {
        /// <summary>
        /// The current license for the software.
        /// </summary>
        [Category("Settings")]
        [Description("The current license for the software.")]
        [Obsolete("Use LicenseDescription and InstallRedistributionLicense instead.")]
        public static string License {
            get => NSettings.get_License();
            set => NSettings.put_License(value);
        }

        /// <summary>
        /// The current feature level for the software.
        /// </summary>
        [Category("Settings")]
        [Description("The current feature level for the software.")]
        public static LicenseType LicenseType => (LicenseType)NSettings.LicenseType;

        /// <summary>
        /// The current license for the software.
        /// </summary>
        [Category("Settings")]
        [Description("The current license for the software.")]
        public static string LicenseDescription => NSettings.get_License();

        /// <summary>
        /// The current licensee for the software.
        /// </summary>
        [Category("Settings")]
        [Description("The current licensee for the software.")]
        public static string Licensee => NSettings.get_Licensee();

        /// <summary>
        /// Cache behind WicDecoders and also the lock object for its lazy load. An empty list means
        /// the codecs have not been loaded yet.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static List<Codec> WICDecoders = new List<Codec>();

        /// <summary>
        /// One parsed decoder entry: the display name before the last '(' and the extensions listed
        /// inside the parentheses.
        /// </summary>
        internal class Codec {
            public string Name;
            /// <summary>
            /// Extensions compare case-insensitively, so ".PNG" and ".png" count as one entry and
            /// match each other in lookups.
            /// </summary>
            public HashSet<string> Extensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The first call passes a null buffer and zero length to learn the size; a negative result
        /// means the resource is absent and yields null. The second call fills a buffer of exactly
        /// that size, and its return value is ignored.
        /// </summary>
        internal static byte[] GetEmbeddedFile(string name, string type) {
            int result = NSettings.GetEmbeddedFile(name, type, null, 0);
            if (result < 0)
                return null;
            byte[] buffer = new byte[result];
            NSettings.GetEmbeddedFile(name, type, buffer, buffer.Length);
            return buffer;
        }

        /// <summary>
        /// Whether to log errors in the Application Event Log.
        /// </summary>
        [Category("Settings")]
        [Description("Whether to log errors in the Application Event Log.")]
        public static bool LogErrors {
            get => NSettings.LogErrors;
            set => NSettings.LogErrors = value;
        }

        /// <summary>
        /// The current assembly.
        /// </summary>
        [Category("Settings")]
        [Description("The current assembly.")]
        public static Assembly Assembly => Assembly.GetExecutingAssembly();

        /// <summary>
        /// Read on demand from an NSettings preference keyed by a localized name, so every access
        /// queries NSettings again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static string LibicuStatus => NSettings.GetPrefString(Localization.Libicu_Name);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static bool IsDebug => false;

        /// <summary>
        /// The software version.
        /// </summary>
        [Category("Settings")]
        [Description("The software version.")]
        public static int Version {
            // Only EntryPointNotFoundException, raised when the native export is missing, is
            // absorbed and mapped to 0; any other exception propagates to the caller.
            get {
                try {
                    return NSettings.Version;
                } catch (EntryPointNotFoundException) {
                }
                return 0;
            }
        }

        /// <summary>
        /// Register and install trial license.
        /// </summary>
        [Category("Settings")]
        [Description("Register and install trial license.")]
        public static void Register() => NSettings.Register();

        /// <summary>
        /// A trial license key used for remote deployment.
        /// </summary>
        [Category("Settings")]
        [Description("A trial license key used for remote deployment.")]
        public static string Key => NSettings.get_Key();

        /// <summary>
        /// Install a license. Return true if license is valid.
        /// </summary>
        [Category("Settings")]
        [Description("Install a license. Return true if license is valid.")]
        public static bool InstallLicense(string license, bool throwOnFailure = true) {
            // Compares in lower case against four recognized values. A null license stays null and
            // is passed through unchanged. Any of these values turns off throwing, so failure
            // returns false instead of raising.
            string lowerLicense = license?.ToLowerInvariant();
            if (lowerLicense == Localization.License_Trial0 || lowerLicense == Localization.License_Invalid || lowerLicense == Localization.License_Use1 || lowerLicense == Localization.License_Trial)
                throwOnFailure = false;
            // The second argument is false here and true in InstallSystemLicense; that flag is the
            // only difference between the two install paths.
            bool known = NSettings.InstallLicense(license, false);
            // Two separate failures: first the install call must accept the license, then the
            // installed license must report valid. Each throws only while throwOnFailure is still
            // true.
            if (!known && throwOnFailure)
                throw new Exception(Localization.Invalid);
            // Short-circuits, so validity is queried only after the install call accepted the
            // license; otherwise the result is false.
            bool valid = known && NSettings.get_LicenseValid();
            if (!valid && throwOnFailure)
                throw new Exception(Localization.License_NotValid);
            return valid;
        }

        /// <summary>
        /// Install a redistribution license. Return true if license is valid.
        /// </summary>
        [Category("Settings")]
        [Description("Install a redistribution license. Return true if license is valid.")]
        public static bool InstallRedistributionLicense(string license, bool throwOnFailure = true) {
            // Same steps and results as InstallLicense, including the non-system flag.
            string lowerLicense = license?.ToLowerInvariant();
            if (lowerLicense == Localization.License_Trial0 || lowerLicense == Localization.License_Invalid || lowerLicense == Localization.License_Use1 || lowerLicense == Localization.License_Trial)
                throwOnFailure = false;
            bool known = NSettings.InstallLicense(license, false);
            if (!known && throwOnFailure)
                throw new Exception(Localization.Invalid);
            bool valid = known && NSettings.get_LicenseValid();
            if (!valid && throwOnFailure)
                throw new Exception(Localization.License_NotValid);
            return valid;
        }

        /// <summary>
        /// Install a trial license.
        /// </summary>
        [Category("Settings")]
        [Description("Install a trial license.")]
        public static bool InstallTrialLicense(string license, bool throwOnFailure = true) {
            string lowerLicense = license?.ToLowerInvariant();
            if (lowerLicense == Localization.License_Trial0 || lowerLicense == Localization.License_Invalid || lowerLicense == Localization.License_Use1 || lowerLicense == Localization.License_Trial)
                throwOnFailure = false;
            // Uses the trial-specific NSettings call, which takes no system flag. Validity is
            // still checked afterwards, as in the other non-system installs.
            bool known = NSettings.InstallTrialLicense(license);
            if (!known && throwOnFailure)
                throw new Exception(Localization.Invalid);
            bool valid = known && NSettings.get_LicenseValid();
            if (!valid && throwOnFailure)
                throw new Exception(Localization.License_NotValid);
            return valid;
        }

        /// <summary>
        /// Install a system license. Return true if license is installed.
        /// </summary>
        [Category("Settings")]
        [Description("Install a system license. Return true if license is installed.")]
        public static bool InstallSystemLicense(string license, bool throwOnFailure = true) {
            string lowerLicense = license?.ToLowerInvariant();
            if (lowerLicense == Localization.License_Trial0 || lowerLicense == Localization.License_Invalid || lowerLicense == Localization.License_Use1 || lowerLicense == Localization.License_Trial)
                throwOnFailure = false;
            // Installs with the system flag set. Returns whether the install call accepted the
            // license, without querying validity.
            bool known = NSettings.InstallLicense(license, true);
            if (!known && throwOnFailure)
                throw new Exception(Localization.Invalid);
            return known;
        }

        /// <summary>
        /// Set the application configuration section.
        /// </summary>
        [Category("Settings")]
        [Description("Set the application configuration section.")]
        public static void SetConfigSection(ConfigSection section) => ConfigSettings.Instance.SetSection(section);

        /// <summary>
        /// Set the application configuration using a Linux style config file.
        /// </summary>
        [Category("Settings")]
        [Description("Set the application configuration using a Linux style config file.")]
        public static void SetConfigFile(string path) => NSettings.SetPrefString(Localization.ConfigFile_Name, path);

        /// <summary>
        /// Whether the current license is valid in this particular process.
        /// </summary>
        [Category("Settings")]
        [Description("Whether the current license is valid in this particular process.")]
        public static bool LicenseValid => NSettings.get_LicenseValid();

        /// <summary>
        /// Load color books for use when rendering spot color images.
        /// </summary>
        [Category("Settings")]
        [Description("Load color books for use when rendering spot color images.")]
        public static void LoadColorBooks(string path)
            => NSettings.SetPrefString(Localization.Material_ColorBooks, path);

        internal static void SetPrecision(int digits) {
            // A false result from NSettings means the digit count was rejected, which is reported
            // as ArgumentOutOfRangeException.
            if (NSettings.SetPrecision(digits) == false)
                throw new ArgumentOutOfRangeException(Localization.OutOfRange);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static List<Codec> WicDecoders {
            get {
                // The lock makes concurrent first accesses parse and fill the list only once.
                lock (WICDecoders) {
                    // Parsing reruns on every access while the list is empty, including when the
                    // preference string yields no usable entries.
                    if (WICDecoders.Count == 0) {
                        // Entries are separated by ';' and empty entries are dropped. For example,
                        // "Alpha (.a, .b);Beta (.c)" yields two codecs.
                        foreach (string decoder in NSettings.GetPrefString(Localization.Material_ImageCodecs).Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries)) {
                            // LastIndexOf means a name that itself contains parentheses keeps
                            // them, because only the final group is read as extensions. Entries
                            // without any '(' are skipped entirely.
                            int start = decoder.LastIndexOf('(');
                            if (start >= 0) {
                                Codec codec = new Codec();
                                codec.Name = decoder.Substring(0, start).Trim();
                                // Trimming ')' removes the closing bracket before splitting on
                                // commas. For "Alpha (.a, .b)", start is 6, the substring is ".a,
                                // .b)", and this becomes ".a" and ".b" after each piece is
                                // trimmed.
                                foreach (string ext in decoder.Substring(start + 1).Trim(')').Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                                    codec.Extensions.Add(ext.Trim());
                                WICDecoders.Add(codec);
                            }
                        }
                    }
                }
                // Returns the shared cached list itself, so callers see the same instance on every
                // access.
                return WICDecoders;
            }
        }

        /// <summary>
        /// Access the current log.
        /// </summary>
        public static StringBuilder Log {
            // Reads and writes PDFException.Options.DebugLog directly, so the log is shared with
            // whatever else uses those options rather than held here.
            get => PDFException.Options.DebugLog;
            set => PDFException.Options.DebugLog = value;
        }
    }
}
