namespace Seagull.Administration.Common.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Seagull.Administration.Common.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The {0} is not installed..
        /// </summary>
        public static string ComponentNotInstalled {
            get {
                return ResourceManager.GetString("ComponentNotInstalled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The {0} is not running. Start it on the {1} page..
        /// </summary>
        public static string ServiceNotRunning {
            get {
                return ResourceManager.GetString("ServiceNotRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The {0} is starting..
        /// </summary>
        public static string ServiceStarting {
            get {
                return ResourceManager.GetString("ServiceStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The {0} is stopping..
        /// </summary>
        public static string ServiceStopping {
            get {
                return ResourceManager.GetString("ServiceStopping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The system database cannot be reached: {0}.
        /// </summary>
        public static string SystemDbConnectionError {
            get {
                return ResourceManager.GetString("SystemDbConnectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The system database must be upgraded before it can be used. {0}.
        /// </summary>
        public static string SystemDbUpgradeNeededError {
            get {
                return ResourceManager.GetString("SystemDbUpgradeNeededError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System Service.
        /// </summary>
        public static string SystemServiceName {
            get {
                return ResourceManager.GetString("SystemServiceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GotoServicesPage.
        /// </summary>
        public static string TagGotoServicesPage {
            get {
                return ResourceManager.GetString("TagGotoServicesPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RunWizard.
        /// </summary>
        public static string TagRunSystemDbWizard {
            get {
                return ResourceManager.GetString("TagRunSystemDbWizard", resourceCulture);
            }
        }
    }
}
