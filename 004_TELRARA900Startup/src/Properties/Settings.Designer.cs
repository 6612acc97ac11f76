namespace TELRARA900Startup.Properties
{
    /// Settingsクラスを実装します
    /// The settings that the wizard reads (defaults as in 001 where it has them); user-scoped, so MainWindow's Reset() returns them to these defaults.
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

        /// <summary>ユーザー設定: Broker IP </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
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

        /// <summary>ユーザー設定: installProgram.txt middleware section </summary>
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

        /// <summary>ユーザー設定: installProgram.txt system section </summary>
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

        /// <summary>ユーザー設定: installProgram.txt environment section </summary>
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

        /// <summary>ユーザー設定: installProgram.txt broker only line </summary>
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

        /// <summary>ユーザー設定: postgresql.conf to install </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("postgresql.conf")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string POSTGRESQL_CONF_PATH {
            get {
                return ((string)(this["POSTGRESQL_CONF_PATH"]));
            }
            set {
                this["POSTGRESQL_CONF_PATH"] = value;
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

        /// <summary>ユーザー設定: PPS auto start </summary>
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

        /// <summary>ユーザー設定: PPS demand start </summary>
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
    }
}
