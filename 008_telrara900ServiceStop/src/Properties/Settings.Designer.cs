namespace telrara900ServiceStop.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MDDB close done.")]
        public string LOG_STOP_CHAR1 {
            get {
                return ((string)(this["LOG_STOP_CHAR1"]));
            }
            set {
                this["LOG_STOP_CHAR1"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("metaStrageManager shutdown prosess done.")]
        public string LOG_STOP_CHAR2 {
            get {
                return ((string)(this["LOG_STOP_CHAR2"]));
            }
            set {
                this["LOG_STOP_CHAR2"] = value;
            }
        }
    }
}
