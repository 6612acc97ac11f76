namespace TELRARA900ShutdownMonitor.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("telrara900ProcCheckOff.bat")]
        public string TELRARA900_PROCNOCHK_BATCH {
            get {
                return ((string)(this["TELRARA900_PROCNOCHK_BATCH"]));
            }
            set {
                this["TELRARA900_PROCNOCHK_BATCH"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("telrara900Shutdown.bat")]
        public string TELRARA900_SHUTDOWN_BATCH {
            get {
                return ((string)(this["TELRARA900_SHUTDOWN_BATCH"]));
            }
            set {
                this["TELRARA900_SHUTDOWN_BATCH"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("telrara900Restart.bat")]
        public string TELRARA900_RESTART_BATCH {
            get {
                return ((string)(this["TELRARA900_RESTART_BATCH"]));
            }
            set {
                this["TELRARA900_RESTART_BATCH"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0,0,15,0,0")]
        public string PROCESS_WAIT_TIME {
            get {
                return ((string)(this["PROCESS_WAIT_TIME"]));
            }
            set {
                this["PROCESS_WAIT_TIME"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60000")]
        public string PROCESS_CHECK_INTERVAL {
            get {
                return ((string)(this["PROCESS_CHECK_INTERVAL"]));
            }
            set {
                this["PROCESS_CHECK_INTERVAL"] = value;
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
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TELRARA900_EXT01,TELRARA900_EXT06,TELRARA900_PPS,TELRARA900_MSM,TELRARA900_BRK01,TELRARA900_BRK03,TELRARA" +
            "900_BrokerManager,TELRARA900_Redis,TELRARA900_httpd")]
        public string TELRARA900_SERVICE_NAME {
            get {
                return ((string)(this["TELRARA900_SERVICE_NAME"]));
            }
            set {
                this["TELRARA900_SERVICE_NAME"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TELRARA900_PPS,TELRARA900_MSM")]
        public string TELRARA900_LOGCHECK_SVC {
            get {
                return ((string)(this["TELRARA900_LOGCHECK_SVC"]));
            }
            set {
                this["TELRARA900_LOGCHECK_SVC"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string LOG_CHECK_LEVEL {
            get {
                return ((string)(this["LOG_CHECK_LEVEL"]));
            }
            set {
                this["LOG_CHECK_LEVEL"] = value;
            }
        }
    }
}
