/*
 * Main window of a three-step installer wizard: step one checks the server connection, step two
 * runs the automatic install, and step three shows license totals. The constructor saves the
 * stored settings into static fields and then resets them, creates the shared DataTables, and
 * detects this PC's IP address, MAC address and UI language. The step-one Next button runs
 * serverCheck on a separate thread behind a modal wait window. Only when that check passes does it
 * start AutoInstallStart, whose BackgroundWorker installs each row of installTable, sets up the
 * databases and registers server configuration. Worker code passes log text to the UI through the
 * static strAutoInstall fields and Dispatcher.Invoke. The install page's Next button is shown only
 * when the whole run succeeds.
 */
using CydeRio.SubWindows;
using TELRARA900Startup.Utilities.SystemUnit;
using System;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using TELRARA900UtilityTool.Utility;
using TELRARA900VersionUp.Utilities.DataTableUnit;
using TELRARA900VersionUp.Utilities.KMSUnit;
using System.ComponentModel;
using TELRARA900Startup.PageView;
using TELRARA900VersionUp.Utilities.FileUnit;


namespace TELRARA900Startup
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        //==================================================
        #region Static variable...

        public static bool DBG_PAGEDSP = true;

        /// <summary>
        /// Overwritten in the constructor from the MASTER_INSTALL setting. When true, the BRK
        /// database is created and the broker address is taken to be this PC.
        /// </summary>
        public static bool bMasterMode = true;
        public static bool bInstallStart = false;

        public static string strMPRID = string.Empty;
        /// <summary>
        /// Primary and secondary language codes, chosen from the OS culture in getLocalServerInfo
        /// and passed to installTableSet.
        /// </summary>
        public static string strLang = "en-us";
        public static string strLang2 = "ja-jp";

        /// <summary>
        /// In master mode the constructor copies the face-match address here, so broker and face
        /// match then name the same PC.
        /// </summary>
        public static string strBrokerIpAddress = string.Empty;		// ServerInfo (Broker PC Ip Address)
        public static string strBrokerMacAddress = string.Empty;    // ServerInfo (Broker PC Mac Addres)
        public static string strFaceMatchIpAddress = string.Empty;	// ServerInfo (Face Match PC Ip Address)
        public static string strFaceMatchMacAddress = string.Empty;	// ServerInfo (Face Match PC Mac Address)

        public static string strMacSearchStartIpAddres = string.Empty;
        public static string strMacSearchEndIpAddres = string.Empty;

        /// <summary>
        /// Read from the GUID_TYPE setting before the settings are reset. Stays -1 only until the
        /// constructor runs.
        /// </summary>
        public static int iGuidMode = -1;

        /// <summary>
        /// Filled by installTableSet in AutoInstallStart, then read one row at a time by index in
        /// programInstallStart.
        /// </summary>
        public static DataTable installTable;			// 프로그램 설치 정보 보관용 DataTable
        /// <summary>
        /// The broker and face-match tables are each registered and given a row by
        /// serverInfoTableAdd in MainDataTableInit.
        /// </summary>
        public static DataTable brkServerInfoTable;		// Broker server 정보 보관용 DataTable
        public static DataTable fmServerInfoTable;		// Face-Match server 정보 보관용 DataTable
        public static DataTable cameraInfoTable;        // Camera 정보 보관용 DataTable
        /// <summary>
        /// licInfoView reads the ModelName column of every row to total the license counts.
        /// </summary>
        public static DataTable licTable;               // 라이센스 정보 보관용 DataTable
        public static DataTable licInfoTable;			// 라이센스 Test 정보 보관용 DataTable
        public static DataTable macTable;               // MAC Address 정보 보관용 DataTable
        public static DataTable camListTable;			// Camera 카탈로그 정보 보관용 DataTable

        /// <summary>
        /// Staging area between the worker thread and the UI. A caller sets all three and then
        /// renders them with the parameterless doingInformationWrite.
        /// </summary>
        public static string strAutoInstallMain = string.Empty;
        public static string strAutoInstallSub = string.Empty;
        public static string strAutoInstallMessage = string.Empty;
        #endregion 

        #region Member variable...

        /// <summary>
        /// Number of install steps finished so far. doingBarPlus turns it into a position on the
        /// MAX_PROGRESS_BARCNT scale.
        /// </summary>
        private int doingBar;							// 현재 Progress 수행 량
        /// <summary>
        /// Denominator for doingBarPlus, set to STT_PROGRESS_BARCNT when each install starts.
        /// </summary>
        private int doneLimitBar;						// 마지막 Progress 수행량
        /// <summary>
        /// A new worker is created for each AutoInstallStart call, with all three handlers
        /// attached.
        /// </summary>
        private BackgroundWorker WorkerInstall;
        /// <summary>
        /// Runs serverCheckExe while the UI thread sits in the modal wait window.
        /// </summary>
        private Thread thread;
        private bool threadStatus;
        /// <summary>
        /// Opened by waitDispOn on the UI thread and closed by waitDispOff through the dispatcher.
        /// </summary>
        private ProcessMessageWindow MessageProc;
        /// <summary>
        /// The progress bar's full scale. Progress reports carry values from 0 to 10000 in
        /// ProgressPercentage, not real percentages.
        /// </summary>
        const int MAX_PROGRESS_BARCNT = 10000;
        /// <summary>
        /// Used twice: as the first value reported when the worker starts, and as the step count
        /// that doingBarPlus divides by.
        /// </summary>
        const int STT_PROGRESS_BARCNT = 10;
        /// <summary>
        /// Written by the worker and read by WorkerInstall_end. It is reset to true at the start of
        /// each run, and any failed step sets it to false.
        /// </summary>
        bool bProgInstallResult = true;
        #endregion

        #region MainWindow constructor...

        /// <summary>
        /// 윈도우 생성자...
        /// </summary>
        public MainWindow()
        {
            // Every stored setting is copied into the statics before Reset below, because Reset
            // returns them to their defaults.
            bMasterMode = Properties.Settings.Default.MASTER_INSTALL;

            // 저장되있는 서버 정보를 Backup한다...
            strBrokerIpAddress = Properties.Settings.Default.BROKER_IPA;
            strBrokerMacAddress = Properties.Settings.Default.BROKER_MAC;
            strFaceMatchIpAddress = Properties.Settings.Default.FACEMATCH_IPA;
            strFaceMatchMacAddress = Properties.Settings.Default.FACEMATCH_MAC;
            iGuidMode = Properties.Settings.Default.GUID_TYPE;

            // 설치 Mode를 초기화 한다... 
            Properties.Settings.Default.Reset();
            // Receives the saved values before getLocalServerInfo replaces the face-match fields
            // with the addresses detected on this PC.
            ServerInformation.Instance.easyServerInfoSave(strBrokerIpAddress, strBrokerMacAddress,
                                                                 strFaceMatchIpAddress, strFaceMatchMacAddress, bMasterMode);

            // The tables must exist before any page or install step reads them.
            MainDataTableInit();

            // Local PC 의 [IP 주소] 및 [MAC 주소] 정보를 알아낸다...
            getLocalServerInfo();

            // In master mode the broker is this PC. It gets the detected local address, or the
            // saved face-match values if detection failed.
            if (bMasterMode == true)
            {
                strBrokerIpAddress = strFaceMatchIpAddress;
                strBrokerMacAddress = strFaceMatchMacAddress;
            }

            // Creates the named page controls. StartPageView, and everything after it, needs them
            // to exist.
            InitializeComponent();

            StartPageView();
        }

        //==========================================================================

        #region ManDataTableInit function...
        private void MainDataTableInit()
        {
            installTable = new DataTable();
            InstallStart.Instance.installTableRegist(installTable);

            brkServerInfoTable = new DataTable();
            ServerInfoTable.Instance.serverInfoTableRegist(brkServerInfoTable);
            ServerInfoTable.Instance.serverInfoTableAdd(brkServerInfoTable);

            fmServerInfoTable = new DataTable();
            ServerInfoTable.Instance.serverInfoTableRegist(fmServerInfoTable);
            ServerInfoTable.Instance.serverInfoTableAdd(fmServerInfoTable);

            licTable = new DataTable();
            LicInfoTable.Instance.licTableRegist(licTable);

            licInfoTable = new DataTable();
            LicInfoTable.Instance.licInfoTableRegist(licInfoTable);
        }
        #endregion
        //===================================================================

        #region local PC variable setting...

        /// <summary>
        /// 현재 PC의 [IP 주소] 및 [MAC 주소] 정보를 알아낸다...
        /// </summary>
        private void getLocalServerInfo()
        {
            // 실제 설치된 PC의 Network Device 정보...
            if (LicenseKeyManage.Instance.getNetworkInfoByPc() == true)
            {
                // Only replaced when getNetworkInfoByPc returns true. Otherwise the values read
                // from settings stay in place.
                strFaceMatchIpAddress = LicenseKeyManage.Instance.IPaddressInfo;
                strFaceMatchMacAddress = LicenseKeyManage.Instance.MACaddressInfo;
            }

            // OS 지역코드를 획득한다...
            System.Globalization.CultureInfo Cultur = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Exact match on the culture name. Any other culture puts English first and Japanese
            // second.
            if (Cultur.Name == "ja-JP")
            {
                strLang = "ja-jp";
                strLang2 = "en-us";
            }
            else
            {
                strLang = "en-us";
                strLang2 = "ja-jp";
            }
        }
        #endregion
        //==========================================================================

        #endregion
        //==================================================
        #region Buttons Event functions...

        #region Installing job...

        /// <summary>
        /// 자동설치 시작...
        /// </summary>
        private void AutoInstallStart()
        {
            string strErrMsg = string.Empty;

            // Builds installTable. On failure the error is shown and no worker starts, so the Next
            // button that InstallPageView hid stays hidden.
            if (!InstallStart.Instance.installTableSet(installTable, bMasterMode, strLang, strLang2, ref strErrMsg))
            {
                // Already on the UI thread, so the Main variant renders directly without the
                // dispatcher.
                doingInformationWriteMain(TELRARA900Startup.Properties.Resources.stpMsg02005, string.Empty, strErrMsg);
                return;
            }

            // The bar's scale is 0 to 10000, matching the raw values the worker reports.
            ucMiddlewarePage.progressBarInstall.Minimum = 0;
            ucMiddlewarePage.progressBarInstall.Maximum = (double)MAX_PROGRESS_BARCNT;
            ucMiddlewarePage.progressBarInstall.Value = 0;
            doingBar = 0;                            //내부 카운터용 변수
            // With a limit of 10, the third finished step reports 3 * 10000 / 10 = 3000.
            doneLimitBar = STT_PROGRESS_BARCNT;		                //종료 시점의 카운터 값(ProgressBar 값과는 연동하지 않음)

            // ReportProgress throws unless WorkerReportsProgress is true. The changed and end
            // handlers run on the UI thread because the worker is started from it.
            WorkerInstall = new BackgroundWorker();
            WorkerInstall.DoWork += WorkerInstall_doing;
            WorkerInstall.ProgressChanged += WorkerInstall_changed;
            WorkerInstall.RunWorkerCompleted += WorkerInstall_end;
            WorkerInstall.WorkerReportsProgress = true;
            WorkerInstall.RunWorkerAsync();
        }

        /// <summary>
        /// 자동설치 쓰레드 작업 수행...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkerInstall_doing(object sender, DoWorkEventArgs e)
        {
            // A small first value, 10 of 10000, so the bar moves as soon as work begins.
            WorkerInstall.ReportProgress(STT_PROGRESS_BARCNT);
            bProgInstallResult = true;

            // DB생성 및 프로그램 설치
            programInstallStart();

            // 서버의 정보를 등록한다...
            if (bProgInstallResult == true)
            {
                // Server registration runs only if every install row and database step succeeded.
                serverConfigurationSet();
            }
            // Fills the bar at the end whether the run succeeded or failed.
            WorkerInstall.ReportProgress(MAX_PROGRESS_BARCNT);
        }

        /// <summary>
        /// 설치프로그램 설치 시작
        /// </summary>
        private void programInstallStart()
        {
            //서버를 pg해당 명령을 먼저 처리한다...
            short nIdx = 0;
            // Reusable ref buffers, overwritten by installTableGet for each row.
            string strName = string.Empty;
            string strStart = string.Empty;
            string strParam = string.Empty;
            string strInfo = string.Empty;
            string strKind = string.Empty;
            string strWork = string.Empty;
            string strResultOk = string.Empty;
            string strResultNg = string.Empty;
            string strErrMsg = string.Empty;
            string currentDir = string.Empty;
            bool bDatabase = false;
            // Each installer command runs with the working directory switched to this parent
            // folder.
            string currentForder = FileUtility.Instance.ParentDirectoryGet();

            // nIdx starts at 0 and goes up by one per row. The loop ends when installTableGet
            // returns false for the current index.
            while (InstallStart.Instance.installTableGet(installTable,
                                                         nIdx,
                                                         ref strName,
                                                         ref strStart,
                                                         ref strParam,
                                                         ref strInfo,
                                                         ref strKind,
                                                         ref strWork,
                                                         ref strResultOk,
                                                         ref strResultNg))
            {
                // Database setup runs once, just before the row whose name equals the
                // INSTALL_ENVIRONMENT setting. bDatabase stops a later row with that name from
                // repeating it.
                if (strName == TELRARA900Startup.Properties.Settings.Default.INSTALL_ENVIRONMENT && bDatabase == false)
                {
                    // 포스트그레 설정파일 Copy 및 설정변경
                    postgreProcConfFileCopy();
                    postgreConfigurationSet(strFaceMatchIpAddress);
                    postgreRestart();

                    bool ret = false;
                    string step = "database";
                    string errLog = "";
                    Utilities.InitRdb rdb = new Utilities.InitRdb(AppDomain.CurrentDomain.BaseDirectory);
                    // Each pass sleeps 5 s and then checks. The fourth failed check has wellCount
                    // 4, which is over 3, so it gives up after about 20 s of waiting.
                    int wellCount = 0;                  // 일정 횟수 시도후 실패로간주
                    // 포스트그레 접속체크
                    while (false == ret)
                    {
                        System.Threading.Thread.Sleep(5000);
                        wellCount++;
                        ret = rdb.CheckConnection(out errLog);
                        if (ret == false && wellCount > 3)
                        {
                            // 연결 실패
                            bProgInstallResult = false;
                            doingInformationWrite(strInfo, step, strResultNg + "[" + errLog + "]");
                            // Returns from the whole row loop, so no further rows run and the
                            // worker skips server configuration.
                            return;
                        }
                        else
                        {
                            // Cleared so a failed attempt's text is not carried into the next try.
                            errLog = "";
                        }
                    }

                    // Database 정보입력
                    if (bMasterMode)
                    {
                        // BRK DB생성
                        ret = rdb.CreateBRK(out errLog);
                        // A failed create or initialize is logged but does not stop the steps
                        // after it. All of them run, and the check after bDatabase ends the loop.
                        if (ret == false)
                        {
                            bProgInstallResult = false;
                            doingInformationWrite(strInfo, step, strResultNg + "[" + errLog + "]");
                        }
                        else
                        {
                            doingInformationWrite(strInfo, step, "Create BRK database complete.");
                        }

                        ret = rdb.initilizeBRK(out errLog);
                        if (ret == false)
                        {
                            bProgInstallResult = false;
                            doingInformationWrite(strInfo, step, strResultNg + "[" + errLog + "]");
                        }
                        else
                        {
                            doingInformationWrite(strInfo, step, "Initialize BRK database complete.");
                        }
                    }
                    // MM DB생성
                    ret = rdb.CreateMM(out errLog);
                    if (ret == false)
                    {
                        bProgInstallResult = false;
                        doingInformationWrite(strInfo, step, strResultNg + "[" + errLog + "]");
                    }
                    else
                    {
                        doingInformationWrite(strInfo, step, "Create MM database complete.");
                    }
                    ret = rdb.initilizeMM(out errLog);
                    if (ret == false)
                    {
                        bProgInstallResult = false;
                        doingInformationWrite(strInfo, step, strResultNg + "[" + errLog + "]");
                    }
                    else
                    {
                        doingInformationWrite(strInfo, step, "Initialize MM database complete.");
                    }
                    // OMM DB생성
                    ret = rdb.CreateOMM(out errLog);
                    if (ret == false)
                    {
                        bProgInstallResult = false;
                        doingInformationWrite(strInfo, step, strResultNg + "[" + errLog + "]");
                    }
                    else
                    {
                        doingInformationWrite(strInfo, step, "Create OMM database complete.");
                    }
                    ret = rdb.initilizeOMM(out errLog);
                    if (ret == false)
                    {
                        bProgInstallResult = false;
                        doingInformationWrite(strInfo, step, strResultNg + "[" + errLog + "]");
                    }
                    else
                    {
                        doingInformationWrite(strInfo, step, "Initialize OMM database complete.");
                    }
                    // Set even when a step failed, just before the failure check returns.
                    bDatabase = true;
                    if (bProgInstallResult == false)
                    {
                        return;
                    }
                }

                // Logs the row's work text before its program is run.
                doingInformationWrite(strInfo, strKind, strWork);

                // The working directory is saved, switched for the install, and restored
                // afterwards. Relative paths in the command resolve against the parent folder, and
                // later code that builds paths from the working directory is not affected.
                currentDir = FileUtility.Instance.CurrentDirectoryGet();
                FileUtility.Instance.currentDirectorySet(currentForder);
                bool bInstall = InstallStart.Instance.ProgramInstall(strStart, strParam, ref strErrMsg);
                FileUtility.Instance.currentDirectorySet(currentDir);
                // A failed row is logged and marks the run as failed, but the loop still goes on
                // to the next row.
                if (bInstall == false)
                {
                    bProgInstallResult = false;
                    doingInformationWrite(strInfo, strKind, strResultNg + "[" + strErrMsg + "]");
                }
                else
                {
                    doingInformationWrite(strInfo, strKind, strResultOk);
                }
                // Each finished row moves the bar one step through doingBarPlus.
                WorkerInstall.ReportProgress(doingBarPlus());

                nIdx++;
            }
        }
        #endregion

        #region Postgre Configuration Setting

        private void postgreProcConfFileCopy()
        {
            // Relative to the current working directory, one level up.
            string strfilepath = "../" + Properties.Settings.Default.POSTGRESQL_CONF_PATH;
            InstallStart.Instance.postgreProcConfigFileCopy(strfilepath);
        }

        /// <summary>
        /// faceIp is the address detected on this PC by getLocalServerInfo.
        /// </summary>
        private void postgreConfigurationSet(string faceIp)
        {
            InstallStart.Instance.postgreConfigAppend(faceIp);
        }

        private void postgreRestart()
        {
            InstallStart.Instance.postgreRestart();
        }
        #endregion

        #region Server Configuration Setting…

        /// <summary>
        /// 서버의 정보를 등록한다...
        /// </summary>
        private void serverConfigurationSet()
        {
            // Copies of the statics so the call gets the values as they are when registration
            // starts.
            bool bRet = false;
            string strBrokerIpa = strBrokerIpAddress;
            string strBrokerMac = strBrokerMacAddress;
            string strFaceIpa = strFaceMatchIpAddress;
            string strFaceMac = strFaceMatchMacAddress;
            bool bMaster = bMasterMode;
            string strErrMsg = string.Empty;

            // Writes Start and then Complete, or the error text, to the log.
            doingInformationWrite("Server Configuration", "Register", "Start");
            bRet = ServerConfiguration.Instance.serverConfigurationSet(strBrokerIpa,
                                                                       strBrokerMac,
                                                                       strFaceIpa,
                                                                       strFaceMac,
                                                                       bMaster,
                                                                       ref strErrMsg);

            if (bRet == false)
            {
                bProgInstallResult = false;
                doingInformationWrite("Server Configuration", "Register", strErrMsg);
            }
            else
            {
                doingInformationWrite("Server Configuration", "Register", "Complete");
            }
            // Registration counts as one more progress step.
            WorkerInstall.ReportProgress(doingBarPlus());
        }
        #endregion

        #region Install POST job...
        /// <summary>
        /// Progress Bar 수행
        /// </summary>
        /// <returns>Progress Bar 수치</returns>
        private int doingBarPlus()
        {
            // Clamped to doneLimitBar - 1, so steps alone never fill the bar. With a limit of 10
            // it stops at 9 * 10000 / 10 = 9000 until the final report of 10000.
            doingBar++;

            if (doingBar >= (int)doneLimitBar)
            {
                doingBar = (int)doneLimitBar - 1;
            }
            // Integer arithmetic, so positions land on multiples of 1000 when the limit is 10.
            int nowbarpos = (int)((doingBar * MAX_PROGRESS_BARCNT) / doneLimitBar);

            return nowbarpos;
        }

        /// <summary>
        /// 설치 도중 ProgressBar의 진행상황을 반영한다
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkerInstall_changed(object sender, ProgressChangedEventArgs e)
        {
            // The value is already on the bar's 0 to 10000 scale.
            ucMiddlewarePage.progressBarInstall.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// 설치 완료시 메세지 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkerInstall_end(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error is set when DoWork threw. Either kind of failure shows the failure message
            // and keeps Next hidden.
            if (bProgInstallResult == true && e.Error == null)
            {
                doingInformationWrite(TELRARA900Startup.Properties.Resources.stpMsg02010, string.Empty, TELRARA900Startup.Properties.Resources.stpMsg02011);
                // Showing Next is the only way forward to the license step.
                this.Dispatcher.Invoke(new messageDelegate(nextButtonEnable), null);
            }
            else
            {
                doingInformationWrite(TELRARA900Startup.Properties.Resources.stpMsg02020, string.Empty, string.Empty);
                this.Dispatcher.Invoke(new messageDelegate(nextButtonDisable), null);
            }
        }

        /// <summary>
        /// Shows and enables the install page's Next button.
        /// </summary>
        private void nextButtonEnable()
        {
            ucMiddlewarePage.btnNext.Visibility = Visibility.Visible;
            ucMiddlewarePage.btnNext.IsEnabled = true;
        }

        /// <summary>
        /// Hides and disables the install page's Next button.
        /// </summary>
        private void nextButtonDisable()
        {
            ucMiddlewarePage.btnNext.Visibility = Visibility.Hidden;
            ucMiddlewarePage.btnNext.IsEnabled = false;
        }

        /// <summary>
        /// 프로그램 진행 상태를 전달하기 위한 변수 셋팅
        /// </summary>
        /// <param name="mainTitle"></param>
        /// <param name="subTitle"></param>
        /// <param name="msg"></param>
        private void doingInformationWriteMain(string mainTitle, string subTitle, string msg)
        {
            // Renders directly, so callers must already be on the UI thread.
            strAutoInstallMain = mainTitle;
            strAutoInstallSub = subTitle;
            strAutoInstallMessage = msg;

            doingInformationWrite();
        }

        /// <summary>
        /// For worker-thread callers: sets the staged fields, then renders them on the UI thread.
        /// </summary>
        private void doingInformationWrite(string mainTitle, string subTitle, string msg)
        {
            strAutoInstallMain = mainTitle;
            strAutoInstallSub = subTitle;
            strAutoInstallMessage = msg;

            // Invoke blocks the worker until the text is appended, so the shared statics are not
            // overwritten before the UI reads them.
            this.Dispatcher.Invoke(new messageDelegate(doingInformationWrite), null);
        }

        private void doingInformationWrite()
        {
            // An empty main title clears the log box instead of adding a line.
            if (strAutoInstallMain == string.Empty)
            {
                ucMiddlewarePage.tbkDescription.Text = string.Empty;
            }
            else
            {
                // Appends a line such as "[Server Configuration]: Register --- Start" and scrolls
                // to the end.
                ucMiddlewarePage.tbkDescription.Text += "[" + strAutoInstallMain + "]: " + strAutoInstallSub;
                ucMiddlewarePage.tbkDescription.Text += " --- " + strAutoInstallMessage + Environment.NewLine;
                ucMiddlewarePage.tbkDescription.ScrollToEnd();
            }
            return;
        }
        #endregion
        //=================================================================

        #region Server check function...

        /// <summary>
        /// 서버에 Connection을 체크하는 함수
        /// </summary>
        /// <returns>성공:true, 실패 false</returns>
        private bool serverCheck()
        {
            bool bRet = false;

            // The database type from the server selection box and the broker address from the text
            // box are read here on the UI thread, before the worker thread starts.
            string strDatabaseType = ucStartPage.ucServerIpSelect.cbxServerSel.SelectedValue.ToString();

            // Broker[Job] Server Ip Address
            string strBrokerIpAddr = ucStartPage.ucServerIpEnter.txtBrokerIpa.Text;

            string strErrMsg = string.Empty;
            bool bLocalSelect = bMasterMode;

            // Shared with the worker thread. Slots 0 to 2 are inputs, and slots 3 and 4 are error
            // text and result, written back by serverCheckExe.
            object[] args = new object[5];
            args[0] = strDatabaseType;
            args[1] = strBrokerIpAddr;
            args[2] = bLocalSelect;
            args[3] = strErrMsg;
            args[4] = bRet;

            thread = new Thread(new ParameterizedThreadStart(serverCheckExe));
            thread.Start(args);

            // ShowDialog blocks here until serverCheckExe closes the window through the
            // dispatcher. That is why slots 3 and 4 are ready to read below.
            waitDispOn(TELRARA900Startup.Properties.Resources.msg00036);

            strErrMsg = (string)args[3];
            bRet = (bool)args[4];
            thread = null;

            if (bRet == false)
            {
                // A failed check shows its error and keeps the wizard on step one.
                MessageBox.Show(strErrMsg, TELRARA900Startup.Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            return bRet;
        }

        /// <summary>
        /// Runs on the separate thread. It touches the UI only through waitDispOffByThread.
        /// </summary>
        private void serverCheckExe(object args)
        {
            object[] data = (object[])args;
            string strDatabaseType = (string)data[0];
            string strBrokerIpAddr = (string)data[1];
            bool bLocalSelect = (bool)data[2];
            string strErrMsg = (string)data[3];
            bool bRet = false;

            if (ServerInformation.Instance.serverInformationCheck(strDatabaseType, strBrokerIpAddr, bLocalSelect, ref strErrMsg) == true)
            {
                bRet = true;
            }

            // Results go back through the shared array because a thread start delegate cannot
            // return a value.
            data[3] = strErrMsg;
            data[4] = bRet;

            // Closing the wait window lets serverCheck return from ShowDialog.
            waitDispOffByThread();
        }
        #endregion
        //=================================================================

        #endregion
        //==================================================
        #region Progress View functions...

        private void StartPageView()
        {
            // Initial layout: step one highlighted, with only the start page visible.
            ucMainPage.Visibility = Visibility.Visible;

            step1DoingDisp();

            ucStartPage.Visibility = Visibility.Visible;
            ucMiddlewarePage.Visibility = Visibility.Hidden;
            ucTelrara900EasyLicensePage.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 1단계면 Step1-Actvie, 2단계이하는 회색
        /// </summary>
        private void step1DoingDisp()
        {
            // The active step gets the 255,17,0 border and 255,187,0 fill. The other steps get the
            // 253,246,246 border and 128 gray fill.
            ucMainPage.borderStep1.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 17, 0));
            ucMainPage.borderStep1.Background = new SolidColorBrush(Color.FromArgb(255, 255, 187, 0));

            ucMainPage.borderStep2.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep2.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));

            ucMainPage.borderStep3.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep3.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));

            ucMainPage.tbkDescription.Text = TELRARA900Startup.Properties.Resources.stpMsg01000;
        }

        /// <summary>
        /// 2단계면 Step1-Done, Step2-Active, 3단계이하는 회색
        /// </summary>
        private void step2DoingDisp()
        {
            // Same scheme as step one, with step two as the active one.
            ucMainPage.borderStep2.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 17, 0));
            ucMainPage.borderStep2.Background = new SolidColorBrush(Color.FromArgb(255, 255, 187, 0));

            ucMainPage.borderStep1.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep1.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));

            ucMainPage.borderStep3.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep3.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));

            ucMainPage.tbkDescription.Text = TELRARA900Startup.Properties.Resources.stpMsg02000;
        }

        /// <summary>
        /// 3단계면 Step1,2-Done, Step3-Active
        /// </summary>
        private void step3DoingDisp()
        {
            // Same scheme, with step three as the active one.
            ucMainPage.borderStep3.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 17, 0));
            ucMainPage.borderStep3.Background = new SolidColorBrush(Color.FromArgb(255, 255, 187, 0));

            ucMainPage.borderStep1.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep1.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));

            ucMainPage.borderStep2.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));
            ucMainPage.borderStep2.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));

            ucMainPage.tbkDescription.Text = TELRARA900Startup.Properties.Resources.stpMsg03000;
        }

        /// <summary>
        /// Next starts hidden and disabled. Only a successful WorkerInstall_end shows it.
        /// </summary>
        private void InstallPageView()
        {
            ucStartPage.Visibility = Visibility.Hidden;
            ucMiddlewarePage.Visibility = Visibility.Visible;
            ucMiddlewarePage.btnNext.Visibility = Visibility.Hidden;
            ucMiddlewarePage.btnNext.IsEnabled = false;
            ucTelrara900EasyLicensePage.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows only the license page and puts the cursor in the first registration key box.
        /// </summary>
        private void TELRARA900EasyLicensePageView()
        {
            ucStartPage.Visibility = Visibility.Hidden;
            ucMiddlewarePage.Visibility = Visibility.Hidden;
            ucTelrara900EasyLicensePage.Visibility = Visibility.Visible;

            ucTelrara900EasyLicensePage.ucLicenseRegist.txtRegistrationKey1.Focus();
        }

        /// <summary>
        /// Adds up camera counts and ID counts over all license rows by model name. For example,
        /// one 4-camera row and two 1000-ID rows give 4 and 2000.
        /// </summary>
        private void licInfoView()
        {
            int camCnt = 0;
            int kndCnt = 0;

            try
            {
                // An exception stops the loop and is only written to the console, so totals from
                // the rows already read are still shown.
                foreach (DataRow row in licTable.Rows)    // Loop over the rows.
                {
                    string str = (string)row["ModelName"];
                    switch (str)
                    {
                        case "WV-TELRARA900":
                        case "WV-TELRARA900W":
                            camCnt = camCnt + 4;
                            break;
                        case "WV-ASFE901":
                        case "WV-ASFE901W":
                            camCnt = camCnt + 1;
                            break;
                        case "WV-ASFE904":
                        case "WV-ASFE904W":
                            camCnt = camCnt + 4;
                            break;
                        case "WV-ASFE9000":
                        case "WV-ASFE9000W":
                            kndCnt = kndCnt + 1000;
                            break;
                        case "WV-ASFE9001":
                        case "WV-ASFE9001W":
                            kndCnt = kndCnt + 1000;
                            break;
                        case "WV-ASFE9005":
                        case "WV-ASFE9005W":
                            kndCnt = kndCnt + 5000;
                            break;
                        case "WV-ASFE9010":
                        case "WV-ASFE9010W":
                            kndCnt = kndCnt + 10000;
                            break;
                        case "WV-ASFE9150":
                        case "WV-ASFE9150W":
                            kndCnt = kndCnt + 150000;
                            break;
                        // Unknown model names add nothing to either total.
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            ucTelrara900EasyLicensePage.lblCamLicense.Visibility = Visibility.Visible;
            ucTelrara900EasyLicensePage.tbkCamLicense.Text = camCnt.ToString();
            // The ID license label is hidden when no ID models were counted.
            if (kndCnt == 0)
            {
                ucTelrara900EasyLicensePage.lblIdLicense.Visibility = Visibility.Hidden;
                ucTelrara900EasyLicensePage.tbkIdLicense.Text = string.Empty;
            }
            else
            {
                ucTelrara900EasyLicensePage.lblIdLicense.Visibility = Visibility.Visible;
                ucTelrara900EasyLicensePage.tbkIdLicense.Text = kndCnt.ToString();
            }
        }
        #endregion

        //==================================================
        #region Buttons Event Handler...

        private void ucBtnStep1Next_click(object sender, RoutedEventArgs e)
        {

            // 서버 Connecion 체크
            if (serverCheck() == false)
            {
                // The wizard stays on step one when the check fails.
                return;
            }
            // Page and step display switch before the install starts, so the install page is
            // visible for its log and progress.
            step2DoingDisp();                       // 2단계화면 시작
            InstallPageView();

            // 자동으로 설치를 진행한다...
            AutoInstallStart();
        }

        private void ucBtnInstallToNext_click(object sender, RoutedEventArgs e)
        {
            // Receives the error text from licenseLoadFromDB.
            string strErrMsg = string.Empty;

            step3DoingDisp();
            TELRARA900EasyLicensePageView();

            // Loads license data for this PC's address before licInfoView reads licTable.
            LicenseManagement.Instance.licenseLoadFromDB(strFaceMatchIpAddress, ref strErrMsg);
            licInfoView();
        }

        #endregion

        //==================================================
        #region functions...

        private void waitDispOn(string msg)
        {
            // ShowDialog is modal and returns only when waitDispOff closes this window.
            MessageProc = new ProcessMessageWindow(msg, false, false);
            MessageProc.ShowDialog();
        }

        private void waitDispOffByThread()
        {
            try
            {
                // Marshals the close to the UI thread. Failures are written to the console and not
                // thrown.
                this.Dispatcher.Invoke(new messageDelegate(waitDispOff), null);
            }
            catch (Exception e)
            {
                Console.WriteLine("waitDispOffByThread: " + e.Message);
                return;
            }
        }

        private void waitDispOff()
        {
            try
            {
                // Closes the window that waitDispOn last opened.
                MessageProc.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("waitDispOff: " + e.Message);
                return;
            }
        }

        /// <summary>
        /// Parameterless delegate used to run UI updates through Dispatcher.Invoke.
        /// </summary>
        delegate void messageDelegate();

        #endregion
    }
}
