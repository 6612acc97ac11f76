namespace CydeRio.Properties
{
    /// Settingsクラスを実装します
    /// 
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        /// Settingsクラスの新規インスタンスを取得し、
        /// 既定値をもとにプロパティを初期化します
        /// 
        public Settings() {
        }

        /// &lt;summary&gt;
        ///設定が変更される前に発生するイベント ハンドラーが実装されません。
        ///&lt;/summary&gt;
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }

        /// &lt;summary&gt;
        ///設定が変更された後に発生するイベント ハンドラーが実装されません。
        ///&lt;/summary&gt;
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }

        /// 現在の設定値
        /// 
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>ユーザー設定: DB Port </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5432")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DBPORT {
            get {
                return ((string)(this["DBPORT"]));
            }
            set {
                this["DBPORT"] = value;
            }
        }

        /// <summary>アプリケーション設定: BRK DB </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BRK")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BRKDB {
            get {
                return ((string)(this["BRKDB"]));
            }
        }

        /// <summary>アプリケーション設定: BRK DBUser </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BRK_USER")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BRKUSER {
            get {
                return ((string)(this["BRKUSER"]));
            }
        }

        /// <summary>アプリケーション設定: BRK DBPASS </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BRK_USER_PASS")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BRKPASS {
            get {
                return ((string)(this["BRKPASS"]));
            }
        }

        /// <summary>アプリケーション設定: OMM DB </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("OMM")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string OMMDB {
            get {
                return ((string)(this["OMMDB"]));
            }
        }

        /// <summary>アプリケーション設定: OMM DB User </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("OMM_USER")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string OMMUSER {
            get {
                return ((string)(this["OMMUSER"]));
            }
        }

        /// <summary>アプリケーション設定: OMM DB Password </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("OMM_USER_PASS")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string OMMPASS {
            get {
                return ((string)(this["OMMPASS"]));
            }
        }

        /// <summary>アプリケーション設定: MM DB </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MM")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MMDB {
            get {
                return ((string)(this["MMDB"]));
            }
        }

        /// <summary>アプリケーション設定: MM DB User </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MM_USER")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MMUSER {
            get {
                return ((string)(this["MMUSER"]));
            }
        }

        /// <summary>アプリケーション設定: MM DB Password </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MM_USER_PASS")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MMPASS {
            get {
                return ((string)(this["MMPASS"]));
            }
        }

        /// <summary>アプリケーション設定: Node Table </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("alive_monitoring_info")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DBTBL_NODE {
            get {
                return ((string)(this["DBTBL_NODE"]));
            }
        }

        /// <summary>アプリケーション設定: Face table name </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("face_md_data_related_info")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DBTBL_FACE {
            get {
                return ((string)(this["DBTBL_FACE"]));
            }
        }

        /// <summary>ユーザー設定: Broker IP </summary>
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

        /// <summary>ユーザー設定: Broker Port </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BROKER_PORT {
            get {
                return ((string)(this["BROKER_PORT"]));
            }
            set {
                this["BROKER_PORT"] = value;
            }
        }

        /// <summary>ユーザー設定: Broker MacAddress </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BROKER_MACADDRESS {
            get {
                return ((string)(this["BROKER_MACADDRESS"]));
            }
            set {
                this["BROKER_MACADDRESS"] = value;
            }
        }

        /// <summary>ユーザー設定: MasterNode </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool bMASTERNODE {
            get {
                return ((bool)(this["bMASTERNODE"]));
            }
            set {
                this["bMASTERNODE"] = value;
            }
        }

        /// <summary>ユーザー設定: Blowfish key </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_BLOWFISH_KEY")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BFISH_KEY {
            get {
                return ((string)(this["BFISH_KEY"]));
            }
            set {
                this["BFISH_KEY"] = value;
            }
        }

        /// <summary>ユーザー設定: Blowfish mode </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CBC")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BFISH_MODE {
            get {
                return ((string)(this["BFISH_MODE"]));
            }
            set {
                this["BFISH_MODE"] = value;
            }
        }

        /// <summary>ユーザー設定: Search Start IP </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MACSEARCH_STARTIP {
            get {
                return ((string)(this["MACSEARCH_STARTIP"]));
            }
            set {
                this["MACSEARCH_STARTIP"] = value;
            }
        }

        /// <summary>ユーザー設定: Search End IP </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MACSEARCH_ENDIP {
            get {
                return ((string)(this["MACSEARCH_ENDIP"]));
            }
            set {
                this["MACSEARCH_ENDIP"] = value;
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

        /// <summary>ユーザー設定: Http Response Timeout </summary>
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

        /// <summary>ユーザー設定: Un_assigned camera display </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool UNASSIGNCAM {
            get {
                return ((bool)(this["UNASSIGNCAM"]));
            }
            set {
                this["UNASSIGNCAM"] = value;
            }
        }

        /// <summary>ユーザー設定: Context display </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string CONTEXT_DISP {
            get {
                return ((string)(this["CONTEXT_DISP"]));
            }
            set {
                this["CONTEXT_DISP"] = value;
            }
        }

        /// <summary>ユーザー設定: S2Thumb128 fix </summary>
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

        /// <summary>ユーザー設定: S2Face ArealSet </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool S2FACE_AREASET {
            get {
                return ((bool)(this["S2FACE_AREASET"]));
            }
            set {
                this["S2FACE_AREASET"] = value;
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


        /// <summary>ユーザー設定: Not Installed Only </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool NOT_INSTALL_CHECK {
            get {
                return ((bool)(this["NOT_INSTALL_CHECK"]));
            }
            set {
                this["NOT_INSTALL_CHECK"] = value;
            }
        }

        /// <summary>ユーザー設定: GENETEC GUID4 </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("babe")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string GENETEC_GUID4 {
            get {
                return ((string)(this["GENETEC_GUID4"]));
            }
            set {
                this["GENETEC_GUID4"] = value;
            }
        }

        /// <summary>ユーザー設定: GENETEC GUID2 </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00001")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string GENETEC_GUID2 {
            get {
                return ((string)(this["GENETEC_GUID2"]));
            }
            set {
                this["GENETEC_GUID2"] = value;
            }
        }

        /// <summary>ユーザー設定: GENETEC_Terminal_Query </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("cam=%GUID%&msg=%MSG%")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string GENETEC_TERMINAL_QUERY {
            get {
                return ((string)(this["GENETEC_TERMINAL_QUERY"]));
            }
            set {
                this["GENETEC_TERMINAL_QUERY"] = value;
            }
        }

        /// <summary>ユーザー設定: Genetec_Terminal_Path </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/cgi-bin/RTAlarm.cgi")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string GENETEC_TERMINAL_PATH {
            get {
                return ((string)(this["GENETEC_TERMINAL_PATH"]));
            }
            set {
                this["GENETEC_TERMINAL_PATH"] = value;
            }
        }


        /// <summary>ユーザー設定: Geneteｃ </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TERM_TYPE_GENETEC {
            get {
                return ((bool)(this["TERM_TYPE_GENETEC"]));
            }
            set {
                this["TERM_TYPE_GENETEC"] = value;
            }
        }

        /// <summary>ユーザー設定: ASM-HIVE </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool TERM_TYPE_ASM {
            get {
                return ((bool)(this["TERM_TYPE_ASM"]));
            }
            set {
                this["TERM_TYPE_ASM"] = value;
            }
        }

        /// <summary>ユーザー設定: Genetec Camera </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool CAMERA_TYPE_GENETEC {
            get {
                return ((bool)(this["CAMERA_TYPE_GENETEC"]));
            }
            set {
                this["CAMERA_TYPE_GENETEC"] = value;
            }
        }

        /// <summary>ユーザー設定: ASM-HIVE </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool CAMERA_TYPE_ASM {
            get {
                return ((bool)(this["CAMERA_TYPE_ASM"]));
            }
            set {
                this["CAMERA_TYPE_ASM"] = value;
            }
        }

        /// <summary>ユーザー設定: PostgreアプリケーションServiceName </summary>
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

        /// <summary>ユーザー設定: LicenseData.xml Name </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LicenseData.xml")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LICENSE_DATA_FILE_NAME {
            get {
                return ((string)(this["LICENSE_DATA_FILE_NAME"]));
            }
            set {
                this["LICENSE_DATA_FILE_NAME"] = value;
            }
        }



        /// <summary>ユーザー設定: LicenseData.xml Path </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LICENSE_DATA_PATH_NAME {
            get {
                return ((string)(this["LICENSE_DATA_PATH_NAME"]));
            }
            set {
                this["LICENSE_DATA_PATH_NAME"] = value;
            }
        }

        /// <summary>ユーザー設定: TELRARA900_EXT01 Task Name </summary>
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

        /// <summary>ユーザー設定: TELRARA900_EXT01 Monitor Task Name </summary>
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

        /// <summary>ユーザー設定: Monitor StopBat Name </summary>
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

        /// <summary>ユーザー設定: Monitor RunBat Name </summary>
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

        /// <summary>ユーザー設定: PPS Demand Status </summary>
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

        /// <summary>ユーザー設定: PPS Auto Status </summary>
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

        /// <summary>ユーザー設定: MSM Task Name </summary>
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

        /// <summary>ユーザー設定: MSM Monitor Task Name </summary>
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

        /// <summary>ユーザー設定: MSM Monitor StopBat Name </summary>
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

        /// <summary>ユーザー設定: MSM Monitor RunBat Name </summary>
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

        /// <summary>ユーザー設定: PPS Task Name </summary>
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

        /// <summary>ユーザー設定: S2 H265 Camera Only Setting </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool H265_CAMERA_ONLY_SET {
            get {
                return ((bool)(this["H265_CAMERA_ONLY_SET"]));
            }
            set {
                this["H265_CAMERA_ONLY_SET"] = value;
            }
        }

        /// <summary>ユーザー設定: TASKWait Value </summary>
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
    }
}
