namespace TELRARA900VersionUp.Properties
{
    /// Settingsクラスを実装します
    /// The settings that the Utilities classes read (defaults as in 001), user-scoped like 004's.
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
    }
}
