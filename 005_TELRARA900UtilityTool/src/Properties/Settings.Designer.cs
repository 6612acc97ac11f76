namespace TELRARA900UtilityTool.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1800")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DBCMDTO {
            get {
                return ((string)(this["DBCMDTO"]));
            }
            set {
                this["DBCMDTO"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BROKER_IP {
            get {
                return ((string)(this["BROKER_IP"]));
            }
            set {
                this["BROKER_IP"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BROKER_MAC {
            get {
                return ((string)(this["BROKER_MAC"]));
            }
            set {
                this["BROKER_MAC"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string FACE_IP {
            get {
                return ((string)(this["FACE_IP"]));
            }
            set {
                this["FACE_IP"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string FACE_MAC {
            get {
                return ((string)(this["FACE_MAC"]));
            }
            set {
                this["FACE_MAC"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DBCONTO {
            get {
                return ((string)(this["DBCONTO"]));
            }
            set {
                this["DBCONTO"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("UTC")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string REDIS_TZONE {
            get {
                return ((string)(this["REDIS_TZONE"]));
            }
            set {
                this["REDIS_TZONE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool LOGFILE {
            get {
                return ((bool)(this["LOGFILE"]));
            }
            set {
                this["LOGFILE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string IFCONTO {
            get {
                return ((string)(this["IFCONTO"]));
            }
            set {
                this["IFCONTO"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string HTTPRSPTO {
            get {
                return ((string)(this["HTTPRSPTO"]));
            }
            set {
                this["HTTPRSPTO"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool S2FACE_AREASET {
            get {
                return ((bool)(this["S2FACE_AREASET"]));
            }
            set {
                this["S2FACE_AREASET"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool S2THUMB128_FIX {
            get {
                return ((bool)(this["S2THUMB128_FIX"]));
            }
            set {
                this["S2THUMB128_FIX"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:/TELRARA900")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string SAVE_DIALOG_PATH {
            get {
                return ((string)(this["SAVE_DIALOG_PATH"]));
            }
            set {
                this["SAVE_DIALOG_PATH"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool BACKUP_CUSTOM {
            get {
                return ((bool)(this["BACKUP_CUSTOM"]));
            }
            set {
                this["BACKUP_CUSTOM"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool RESTORESQL_SAVE {
            get {
                return ((bool)(this["RESTORESQL_SAVE"]));
            }
            set {
                this["RESTORESQL_SAVE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\PostgreSQL\\9.2\\bin\\")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string POSTGRE_EXE_PATH {
            get {
                return ((string)(this["POSTGRE_EXE_PATH"]));
            }
            set {
                this["POSTGRE_EXE_PATH"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool POSTGRE_PATH_FIX {
            get {
                return ((bool)(this["POSTGRE_PATH_FIX"]));
            }
            set {
                this["POSTGRE_PATH_FIX"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MDDB_KIND {
            get {
                return ((string)(this["MDDB_KIND"]));
            }
            set {
                this["MDDB_KIND"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0,0,15,0,0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string PROCESS_WAIT_TIME {
            get {
                return ((string)(this["PROCESS_WAIT_TIME"]));
            }
            set {
                this["PROCESS_WAIT_TIME"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TELRARA900_EXT01")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string EXT01_TASK {
            get {
                return ((string)(this["EXT01_TASK"]));
            }
            set {
                this["EXT01_TASK"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TELRARA900 check EXT01")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string EXT01_MONITOR_TASK {
            get {
                return ((string)(this["EXT01_MONITOR_TASK"]));
            }
            set {
                this["EXT01_MONITOR_TASK"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Stop_CheckEXT01_BAT.bat")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string EXT01_MONITOR_DIS {
            get {
                return ((string)(this["EXT01_MONITOR_DIS"]));
            }
            set {
                this["EXT01_MONITOR_DIS"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Run_CheckEXT01_BAT.bat")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string EXT01_MONITOR_ENB {
            get {
                return ((string)(this["EXT01_MONITOR_ENB"]));
            }
            set {
                this["EXT01_MONITOR_ENB"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TELRARA900_MSM")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MSM_TASK {
            get {
                return ((string)(this["MSM_TASK"]));
            }
            set {
                this["MSM_TASK"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TELRARA900_check_MSM")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MSM_MONITOR_TASK {
            get {
                return ((string)(this["MSM_MONITOR_TASK"]));
            }
            set {
                this["MSM_MONITOR_TASK"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Stop_CheckMSM_BAT.bat")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MSM_MONITOR_DIS {
            get {
                return ((string)(this["MSM_MONITOR_DIS"]));
            }
            set {
                this["MSM_MONITOR_DIS"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Run_CheckMSM_BAT.bat")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MSM_MONITOR_ENB {
            get {
                return ((string)(this["MSM_MONITOR_ENB"]));
            }
            set {
                this["MSM_MONITOR_ENB"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TELRARA900_PPS")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string PPS_TASK {
            get {
                return ((string)(this["PPS_TASK"]));
            }
            set {
                this["PPS_TASK"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TAB_SERVER_STATUS {
            get {
                return ((bool)(this["TAB_SERVER_STATUS"]));
            }
            set {
                this["TAB_SERVER_STATUS"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TAB_SERVICE_LOG {
            get {
                return ((bool)(this["TAB_SERVICE_LOG"]));
            }
            set {
                this["TAB_SERVICE_LOG"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TAB_BESTSHOT_MONITOR {
            get {
                return ((bool)(this["TAB_BESTSHOT_MONITOR"]));
            }
            set {
                this["TAB_BESTSHOT_MONITOR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TAB_ALARM_HISTORY {
            get {
                return ((bool)(this["TAB_ALARM_HISTORY"]));
            }
            set {
                this["TAB_ALARM_HISTORY"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TAB_TEMP_RECEIVE {
            get {
                return ((bool)(this["TAB_TEMP_RECEIVE"]));
            }
            set {
                this["TAB_TEMP_RECEIVE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TAB_MDDB_REVOCERY {
            get {
                return ((bool)(this["TAB_MDDB_REVOCERY"]));
            }
            set {
                this["TAB_MDDB_REVOCERY"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TAB_MAINTE {
            get {
                return ((bool)(this["TAB_MAINTE"]));
            }
            set {
                this["TAB_MAINTE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TAB_MAINTE_DATAINIT {
            get {
                return ((bool)(this["TAB_MAINTE_DATAINIT"]));
            }
            set {
                this["TAB_MAINTE_DATAINIT"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TAB_MAINTE_PARAMETER {
            get {
                return ((bool)(this["TAB_MAINTE_PARAMETER"]));
            }
            set {
                this["TAB_MAINTE_PARAMETER"] = value;
            }
        }
    }
}
