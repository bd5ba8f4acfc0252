using System.Reflection;
using System.Resources;

namespace App.Shared
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal sealed class LocalizedStrings
    {
        private static ResourceManager s_resourceManager;
        private static System.Globalization.CultureInfo s_culture;

        internal LocalizedStrings() { }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(s_resourceManager, null)) {
                    ResourceManager temp = new ResourceManager("FWLoad.Properties.Resources", typeof(LocalizedStrings).Assembly);
                    s_resourceManager = temp;
                }
                return s_resourceManager;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return s_culture;
            }
            set {
                s_culture = value;
            }
        }
        
        internal static string FirmwareInstallError {
            get {
                return ResourceManager.GetString("FirmwareInstallError", s_culture);
            }
        }
        
        internal static string PrinterNotFound {
            get {
                return ResourceManager.GetString("PrinterNotFound", s_culture);
            }
        }
    }
}
