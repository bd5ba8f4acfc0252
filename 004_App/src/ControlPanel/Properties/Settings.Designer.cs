namespace ControlPanel.Properties {
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("0")]
        [System.Diagnostics.DebuggerNonUserCode]
        public double ApplicationTop {
            get {
                return ((double)(this["ApplicationTop"]));
            }
            set {
                this["ApplicationTop"] = value;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("0")]
        [System.Configuration.UserScopedSetting]
        public double ApplicationLeft {
            get {
                return ((double)(this["ApplicationLeft"]));
            }
            set {
                this["ApplicationLeft"] = value;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("English")]
        [System.Configuration.UserScopedSetting]
        public string UnitSystemDefault {
            get {
                return ((string)(this["UnitSystemDefault"]));
            }
            set {
                this["UnitSystemDefault"] = value;
            }
        }

        [System.Configuration.UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.Configuration.DefaultSettingValue("")]
        public string SpecificLanguage {
            get {
                return ((string)(this["SpecificLanguage"]));
            }
            set {
                this["SpecificLanguage"] = value;
            }
        }
    }
}
