namespace Seagull.Administration.Module.IntegrationService.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ErrorMessagesDialog_Top {
            get {
                return ((double)(this["ErrorMessagesDialog_Top"]));
            }
            set {
                this["ErrorMessagesDialog_Top"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double ErrorMessagesDialog_Left {
            get {
                return ((double)(this["ErrorMessagesDialog_Left"]));
            }
            set {
                this["ErrorMessagesDialog_Left"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public double ErrorMessagesDialog_Height {
            get {
                return ((double)(this["ErrorMessagesDialog_Height"]));
            }
            set {
                this["ErrorMessagesDialog_Height"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("350")]
        public double ErrorMessagesDialog_Width {
            get {
                return ((double)(this["ErrorMessagesDialog_Width"]));
            }
            set {
                this["ErrorMessagesDialog_Width"] = value;
            }
        }
    }
}
