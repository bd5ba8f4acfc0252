namespace App.Shared {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class LocalizedStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizedStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CommServer.Resources", typeof(LocalizedStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string CassetteState_Active {
            get {
                return ResourceManager.GetString("CassetteState_Active", resourceCulture);
            }
        }

        internal static string CassetteState_Empty {
            get {
                return ResourceManager.GetString("CassetteState_Empty", resourceCulture);
            }
        }

        internal static string CassetteState_NotLoaded {
            get {
                return ResourceManager.GetString("CassetteState_NotLoaded", resourceCulture);
            }
        }

        internal static string PrinterState_Building {
            get {
                return ResourceManager.GetString("PrinterState_Building", resourceCulture);
            }
        }

        internal static string PrinterState_Calibrating {
            get {
                return ResourceManager.GetString("PrinterState_Calibrating", resourceCulture);
            }
        }

        internal static string PrinterState_Connecting {
            get {
                return ResourceManager.GetString("PrinterState_Connecting", resourceCulture);
            }
        }

        internal static string PrinterState_Cooldown {
            get {
                return ResourceManager.GetString("PrinterState_Cooldown", resourceCulture);
            }
        }

        internal static string PrinterState_Disconnected {
            get {
                return ResourceManager.GetString("PrinterState_Disconnected", resourceCulture);
            }
        }

        internal static string PrinterState_Error {
            get {
                return ResourceManager.GetString("PrinterState_Error", resourceCulture);
            }
        }

        internal static string PrinterState_Idle {
            get {
                return ResourceManager.GetString("PrinterState_Idle", resourceCulture);
            }
        }

        internal static string PrinterState_PartDone {
            get {
                return ResourceManager.GetString("PrinterState_PartDone", resourceCulture);
            }
        }

        internal static string PrinterState_Pause {
            get {
                return ResourceManager.GetString("PrinterState_Pause", resourceCulture);
            }
        }

        internal static string PrinterState_PendingStart {
            get {
                return ResourceManager.GetString("PrinterState_PendingStart", resourceCulture);
            }
        }

        internal static string Tip_Missing {
            get {
                return ResourceManager.GetString("Tip_Missing", resourceCulture);
            }
        }
    }
}
