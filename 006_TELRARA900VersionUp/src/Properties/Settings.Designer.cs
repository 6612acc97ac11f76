namespace TELRARA900VersionUp.Properties
{
    /// Settingsクラスを実装します
    /// The settings that 006 and the Utilities classes read (defaults as in 001 and 004), user-scoped: MainWindow calls Reset().
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// 現在の設定値
        /// 
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>ユーザー設定: DB CMDTO </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("180")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DBCMDTO {
            get {
                return ((string)(this["DBCMDTO"]));
            }
            set {
                this["DBCMDTO"] = value;
            }
        }

        /// <summary>ユーザー設定: DB Connect TO </summary>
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

        /// <summary>ユーザー設定: TELRARA-E9000 License Name </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("People search base license(1000ID)")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ASFE9000_LIC_NAME {
            get {
                return ((string)(this["ASFE9000_LIC_NAME"]));
            }
            set {
                this["ASFE9000_LIC_NAME"] = value;
            }
        }

        /// <summary>ユーザー設定: TELRARA-E9001 License Name </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("People search ID license(1000ID)")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ASFE9001_LIC_NAME {
            get {
                return ((string)(this["ASFE9001_LIC_NAME"]));
            }
            set {
                this["ASFE9001_LIC_NAME"] = value;
            }
        }

        /// <summary>ユーザー設定: TELRARA-E9005 License Name </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("People search ID license(5000ID)")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ASFE9005_LIC_NAME {
            get {
                return ((string)(this["ASFE9005_LIC_NAME"]));
            }
            set {
                this["ASFE9005_LIC_NAME"] = value;
            }
        }

        /// <summary>ユーザー設定: TELRARA-E9010 License Name </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("People search ID license(10000ID)")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ASFE9010_LIC_NAME {
            get {
                return ((string)(this["ASFE9010_LIC_NAME"]));
            }
            set {
                this["ASFE9010_LIC_NAME"] = value;
            }
        }

        /// <summary>ユーザー設定: TELRARA-E9150 License Name </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("People search ID license(150000ID)")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ASFE9150_LIC_NAME {
            get {
                return ((string)(this["ASFE9150_LIC_NAME"]));
            }
            set {
                this["ASFE9150_LIC_NAME"] = value;
            }
        }

        /// <summary>ユーザー設定: Master(Broker) install </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool MASTER_INSTALL {
            get {
                return ((bool)(this["MASTER_INSTALL"]));
            }
            set {
                this["MASTER_INSTALL"] = value;
            }
        }

        /// <summary>ユーザー設定: GUID type </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int GUID_TYPE {
            get {
                return ((int)(this["GUID_TYPE"]));
            }
            set {
                this["GUID_TYPE"] = value;
            }
        }

        /// <summary>ユーザー設定: Broker IP (this PC's database unless set) </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0.1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BROKER_IPA {
            get {
                return ((string)(this["BROKER_IPA"]));
            }
            set {
                this["BROKER_IPA"] = value;
            }
        }

        /// <summary>ユーザー設定: Broker MacAddress </summary>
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

        /// <summary>ユーザー設定: Face Match IP </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string FACEMATCH_IPA {
            get {
                return ((string)(this["FACEMATCH_IPA"]));
            }
            set {
                this["FACEMATCH_IPA"] = value;
            }
        }

        /// <summary>ユーザー設定: Face Match MacAddress </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string FACEMATCH_MAC {
            get {
                return ((string)(this["FACEMATCH_MAC"]));
            }
            set {
                this["FACEMATCH_MAC"] = value;
            }
        }

        /// <summary>ユーザー設定: installProgram.txt section: middleware </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[MIDDLE]")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string INSTALL_MIDDLE {
            get {
                return ((string)(this["INSTALL_MIDDLE"]));
            }
            set {
                this["INSTALL_MIDDLE"] = value;
            }
        }

        /// <summary>ユーザー設定: installProgram.txt section: system </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[SYSTEM]")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string INSTALL_SYSTEM {
            get {
                return ((string)(this["INSTALL_SYSTEM"]));
            }
            set {
                this["INSTALL_SYSTEM"] = value;
            }
        }

        /// <summary>ユーザー設定: installProgram.txt section: environment </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[ENVIRONMENT]")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string INSTALL_ENVIRONMENT {
            get {
                return ((string)(this["INSTALL_ENVIRONMENT"]));
            }
            set {
                this["INSTALL_ENVIRONMENT"] = value;
            }
        }

        /// <summary>ユーザー設定: installProgram.txt section: program files </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[APPLICATION]")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string INSTALL_APPLICATION {
            get {
                return ((string)(this["INSTALL_APPLICATION"]));
            }
            set {
                this["INSTALL_APPLICATION"] = value;
            }
        }

        /// <summary>ユーザー設定: installProgram.txt section: services </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[SERVICE]")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string INSTALL_SERVICE {
            get {
                return ((string)(this["INSTALL_SERVICE"]));
            }
            set {
                this["INSTALL_SERVICE"] = value;
            }
        }

        /// <summary>ユーザー設定: installProgram.txt section: config tool </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[CONFIG]")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string INSTALL_CONFIG {
            get {
                return ((string)(this["INSTALL_CONFIG"]));
            }
            set {
                this["INSTALL_CONFIG"] = value;
            }
        }

        /// <summary>ユーザー設定: installProgram.txt section: scheduler </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[SCHEDULER]")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string INSTALL_SCHEDULER {
            get {
                return ((string)(this["INSTALL_SCHEDULER"]));
            }
            set {
                this["INSTALL_SCHEDULER"] = value;
            }
        }

        /// <summary>ユーザー設定: installProgram.txt section: MDDB check </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[MDDB]")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string INSTALL_MDDB {
            get {
                return ((string)(this["INSTALL_MDDB"]));
            }
            set {
                this["INSTALL_MDDB"] = value;
            }
        }

        /// <summary>ユーザー設定: installProgram.txt section: table truncate </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("[RDB]")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string INSTALL_RDB {
            get {
                return ((string)(this["INSTALL_RDB"]));
            }
            set {
                this["INSTALL_RDB"] = value;
            }
        }

        /// <summary>ユーザー設定: installProgram.txt comment </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string INSTALL_CMT {
            get {
                return ((string)(this["INSTALL_CMT"]));
            }
            set {
                this["INSTALL_CMT"] = value;
            }
        }

        /// <summary>ユーザー設定: installProgram.txt broker-only line mark </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Broker")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string INSTALL_BROKER {
            get {
                return ((string)(this["INSTALL_BROKER"]));
            }
            set {
                this["INSTALL_BROKER"] = value;
            }
        }

        /// <summary>ユーザー設定: PostgreSQL service name </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("postgresql-x64-9.2")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string POSTGRE_SVC_NAME {
            get {
                return ((string)(this["POSTGRE_SVC_NAME"]));
            }
            set {
                this["POSTGRE_SVC_NAME"] = value;
            }
        }

        /// <summary>ユーザー設定: PPS start batch (auto) </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Start_Auto_PPS.bat")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string PPS_STATUS_AUTO {
            get {
                return ((string)(this["PPS_STATUS_AUTO"]));
            }
            set {
                this["PPS_STATUS_AUTO"] = value;
            }
        }

        /// <summary>ユーザー設定: PPS start batch (demand) </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Start_Demand_PPS.bat")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string PPS_STATUS_DEMAND {
            get {
                return ((string)(this["PPS_STATUS_DEMAND"]));
            }
            set {
                this["PPS_STATUS_DEMAND"] = value;
            }
        }

        /// <summary>ユーザー設定: WaitToKillServiceTimeout (ms) </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string KILL_WAIT_TIME {
            get {
                return ((string)(this["KILL_WAIT_TIME"]));
            }
            set {
                this["KILL_WAIT_TIME"] = value;
            }
        }

        /// <summary>ユーザー設定: MDDB check program </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TELRARA900UtilityTool.exe")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MDDB_CHECK_PROG {
            get {
                return ((string)(this["MDDB_CHECK_PROG"]));
            }
            set {
                this["MDDB_CHECK_PROG"] = value;
            }
        }
    }
}
