namespace Seagull.Administration.Module.WindowsServices.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Seagull.Administration.Module.WindowsServices.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        public static string ElevatePermissions {
            get {
                return ResourceManager.GetString("ElevatePermissions", resourceCulture);
            }
        }
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        public static string Language_Description {
            get {
                return ResourceManager.GetString("Language_Description", resourceCulture);
            }
        }
        public static string Language_WindowsDefault {
            get {
                return ResourceManager.GetString("Language_WindowsDefault", resourceCulture);
            }
        }
        public static string ModuleTitle {
            get {
                return ResourceManager.GetString("ModuleTitle", resourceCulture);
            }
        }
        public static string RegionalSettings {
            get {
                return ResourceManager.GetString("RegionalSettings", resourceCulture);
            }
        }
        public static string Restart {
            get {
                return ResourceManager.GetString("Restart", resourceCulture);
            }
        }
        public static string ServiceDescription_IntegrationService {
            get {
                return ResourceManager.GetString("ServiceDescription_IntegrationService", resourceCulture);
            }
        }
        public static string ServiceDescription_LicenseServer {
            get {
                return ResourceManager.GetString("ServiceDescription_LicenseServer", resourceCulture);
            }
        }
        public static string ServiceDescription_Maestro {
            get {
                return ResourceManager.GetString("ServiceDescription_Maestro", resourceCulture);
            }
        }
        public static string ServiceDescription_PrintScheduler {
            get {
                return ResourceManager.GetString("ServiceDescription_PrintScheduler", resourceCulture);
            }
        }
        public static string ServiceDescription_PrintSpooler {
            get {
                return ResourceManager.GetString("ServiceDescription_PrintSpooler", resourceCulture);
            }
        }
        public static string ServiceDescription_SystemService {
            get {
                return ResourceManager.GetString("ServiceDescription_SystemService", resourceCulture);
            }
        }
        public static string ServiceTitle_IntegrationService {
            get {
                return ResourceManager.GetString("ServiceTitle_IntegrationService", resourceCulture);
            }
        }
        public static string ServiceTitle_LicenseServer {
            get {
                return ResourceManager.GetString("ServiceTitle_LicenseServer", resourceCulture);
            }
        }
        public static string ServiceTitle_Maestro {
            get {
                return ResourceManager.GetString("ServiceTitle_Maestro", resourceCulture);
            }
        }
        public static string ServiceTitle_PrintScheduler {
            get {
                return ResourceManager.GetString("ServiceTitle_PrintScheduler", resourceCulture);
            }
        }
        public static string ServiceTitle_PrintSpooler {
            get {
                return ResourceManager.GetString("ServiceTitle_PrintSpooler", resourceCulture);
            }
        }
        public static string ServiceTitle_SystemService {
            get {
                return ResourceManager.GetString("ServiceTitle_SystemService", resourceCulture);
            }
        }
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        public static string StartStopServices {
            get {
                return ResourceManager.GetString("StartStopServices", resourceCulture);
            }
        }
        public static string Stop {
            get {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }
    }
}
