using System;
using System.Configuration;
using System.IO;

namespace SoloCommon
{
    /// <summary>
    /// Folders and file names of the printer software. Each is an appSettings key of the same name
    /// in the program's App.config; a relative value (and the default, when the key is absent)
    /// lies under the program's own folder.
    /// </summary>
    public static class SoloConstants
    {
        public static string SoloJobFolder { get { return Setting("SoloJobFolder", "Jobs"); } }
        public static string SoloLogFolder { get { return Setting("SoloLogFolder", "Logs"); } }
        public static string SoloDataFolder { get { return Setting("SoloDataFolder", "Data"); } }
        public static string SoloProductFolder { get { return Setting("SoloProductFolder", "Product"); } }
        public static string SoloCheckForUpdatesFolder { get { return Setting("SoloCheckForUpdatesFolder", "Updates"); } }
        public static string SoloMfgMagicFileName { get { return Setting("SoloMfgMagicFileName", "Manufacturing.mfg"); } }
        public static string SoloSystemLogFileName { get { return Setting("SoloSystemLogFileName", "SystemLog.log"); } }
        public static string SoloJobLogFileName { get { return Setting("SoloJobLogFileName", "JobLog.log"); } }
        public static string TempLogFileName { get { return Setting("TempLogFileName", Path.Combine(Path.GetTempPath(), "SoloTempLog.log")); } }

        private static string Setting(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(value))
            {
                value = defaultValue;
            }
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value);
        }
    }
}
