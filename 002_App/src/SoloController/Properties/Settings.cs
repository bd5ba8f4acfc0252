/*
 * Provides the process-wide application settings object, created once and wrapped for synchronized
 * access.
 */
using System.Configuration;

namespace SoloController.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        public Settings()
        {
        }

        /// <summary>
        /// ApplicationSettingsBase.Synchronized returns a wrapper whose property access is
        /// thread-synchronized. The static initializer creates it once, and Default always returns
        /// that same instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
