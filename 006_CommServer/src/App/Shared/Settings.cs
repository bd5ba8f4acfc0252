namespace App.Shared {
    using System;
    using System.Configuration;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// The settings and shared values of CommServer, read from its App.config.
    /// </summary>
    internal static class Setup
    {
        /// <summary>
        /// Requests and answers travel as UTF-8 text without a byte order mark.
        /// </summary>
        internal static readonly Encoding defaultencoding = new UTF8Encoding(false);

        /// <summary>
        /// A status not refreshed from the controller for this long has timed out.
        /// </summary>
        internal static readonly TimeSpan ModelTimeToLive = TimeSpan.FromSeconds(30);

        /// <summary>
        /// The controller's WCF base address; the endpoint names follow it.
        /// </summary>
        internal static string ControllerBaseAddress {
            get {
                return ConfigurationManager.AppSettings["ControllerBaseAddress"];
            }
        }

        /// <summary>
        /// The controller the status comes from, named by its address.
        /// </summary>
        internal static string ctrlmagic {
            get {
                return ControllerBaseAddress;
            }
        }

        /// <summary>
        /// The TCP port of the listener: the ListenerPort setting, else NetworkConstants.Port.
        /// </summary>
        internal static int ListenerPort {
            get {
                string port = ConfigurationManager.AppSettings["ListenerPort"];
                return port == null ? NetworkConstants.Port : int.Parse(port, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The name of the hash algorithm this machine's cryptography configuration gives by
        /// default.
        /// </summary>
        internal static string CurrentHashAlgorithm {
            get {
                using (System.Security.Cryptography.HashAlgorithm algorithm = System.Security.Cryptography.HashAlgorithm.Create())
                    return algorithm.GetType().Name;
            }
        }

        internal static bool IsModelExpired(PrinterStatus status) {
            return status.Elapsed > ModelTimeToLive;
        }

        /// <summary>
        /// Writes one field as a Name=Value line; dates are sortable, numbers invariant, and line
        /// breaks inside a value become spaces so every field stays on its line.
        /// </summary>
        internal static void WriteField(TextWriter writer, string name, object value) {
            if (value is DateTime)
                value = ((DateTime)value).ToString("s", CultureInfo.InvariantCulture);
            string text = String.Format(CultureInfo.InvariantCulture, "{0}", value);
            writer.WriteLine(name + "=" + text.Replace("\r", "").Replace('\n', ' '));
        }
    } // Class

    /// <summary>
    /// The folders the file stores keep their files and logs in.
    /// </summary>
    internal static class Installer
    {
        internal static readonly string commpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CommServer");
        internal static readonly string commlogpath = Path.Combine(commpath, "Log");

        internal static DirectoryInfo CreatePath(string path) {
            return Directory.CreateDirectory(path);
        }
    } // Class
} // Namespace
