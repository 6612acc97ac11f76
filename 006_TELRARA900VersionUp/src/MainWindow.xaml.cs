/*
 * Runs a two-step WPF wizard that upgrades an existing installation in place. The constructor
 * loads settings and working tables, ends the process unless the OMM database reports a v4 server
 * version, and picks master or agent mode by looking for a BRK database on the local PostgreSQL
 * server. Pressing Next on the first page starts a BackgroundWorker that reads the rows of
 * installTable by index and dispatches each row's mode to a handler. Handlers check service
 * status, kill tool processes, copy program files, run external programs, truncate tables or write
 * registry values. Messages written from the worker reach the UI thread through Dispatcher.Invoke,
 * using static strings as the hand-off. The last page offers a reboot through WMI and then ends
 * the process.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Threading;

using CydeRio.SubWindows;

// メッセージ出力
using TELRARA900VersionUp.Properties;

// 各種機能関連
using TELRARA900VersionUp.Utilities;
using System.Diagnostics;
using System.Windows.Threading;
using Npgsql;
using System.Security.Principal;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Management;
using System.Management.Instrumentation;

namespace TELRARA900VersionUp
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>

    //--ページ表示切替方法:ロードされたページを不可視化--
    public partial class MainWindow : Window
    {
        //--LogDisp--
        public static bool DBG_PAGEDSP = true;

        //--Master/Agent--
        public static Boolean bMasterMode = true;
        public static Boolean bInstallStart = false;
        public static Boolean bUpdateStart = false;

        //-- 個別設定環境情報ファイル
        private const string FACE_PROC_FILE_PATH = "./";
        /// <summary>
        /// procNameSet opens FACE_PROC_FILE_PATH + this name, so the file is looked up relative to
        /// the process's current directory, not the folder of the executable.
        /// </summary>
        private const string FACE_PROC_FILE_NAME = "faceProcname.txt";
        /// <summary>
        /// The ProcIndCtrl key and the ProcNName keys are matched with "=" appended at the start of
        /// a line. The two sequence markers and END are matched as bare prefixes.
        /// </summary>
        private const string PROC_IND_CTRL = "ProcIndCtrl";
        private const string PROG1_NAME = "Prog1Name";
        private const string PROC1_NAME = "Proc1Name";
        private const string PROC2_NAME = "Proc2Name";
        private const string PROC3_NAME = "Proc3Name";
        private const string PROC4_NAME = "Proc4Name";
        private const string PROC5_NAME = "Proc5Name";
        private const string PROC6_NAME = "Proc6Name";
        private const string PROC7_NAME = "Proc7Name";
        private const string PROC8_NAME = "Proc8Name";
        private const string PROC9_NAME = "Proc9Name";
        private const string PROC10_NAME = "Proc10Name";
        private const string PROC_STARTSEQ_CTRL = "ProcStartSeq";
        private const string PROC_STOPSEQ_CTRL = "ProcStopSeq";
        private const string PROC_SEQEND_CTRL = "END";
        private const int SEL_PROC_ALL = 0;
        private const int SEL_PROC1 = 1;
        private const int SEL_PROC2 = 2;
        private const int SEL_PROC3 = 3;
        private const int SEL_PROC4 = 4;
        private const int SEL_PROC5 = 5;
        private const int SEL_PROC6 = 6;
        private const int SEL_PROC7 = 7;
        private const int SEL_PROC8 = 8;
        private const int SEL_PROC9 = 9;
        private const int SEL_PROC10 = 10;
        private const int KIND_STARTING = 1;
        private const int KIND_STOPPING = 0;

        //-- MAXプロセス数
        private const short MAX_PROCESS_NUM = 9;

        //-- プログラムパス
        private const string PROGRAM_FILE_PATH = "C:\\TELRARA900";
        private bool bProgInstallResult = true;

        //--サーバ情報
        public static string strMPRID = string.Empty;
        /// <summary>
        /// getLocalServerInfo sets this to "ja-jp" only for a ja-JP thread culture and to "en-us"
        /// for every other culture.
        /// </summary>
        public static string strLang = "en-us";
        public static string strBrokerIpAddress = string.Empty;
        public static string strBrokerMacAddress = string.Empty;
        public static string strFaceMatchIpAddress = string.Empty;
        public static string strFaceMatchMacAddress = string.Empty;
        public static string strMacSearchStartIpAddres = string.Empty;
        public static string strMacSearchEndIpAddres = string.Empty;
        public static int iGuidMode = -1;

        //--自動インストール関連
        public static string strAutoInstallMain = string.Empty;
        /// <summary>
        /// These three strings are the hand-off between the worker thread and the parameterless
        /// doingInformationWrite. Callers fill them and then run that overload on the UI thread.
        /// </summary>
        public static string strAutoInstallSub = string.Empty;
        public static string strAutoInstallMessage = string.Empty;

        /// <summary>
        /// Created empty in MainDataTableInit. programUpdateStart passes it to installTableSet with
        /// bMasterMode, then reads rows from it by index through installTableGet.
        /// </summary>
        public static System.Data.DataTable installTable;
        public static System.Data.DataTable brkServerInfoTable;
        public static System.Data.DataTable fmServerInfoTable;
        public static System.Data.DataTable cameraInfoTable;
        public static System.Data.DataTable licTable;
        public static System.Data.DataTable licInfoTable;
        public static System.Data.DataTable macTable;
        public static System.Data.DataTable camListTable;


        //-- アップデートサーバ時利用
        const int MAX_PROGRESS_BARCNT = 1000;
        /// <summary>
        /// This is the first value reported when an update starts, and also the divisor in
        /// doingBarPlus. With 10, each finished step moves the 1000-unit bar by 100 until the cap
        /// of 900.
        /// </summary>
        const int STT_PROGRESS_BARCNT = 10;
        /// <summary>
        /// WorkerUpdate_doing sets this true at the start, and the first failing step sets it
        /// false. It ends the row loop in programUpdateStart and selects the final message and
        /// button state in WorkerUpdate_end.
        /// </summary>
        private bool bProgUpdateResult = true;
        /// <summary>
        /// Counts finished steps. doingBarPlus turns the count into a bar value, and
        /// AutoUpdateStart resets it to 0 for each run.
        /// </summary>
        private int doingBar;
        private int doneLimitBar;
        /// <summary>
        /// AutoUpdateStart creates a new worker for each run. eachModeProc reports progress through
        /// it from the worker thread.
        /// </summary>
        private BackgroundWorker WorkerUpdate;

        //-- インストールサーバ時利用
        private BackgroundWorker WorkerInstall;
        
        //-- 個別設定環境情報利用
        private bool bIndCtrl = false;
        private int iDoProcess = -1;
        /// <summary>
        /// Holds service names read from Proc1Name to Proc10Name in faceProcname.txt, in that
        /// order. Keys the file does not give keep their earlier or empty value, and the values
        /// persist between calls because the array is a field.
        /// </summary>
        private string[] strProcName = new string[] { "", "", "", "", "", "", "", "", "", "" };
        /// <summary>
        /// This is the default start order. procNameSet replaces it only when the file lists
        /// exactly nine numbers between ProcStartSeq and END, and iStopSeq is handled the same way
        /// for ProcStopSeq.
        /// </summary>
        private short[] iStartSeq = new short[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        private short[] iStopSeq = new short[] { 9, 8, 7, 6, 5, 4, 3, 2, 1 };
        private int selProc;

        //-- 各コンフィグ削除確認
        private string strCofigName = "CydeRio";
        /// <summary>
        /// This name and strCofigName are passed to Process.GetProcessesByName, which matches
        /// process names without the .exe extension. configModeProc kills every instance of both.
        /// </summary>
        private string strMonitorName = "TELRARA900ShutdownMonitor";
        //-- 各コンフィグ起動確認
        Thread thread = null;
        private bool threadStatus = false;
        //-- Busy表示
        ProcessMessageWindow MessageProc = null;

        //--バックアップ関連
        public static string strBackupDirPath = string.Empty;

        //--他スレッドからのMainwindowハンドルアクセス
        delegate void messageDelegate();

        /// <summary>
        /// The order of steps matters. The static server fields must be read before the settings
        /// are reset. versionCheck and ServerModeCheck run before any window content exists, so a
        /// failed check ends the process with only a message box. InitializeComponent must precede
        /// StartPageView, because that method uses the named pages.
        /// </summary>
        public MainWindow()
        {
            //-- アプリケーション起動時の初期化
            bMasterMode = TELRARA900VersionUp.Properties.Settings.Default.MASTER_INSTALL;

            strBrokerIpAddress = TELRARA900VersionUp.Properties.Settings.Default.BROKER_IPA;
            strBrokerMacAddress = TELRARA900VersionUp.Properties.Settings.Default.BROKER_MAC;

            strFaceMatchIpAddress = TELRARA900VersionUp.Properties.Settings.Default.FACEMATCH_IPA;
            strFaceMatchMacAddress = TELRARA900VersionUp.Properties.Settings.Default.FACEMATCH_MAC;
            iGuidMode = TELRARA900VersionUp.Properties.Settings.Default.GUID_TYPE;

            // Settings are read into the static fields first and then reset to defaults; the
            // server addresses and the mode read here are saved back.
            TELRARA900VersionUp.Properties.Settings.Default.Reset();
            TELRARA900VersionUp.Utilities.SystemUnit.ServerInformation.Instance.easyServerInfoSave(strBrokerIpAddress, strBrokerMacAddress, strFaceMatchIpAddress, strFaceMatchMacAddress, bMasterMode);

            //-- 設定ファイル再読み込み
            MainDataTableInit();

            // versionCheck returns 0 for a v4 server. It returns 1 once the version query has run
            // with a different major version, and -1 when no connection or reader is obtained.
            // Both non-zero results show a message and end the process.
            switch (versionCheck("OMM"))
            {
                case -1:
                    //-- 4.x以外(3.x以前のバージョン管理テーブル)
                    MessageBox.Show(TELRARA900VersionUp.Properties.Resources.dmsg1002, TELRARA900VersionUp.Properties.Resources.msg00000, MessageBoxButton.OK, MessageBoxImage.Hand);
                    // Environment.Exit ends the process at once, so the break after it is not
                    // reached.
                    Environment.Exit(0);
                    break;
                case 1:
                    //-- 4.x以外(本製品用OMMが未構築)
                    MessageBox.Show(TELRARA900VersionUp.Properties.Resources.dmsg1001, TELRARA900VersionUp.Properties.Resources.msg00000, MessageBoxButton.OK, MessageBoxImage.Hand);
                    Environment.Exit(0);
                    break;
                default:
                    break;
            }

            //--4.10-007 
            getLocalServerInfo();

            //-- BRKかFMかの判定
            switch(ServerModeCheck())
            {
                // ServerModeCheck returns only 0 or 1, so one of the next two cases runs.
                case -1:
                    MessageBox.Show(TELRARA900VersionUp.Properties.Resources.dmsg1002, TELRARA900VersionUp.Properties.Resources.msg00000, MessageBoxButton.OK, MessageBoxImage.Hand);
                    Environment.Exit(0);
                    break;

                // A BRK database on this machine means master mode. The broker address pair
                // becomes the local face-match pair, which getLocalServerInfo may just have
                // replaced with this PC's own address; that is why getLocalServerInfo runs before
                // this switch.
                case 1:
                    bMasterMode = true;
                    strBrokerIpAddress = strFaceMatchIpAddress;
                    strBrokerMacAddress = strFaceMatchMacAddress;
                    break;

                // With no BRK database the program runs as agent, and the broker address read from
                // settings is kept.
                case 0:
                    bMasterMode = false;
                    break;
                default:
                    bMasterMode = true;
                    break;
            }


            InitializeComponent();
            StartPageView();
        }

        //-- インストールファイルテーブル取得
        private void MainDataTableInit()
        {
            // インストールテーブル登録
            installTable = new System.Data.DataTable();
            // Every table is created afresh, so a second call discards earlier contents. The
            // broker and face-match tables go through the same Regist and Add calls and differ
            // only in which static field holds them.
            TELRARA900VersionUp.Utilities.SystemUnit.InstallStart.Instance.installTableRegist(installTable);

            //-- サーバ情報テーブル登録(ブローカー)
            brkServerInfoTable = new System.Data.DataTable();
            TELRARA900VersionUp.Utilities.DataTableUnit.ServerInfoTable.Instance.serverInfoTableRegist(brkServerInfoTable);
            TELRARA900VersionUp.Utilities.DataTableUnit.ServerInfoTable.Instance.serverInfoTableAdd(brkServerInfoTable);

            //-- サーバ情報テーブル登録(照合)
            fmServerInfoTable = new System.Data.DataTable();
            TELRARA900VersionUp.Utilities.DataTableUnit.ServerInfoTable.Instance.serverInfoTableRegist(fmServerInfoTable);
            TELRARA900VersionUp.Utilities.DataTableUnit.ServerInfoTable.Instance.serverInfoTableAdd(fmServerInfoTable);

            //--4.8.1-040------------------------------------
            // MAXライセンステーブル登録
            licTable = new System.Data.DataTable();
            TELRARA900VersionUp.Utilities.DataTableUnit.LicInfoTable.Instance.licTableRegist(licTable);
            // MAXライセンステーブル登録
            licInfoTable = new DataTable();
            TELRARA900VersionUp.Utilities.DataTableUnit.LicInfoTable.Instance.licInfoTableRegist(licInfoTable);
            //-----------------------------------------------
        }

        //--4.10-007 ローカルサーバ情報取得
        private void getLocalServerInfo()
        {
            //-- License manage Onlyならば
            if (TELRARA900VersionUp.Utilities.KMSUnit.LicenseKeyManage.Instance.getNetworkInfoByPc())
            {
                // When getNetworkInfoByPc reports success, this PC's address pair replaces the
                // FACEMATCH values read from settings. Otherwise the settings values stay.
                strFaceMatchIpAddress = TELRARA900VersionUp.Utilities.KMSUnit.LicenseKeyManage.Instance.IPaddressInfo;
                strFaceMatchMacAddress = TELRARA900VersionUp.Utilities.KMSUnit.LicenseKeyManage.Instance.MACaddressInfo;
            }
            //--4.6.1-048 
            // 端末ロケール情報取得
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Only the exact culture name ja-JP maps to Japanese. Any other name, including
            // neutral "ja", falls back to en-us.
            if (ci.Name == "ja-JP")
            {
                strLang = "ja-jp";
            }
            else
            {
                strLang = "en-us";
            }
        }

        //-- アップデート処理（Agent） ▼▼▼▼▼▼▼▼▼▼ --
        private void AutoUpdateStart()
        {
            // Runs on the UI thread from the Next click. The bar counts in units of 0 to 1000
            // rather than percent, so ReportProgress values can be assigned to it directly.
            ucMiddlewarePage.progressBarInstall.Minimum = 0.0d;
            ucMiddlewarePage.progressBarInstall.Maximum = MAX_PROGRESS_BARCNT;
            ucMiddlewarePage.progressBarInstall.Value = 0.0d;

            //--処理中表示
            doingBar = 0;
            // With doingBar at 0 and a limit of 10, doingBarPlus yields 100, 200 and so on up to
            // 900 as steps finish. The last 100 units are left for the success report.
            doneLimitBar = STT_PROGRESS_BARCNT;

            // A BackgroundWorker created on the UI thread raises ProgressChanged and
            // RunWorkerCompleted back on that thread. Those handlers may touch controls directly,
            // but DoWork may not.
            WorkerUpdate = new BackgroundWorker();
            //-- 処理の進行を受け取るハンドラを登録
            WorkerUpdate.DoWork += new DoWorkEventHandler(WorkerUpdate_doing);
            WorkerUpdate.ProgressChanged += new ProgressChangedEventHandler(WorkerUpdate_changed);
            WorkerUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerUpdate_end);
            // ReportProgress throws InvalidOperationException unless this is set before the run
            // starts.
            WorkerUpdate.WorkerReportsProgress = true;
            //-- 非同期処理スタート
            WorkerUpdate.RunWorkerAsync();

        }

        /// <summary>
        /// 非同期処理メイン(アップデート)
        /// </summary>
        /// <returns></returns>
        private void WorkerUpdate_doing(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread. This first report of 10 shows 1% of the 1000-unit bar
            // before any step begins.
            WorkerUpdate.ReportProgress(STT_PROGRESS_BARCNT);
            // Reset on every run so the result of an earlier run cannot carry over.
            // programUpdateStart then stores each step's result here.
            bProgUpdateResult = true;

            //-- アップデートテーブルの取得
            programUpdateStart();

            // The bar jumps to its full 1000 only when every step succeeded. After a failure it
            // stays at the value of the last step.
            if (bProgUpdateResult)
            {
                //-- 非同期処理の終了(バー最終値の指定)
                WorkerUpdate.ReportProgress(MAX_PROGRESS_BARCNT);
            }

        }

        /// <summary>
        /// Drives the update. installTableSet first prepares installTable for master or agent mode,
        /// then installTableGet returns one row per index, and each row's fields go to
        /// eachModeProc.
        /// </summary>
        private void programUpdateStart()
        {
            // mode is never changed, so installTableSet always receives an empty mode string
            // together with bMasterMode.
            string mode = "";
            short mode2 = 0;
            // Row index for installTableGet. It starts at 0 and grows by one after each processed
            // row.
            short i = 0;
            string path = string.Empty;
            string ext = string.Empty;
            string msg = string.Empty;
            string stmsg = string.Empty;
            string endmsg = string.Empty;
            string errmsg = string.Empty;
            string emsg = string.Empty;

            //-- Master/Slave指定
            if (!TELRARA900VersionUp.Utilities.SystemUnit.InstallStart.Instance.installTableSet(installTable, bMasterMode, mode, ref emsg))
            {
                // A failed setup is written through the same message path, and no step runs.
                // WorkerUpdate_end then shows the failure text and keeps Next hidden.
                doingInformationWriteMain(TELRARA900VersionUp.Properties.Resources.stpMsg02005, string.Empty, emsg);
                bProgUpdateResult = false;
                return;
            }

            //-- Master/Slaveに合わせたテーブル取得
            while (TELRARA900VersionUp.Utilities.SystemUnit.InstallStart.Instance.installTableGet(installTable, i, ref mode2, ref path, ref ext, ref msg, ref stmsg, ref endmsg, ref errmsg, ref emsg) && bProgUpdateResult)
            {
                // The loop runs while installTableGet yields row i and every step so far
                // succeeded. installTableGet is tested first, so after a failure one more row is
                // fetched before the flag stops the loop.
                bProgUpdateResult = eachModeProc(mode2, path, ext, msg, stmsg, endmsg, errmsg, emsg);
                i++;
            }
        }

        /// <summary>
        /// 非同期処理 : 処理進行状況
        /// </summary>
        private void WorkerUpdate_changed(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage carries the raw 0–1000 value passed to ReportProgress. That value
            // fits the bar's Maximum set in AutoUpdateStart.
            ucMiddlewarePage.progressBarInstall.Value = e.ProgressPercentage;            
        }

        /// <summary>
        /// 非同期処理 : 処理完了
        /// </summary>        
        private void WorkerUpdate_end(object sender, RunWorkerCompletedEventArgs e)
        {
            //-- 非同期処理の終了
            //--プロセス停止/各起動失敗の場合
            if (bProgUpdateResult)
            {
                // Runs on the UI thread after DoWork returns. Success writes the completion text
                // and shows Next; failure writes the failure text and keeps Next hidden.
                doingInformationWrite(TELRARA900VersionUp.Properties.Resources.stpMsg02010, string.Empty, TELRARA900VersionUp.Properties.Resources.stpMsg02011);
                this.Dispatcher.Invoke(new messageDelegate(nextButtonEnable));
            }
            else
            {
                doingInformationWrite(TELRARA900VersionUp.Properties.Resources.stpMsg02020, string.Empty, string.Empty);
                this.Dispatcher.Invoke(new messageDelegate(nextButtonDisable));
            }
        }


        /// <summary>
        /// 非同期処理メイン(アップデート)
        /// </summary>
        /// <returns></returns>
        private bool eachModeProc(short mode, string path, string opt, string title, string subtitle, string sttmsg, string endmsg, string errmsg)
        {
            // Handles one row. Modes 2 to 9 each write a start line, run their handler, write the
            // end or error line and advance the bar by one step. Mode 1 and unknown modes do
            // nothing, return true and leave the bar where it is.
            bool bAllRet = true;
            string emsg = string.Empty;

            switch (mode)
            {
                case 5: //-- サービス停止/起動
                    //-- 処理開始メッセージ
                    doingInformationWrite(title, subtitle, sttmsg);
                    // serviceModeProc ignores its arguments. It rereads faceProcname.txt and
                    // succeeds only if none of the checked services reports status 1.
                    if (serviceModeProc(path, opt, title, subtitle))
                    {
                        //-- 処理完了メッセージ
                        doingInformationWrite(title, subtitle, endmsg);
                    }
                    else
                    {
                        bAllRet = false;
                        doingInformationWrite(title, subtitle, errmsg);
                    }
                    //-- Progress
                    WorkerUpdate.ReportProgress(doingBarPlus());
                    break;
                case 6: //-- コンフィグツール(monitor)強制終了
                    //-- 処理開始メッセージ
                    doingInformationWrite(title, subtitle, sttmsg);
                    // configModeProc ignores its arguments too. It kills the processes named by
                    // strCofigName and strMonitorName.
                    if (configModeProc(path, opt, title, subtitle))
                    {
                        //-- 処理完了メッセージ
                        doingInformationWrite(title, subtitle, endmsg);
                    }
                    else
                    {
                        bAllRet = false;
                        doingInformationWrite(title, subtitle, errmsg);
                    }
                    //-- Progress
                    WorkerUpdate.ReportProgress(doingBarPlus());
                    break;
                case 4:
                    //-- 処理開始メッセージ
                    doingInformationWrite(title, subtitle, sttmsg);
                    // For mode 4, opt names the source folder under the current directory and path
                    // is not used.
                    if (programUpdateModeProc(path, opt, title, subtitle, ref emsg))
                    {
                        //-- 処理完了メッセージ
                        doingInformationWrite(title, subtitle, endmsg);
                    }
                    else
                    {
                        bAllRet = false;
                        // For modes 4, 7, 3, 8 and 9, a non-empty message from the handler
                        // replaces the table's error text. An empty message leaves the table's
                        // text as it is.
                        if (emsg != "")
                        {
                            errmsg = emsg;
                        }
                        doingInformationWrite(title, subtitle, errmsg);
                    }
                    //-- Progress
                    WorkerUpdate.ReportProgress(doingBarPlus());
                    break;
                case 7: //-- スケジューラ設定解除/再登録
                    //-- 処理開始メッセージ
                    doingInformationWrite(title, subtitle, sttmsg);
                    // Modes 7 and 3 both pass the path, joined to the current directory, and opt
                    // to the same ProgramInstall call. They differ only in the messages taken from
                    // the table.
                    if (schedulerModeProc(path, opt, title, subtitle, ref emsg))
                    {
                        //-- 処理完了メッセージ
                        doingInformationWrite(title, subtitle, endmsg);
                    }
                    else
                    {
                        bAllRet = false;
                        if (emsg != "")
                        {
                            errmsg = emsg;
                        }
                        doingInformationWrite(title, subtitle, errmsg);
                    }
                    //-- Progress
                    WorkerUpdate.ReportProgress(doingBarPlus());
                    break;

                //-- SQLコマンド利用処理
                case 3:
                    //-- 処理開始メッセージ
                    doingInformationWrite(title, subtitle, sttmsg);
                    if (sqlModeProc(path, opt, title, subtitle, ref emsg))
                    {
                        //-- 処理完了メッセージ
                        doingInformationWrite(title, subtitle, endmsg);
                    }
                    else
                    {
                        bAllRet = false;
                        if (emsg != "")
                        {
                            errmsg = emsg;
                        }
                        doingInformationWrite(title, subtitle, errmsg);
                    }
                    //-- Progress
                    WorkerUpdate.ReportProgress(doingBarPlus());
                    break;

                //-- MDDBチェック
                case 8:
                    //-- 処理開始メッセージ
                    doingInformationWrite(title, subtitle, sttmsg);
                    // The row's path and opt are not used here. mddbModeProc runs the program
                    // named by the MDDB_CHECK_PROG setting.
                    if (mddbModeProc(path, opt, title, subtitle, ref emsg))
                    {
                        //-- 処理完了メッセージ
                        doingInformationWrite(title, subtitle, endmsg);
                    }
                    else
                    {
                        bAllRet = false;
                        if (emsg != "")
                        {
                            errmsg = emsg;
                        }
                        doingInformationWrite(title, subtitle, errmsg);
                    }
                    //-- Progress
                    WorkerUpdate.ReportProgress(doingBarPlus());
                    break;

                //-- リレーショナルデータベースTRUNCATE
                case 9:
                    //-- 6.6.x-025
                    string titleExt = subtitle;
                    // For mode 9, path is a table name and opt a database name. A non-empty table
                    // name is appended in brackets; for example, subtitle "DB" and path "t1" give
                    // "DB[t1]".
                    if (path != "")
                    {
                        titleExt = subtitle + "[" + path + "]";
                    }
                    //-- 処理開始メッセージ
                    doingInformationWrite(title, titleExt, sttmsg);
                    // With an empty path, rdbModeProc returns true without connecting, so the row
                    // only logs its start and end lines.
                    if (rdbModeProc(path, opt, title, titleExt, ref emsg))
                    {
                        //-- 処理完了メッセージ
                        doingInformationWrite(title, titleExt, endmsg);
                    }
                    else
                    {
                        bAllRet = false;
                        if (emsg != "")
                        {
                            errmsg = emsg;
                        }
                        doingInformationWrite(title, subtitle, errmsg);
                    }
                    //-- Progress
                    WorkerUpdate.ReportProgress(doingBarPlus());
                    break;

                //-- Registry登録
                case 2:
                    //-- 処理開始メッセージ
                    doingInformationWrite(title, subtitle, sttmsg);
                    // Mode 2 uses only the row's messages. The registry values it writes are fixed
                    // in shutdownWaitTimeSet and shutdownNonLogonDisable.
                    if (regModeProc())
                    {
                        //-- 処理完了メッセージ
                        doingInformationWrite(title, subtitle, endmsg);
                    }
                    else
                    {
                        bAllRet = false;
                        doingInformationWrite(title, subtitle, errmsg);
                    }
                    //-- Progress
                    WorkerUpdate.ReportProgress(doingBarPlus());
                    break;
                case 1:
                default:
                    break;
            }
            return bAllRet;
        }

        /// <summary>
        /// サービスプロセスモード : サービスプロセスの停止と起動
        /// </summary>
        private bool serviceModeProc(string path, string opt, string title, string subtitle)
        {
            bool bRet = false;

            //-- プロセス名取得
            procNameSet();

            // procNameSet must run first, because procStatusCheck reads the strProcName entries it
            // fills. If the file cannot be read, the names keep their previous or empty values.
            bRet = procStatusCheck();

            return bRet;
        }

        /// <summary>
        /// プロセス名取得
        /// </summary>
        private void procNameSet()
        {
            // Reads the file line by line as a small state machine. Mode 0 reads key=value lines.
            // Mode 1 collects start-order numbers after a ProcStartSeq line, and mode 2 collects
            // stop-order numbers after ProcStopSeq, each until a line starting with END returns to
            // mode 0.
            StreamReader fileRead = null;

            try
            {
                //-- 注)Readメソッドではヌル文字が取得されないため，ReadLineで取得

                short mode = 0;
                // Counts and buffers are local. An order therefore replaces its field only when a
                // complete list of MAX_PROCESS_NUM numbers was read in this call.
                short iStartSeq_cnt = 0;
                short iStopSeq_cnt = 0;
                short[] iStartSeq_buf = new short[MAX_PROCESS_NUM];
                short[] iStopSeq_buf = new short[MAX_PROCESS_NUM];

                using (fileRead = new StreamReader(FACE_PROC_FILE_PATH + FACE_PROC_FILE_NAME, Encoding.UTF8))
                {
                    // Peek returns -1 at the end of the file, which ends the loop.
                    while (!(fileRead.Peek() < 0))
                    {
                        String strBuf = fileRead.ReadLine();
                        if (strBuf != null)
                        {
                            switch (mode)
                            {
                                case 0:
                                    // ProcIndCtrl is tested in its own if, not in the else-if
                                    // chain. A value of "1" sets bIndCtrl true and any other value
                                    // sets it false.
                                    if (strBuf.StartsWith(PROC_IND_CTRL + "="))
                                    {
                                        String strIndCtrlBuf = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(PROC_IND_CTRL.Length + 1));
                                        if (strIndCtrlBuf == "1")
                                        {
                                            bIndCtrl = true;
                                        }
                                        else
                                        {
                                            bIndCtrl = false;
                                        }
                                    }
                                    // Each ProcNName key stores its value in slot N-1; for
                                    // example, a Proc3Name line fills strProcName[2]. A later line
                                    // with the same key overwrites the earlier value.
                                    if (strBuf.StartsWith(PROC1_NAME + "="))
                                    {
                                        strProcName[0] = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(PROC1_NAME.Length + 1));
                                    }
                                    else if (strBuf.StartsWith(PROC2_NAME + "="))
                                    {
                                        strProcName[1] = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(PROC2_NAME.Length + 1));
                                    }
                                    else if (strBuf.StartsWith(PROC3_NAME + "="))
                                    {
                                        strProcName[2] = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(PROC3_NAME.Length + 1));
                                    }
                                    else if (strBuf.StartsWith(PROC4_NAME + "="))
                                    {
                                        strProcName[3] = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(PROC4_NAME.Length + 1));
                                    }
                                    else if (strBuf.StartsWith(PROC5_NAME + "="))
                                    {
                                        strProcName[4] = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(PROC5_NAME.Length + 1));
                                    }
                                    else if (strBuf.StartsWith(PROC6_NAME + "="))
                                    {
                                        strProcName[5] = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(PROC6_NAME.Length + 1));
                                    }
                                    else if (strBuf.StartsWith(PROC7_NAME + "="))
                                    {
                                        strProcName[6] = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(PROC7_NAME.Length + 1));
                                    }
                                    else if (strBuf.StartsWith(PROC8_NAME + "="))
                                    {
                                        strProcName[7] = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(PROC8_NAME.Length + 1));
                                    }
                                    else if (strBuf.StartsWith(PROC9_NAME + "="))
                                    {
                                        strProcName[8] = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(PROC9_NAME.Length + 1));
                                    }
                                    else if (strBuf.StartsWith(PROC10_NAME + "="))
                                    {
                                        strProcName[9] = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(PROC10_NAME.Length + 1));
                                    }
                                    else if (strBuf.StartsWith(PROC_STARTSEQ_CTRL))
                                    {
                                        // The marker is matched as a prefix without "=", so any
                                        // line beginning with ProcStartSeq switches to collecting
                                        // start numbers.
                                        mode = 1;
                                    }
                                    else if (strBuf.StartsWith(PROC_STOPSEQ_CTRL))
                                    {
                                        mode = 2;
                                    }
                                    break;
                                case 1:
                                    if (strBuf.StartsWith(PROC_SEQEND_CTRL))
                                    {
                                        //-- 各プロセス情報が既に格納されていれば処理順の更新
                                        if (iStartSeq_cnt == TELRARA900VersionUp.MainWindow.MAX_PROCESS_NUM) //-- このチェックが必要
                                        {
                                            // When exactly nine numbers were read, they are copied
                                            // over iStartSeq in file order. With fewer, the
                                            // current order stays.
                                            short i = 0;
                                            foreach (short iStartSeq_item in iStartSeq_buf)
                                            {
                                                iStartSeq[i] = iStartSeq_item;
                                                i++;
                                            }
                                        }
                                        mode = 0;
                                    }
                                    else
                                    {
                                        // Each line between the marker and END must be a single
                                        // number for Convert.ToInt16. A non-number, or a tenth
                                        // number that overflows the nine-slot buffer, throws; the
                                        // catch below then ends the whole parse and keeps the
                                        // values already stored.
                                        String strbufSeq = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(0));
                                        iStartSeq_buf[iStartSeq_cnt] = Convert.ToInt16(strbufSeq);
                                        iStartSeq_cnt++;
                                    }
                                    break;
                                case 2:
                                    if (strBuf.StartsWith(PROC_SEQEND_CTRL))
                                    {
                                        //-- 各プロセス情報が既に格納されていれば処理順の更新
                                        if (iStopSeq_cnt == TELRARA900VersionUp.MainWindow.MAX_PROCESS_NUM)
                                        {
                                            // The stop order follows the same rule: only a full
                                            // list of nine numbers replaces iStopSeq.
                                            short i = 0;
                                            foreach (short iStopSeq_item in iStopSeq_buf)
                                            {
                                                iStopSeq[i] = iStopSeq_item;
                                                i++;
                                            }
                                        }
                                        mode = 0;
                                    }
                                    else
                                    {
                                        String strbufSeq = TELRARA900UtilityTool.Utility.Utility.Instance.quoteDelBuf(strBuf.Substring(0));
                                        iStopSeq_buf[iStopSeq_cnt] = Convert.ToInt16(strbufSeq);
                                        iStopSeq_cnt++;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console. The caller carries on with whatever
                // names and orders are in the fields.
                Console.WriteLine("procNameSet:" + ex.Message);
            }
            finally
            {
                if (fileRead != null)
                {
                    //-- ファイルクローズ
                    fileRead.Close();
                }
            }
        }

        //-- プロセスステータス確認
        private bool procStatusCheck()
        {
            int ind = 0;
            int bStatus;
            string procName;

            // Checks indexes 0 to MAX_PROCESS_NUM - 1, which are the first nine names. The tenth
            // slot, filled from Proc10Name, is not checked here.
            for (ind = 0; ind < MAX_PROCESS_NUM; ind++)
            {
                //-- 処理プロセス取得
                procName = strProcName[ind];

                //--Start=2 / Stop=1
                bStatus = TELRARA900VersionUp.Utilities.SystemUnit.ServiceControl.Instance.ServiceStartCheck(procName);

                //--起動＝NGならば直ぐに終了
                if (bStatus == 1)
                {
                    // The first service that reports 1 fails the whole check. Any other returned
                    // value lets the loop go on.
                    return false;
                }
            }

            return true;
        }



        //-- コンフィグツール(monitor)強制終了
        private bool configModeProc(string path, string opt, string title, string subtitle)
        {
            // Kills every running process with this name. The first Kill that throws ends the
            // method with false, so later processes and the monitor processes are left alone.
            Process[] Plist = Process.GetProcessesByName(strCofigName);
            foreach (Process p in Plist)
            {
                try { p.Kill(); }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }

            // Monitor processes are reached only after every config tool process was killed
            // without an exception.
            Plist = Process.GetProcessesByName(strMonitorName);
            foreach (Process p in Plist)
            {
                try { p.Kill(); }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }
            return true;
        } //-- コンフィグツール(monitor)強制終了



        //-- プログラム上書き
        //"TELRARA900"フォルダ配下をコピー
        private bool programUpdateModeProc(string path, string opt, string title, string subtitle, ref string errmsg)
        {
            // Copies the folder named by opt over the fixed folder PROGRAM_FILE_PATH. opt is
            // appended to the current directory with no separator added here.
            bool bRet = false;
            string filePath = TELRARA900VersionUp.Utilities.FileUnit.FileUtility.Instance.CurrentDirectoryGet() + opt;
            string installDir = TELRARA900VersionUp.MainWindow.PROGRAM_FILE_PATH;

            try
            {
                //--フォルダコピー
                TELRARA900VersionUp.Utilities.FileUnit.FileUtility.Instance.DirectoryCopy(filePath, installDir);
                bRet = true;
            }
            catch (Exception ex)
            {
                // Only the exception text is passed back. eachModeProc shows it instead of the
                // table's error text.
                errmsg = ex.Message;
            }

            return bRet;
        }



        //-- スケジュール登録削除
        private bool schedulerModeProc(string path, string opt, string title, string subtitle, ref string emsg)
        {
            bool bRet = false;
            // path is joined to the current directory with no separator added, and opt goes to
            // ProgramInstall unchanged. The result and any message come straight from
            // ProgramInstall.
            string mypath = TELRARA900VersionUp.Utilities.FileUnit.FileUtility.Instance.CurrentDirectoryGet() + path;

            bRet = TELRARA900VersionUp.Utilities.SystemUnit.InstallStart.Instance.ProgramInstall(mypath, opt, ref emsg);

            return bRet;
        }

        //-- SqlCommamdFile実行
        private bool sqlModeProc(string path, string opt, string title, string subtitle, ref string emsg)
        {
            bool bRet = false;
            // Same steps as schedulerModeProc; only the caller's messages differ.
            string mypath = TELRARA900VersionUp.Utilities.FileUnit.FileUtility.Instance.CurrentDirectoryGet() + path;

            bRet = TELRARA900VersionUp.Utilities.SystemUnit.InstallStart.Instance.ProgramInstall(mypath, opt, ref emsg);

            return bRet;
        }


        //-- MDDBチェック
        private bool mddbModeProc(string path, string opt, string title, string subtitle, ref string emsg)
        {
            bool bRet = false;
            // Unlike the other handlers, this one inserts a backslash between the current
            // directory and the program name.
            string mypath = TELRARA900VersionUp.Utilities.FileUnit.FileUtility.Instance.CurrentDirectoryGet() + "\\" + TELRARA900VersionUp.Properties.Settings.Default.MDDB_CHECK_PROG;

            // Fails when the checker program could not be started; its exit result is not
            // inspected.
            bRet = TELRARA900VersionUp.Utilities.SystemUnit.ProcessControl.Instance.ExtUacProcessStartWait(mypath);

            return bRet;
        }


        //-- attr属性ファイル(mddb_attr.idx)再作成
        private bool attributeIndexFileCheck(string table, string dbname, ref string emsg)
        {
            // Rewrites mddb_attr.idx without the records whose object id is below that of the
            // face_md_data_related_info row with the smallest mddb_id. It reads that id, backs up
            // the file, streams the file into numbered part files while dropping those records,
            // and then joins the parts under a new header.
            bool bRet = false;

            string tmpPath = "C:\\TELRARA900\\mddb\\01_face\\face";

            ulong object_id = 0;

            NpgsqlConnection conn = null;
            NpgsqlDataReader dr = null;

            //-- 削除対象ID
            try
            {
                // Connects to database MM at BROKER_IPA. If the query returns no row, object_id
                // stays 0 and no record is dropped, because every id is at least 0.
                if (TELRARA900VersionUp.Utilities.DataBaseUnit.DbConnect.Instance.ConnectPostgre(TELRARA900VersionUp.Properties.Settings.Default.BROKER_IPA, "MM", ref conn))
                {
                    string stt_dat = string.Empty;
                    string stt_obj = string.Empty;
                    string strSql = "SELECT object_id, mddb_id FROM face_md_data_related_info ORDER BY mddb_id ASC LIMIT 1";
                    NpgsqlCommand com = new NpgsqlCommand(strSql, conn);
                    dr = com.ExecuteReader();
                    while (dr.Read())
                    {
                        stt_obj = dr.GetString(0);
                        stt_dat = dr.GetString(1);
                        // Both columns are read as strings. object_id is parsed from the first
                        // with Convert.ToUInt64, so a non-numeric value throws and the method
                        // returns false.
                        object_id = Convert.ToUInt64(stt_obj);
                    }
                    TELRARA900VersionUp.Utilities.DataBaseUnit.DbConnect.Instance.ClosePostgre(conn);
                }
                else
                {
                    emsg = "face_md_data_Related_info is nothing!!";
                    return bRet;
                }
            }
            catch (Exception ex)
            {
                if (conn != null)
                {
                    TELRARA900VersionUp.Utilities.DataBaseUnit.DbConnect.Instance.ClosePostgre(conn);
                }
                emsg = ex.Message;
                return bRet;
            }



            //インデックスファイルパス
            string pathSearchFile = TELRARA900VersionUp.Utilities.FileUnit.FileUtility.Instance.ParentDirectoryGet(tmpPath) + "\\mddb_attr.idx";

            //バックアップを作成
            string now = DateTime.Now.ToString("yyyyMMddHHmmss");
            // The backup name carries the current time to the second, so each run keeps its own
            // copy. This copy sits outside both try blocks, so a missing index file throws to the
            // caller.
            string pathSearchFileOriginal = TELRARA900VersionUp.Utilities.FileUnit.FileUtility.Instance.ParentDirectoryGet(tmpPath) + "\\mddb_attr_" + now + ".idx";
            File.Copy(pathSearchFile, pathSearchFileOriginal);

            //属性インデックスファイル取得先         
            string inFilePathSearchFile = pathSearchFile;

            
            // 処理選択値
            int mode = 0;      // 探索/コピー用
            int fmode = 0;      // ファイル書込み

            // ファイルアクセス用バイナリデータ型
            int BLK_SIZE = 256; // ブロック単位(2^n)ブロックサイズ（byte）
            // In the header, bytes 0–3 hold the record count and bytes 4–7 the size of one record.
            // Both are read low byte first, using BLK_SIZE 256 as the base.
            int HEADER_SIZE = 8; // ヘッダのバイト数
            long unitcount = 0;     // 1ブロックのバイト数作成用
            // ヘッダ情報
            long attrmax = 0;		// データ総数
            long attrmax_init = 0;		// データ総数
            long next_offset = 0;	// 次ブロックへのオフセット値（暫定）
            long offset = 0;		// ブロック始端からのオフセット値
            long complete_flg = 0;     // 分割ファイル書込み
            int wUnitNum = 0;		// 単位ブロック数
            long full_ofset = 0;       // 完全なブロックシズのオフセット位置
            long stt_unitnum = 0;      // 初期ファイルのブロックサイズ値
            // ファイルアクセス用変数
            string fname;
            FileStream fout;
            ulong attr_object_id;

            // ファイル分割用リスト
            List<string> lstFileName = new List<string>();

            try
            {
                // ヘッダ部から、全登録数を取得する
                FileStream finfstream;
                int iSavingInt = 0;
                int nRead = 0;
                int iFileSize = 0;
                byte[] byteArray;
                long iStreamLen;

                using (finfstream = new FileStream(inFilePathSearchFile, FileMode.Open, FileAccess.Read))
                {
                    // ファイルサイズの取得
                    iStreamLen = finfstream.Length;
                    // 107374182 bytes is one tenth of 2^30, a little over 102 MB. The same buffer
                    // is reused for every chunk.
                    byteArray = new byte[107374182];//約100M

                    //リストに格納
                    List<int> BLKLst = new List<int>();
                    // Each part file is filled from up to ten reads of that size plus a final
                    // 4-byte read, so one part holds at most about 1 GB of the source.
                    for (int i = 0; i < 10; i++)
                    {
                        BLKLst.Add(107374182);
                    }

                    //ヘッダ（固定で数をいれておく“最大約100M”“端数4”）
                    complete_flg = 0;
                    BLKLst.Add(4);
                    //ブロックサイズが完全な場合
                    while (iStreamLen > 0)
                    {
                        //ファイル名作成
                        fname = inFilePathSearchFile + Convert.ToString(++iSavingInt);
                        //addファイル格納
                        lstFileName.Add(fname);
                        //ブロック
                        full_ofset = 0;
                        //リード
                        using (fout = new FileStream(fname, FileMode.Create, FileAccess.Write))
                        {
                            // The sizes in BLKLst are read in turn from the one open source
                            // stream, whose position carries over between parts. Part names append
                            // iSavingInt to the index path, giving mddb_attr.idx1, mddb_attr.idx2
                            // and so on.
                            foreach (int blk in BLKLst)
                            {
                                stt_unitnum = full_ofset;

                                // Asks for the smaller of the chunk size and the bytes left. nRead
                                // may still be smaller than requested.
                                nRead = finfstream.Read(byteArray, 0, Convert.ToInt32(Math.Min(Convert.ToInt64(blk), iStreamLen)));
                                iFileSize = nRead;
                                // Runs only for the first chunk of the file. The header is
                                // decoded, and its 8 bytes are skipped for scanning and excluded
                                // from the bytes kept.
                                if (mode == 0)
                                {
                                    //データ総数
                                    attrmax = byteArray[0] + byteArray[1] * BLK_SIZE + byteArray[2] * BLK_SIZE * BLK_SIZE + byteArray[3] * BLK_SIZE * BLK_SIZE * BLK_SIZE;
                                    attrmax_init = attrmax;

                                    // １ブロックあたりのバイト数を取得
                                    wUnitNum = byteArray[4] + byteArray[5] * BLK_SIZE + byteArray[6] * BLK_SIZE * BLK_SIZE + byteArray[7] * BLK_SIZE * BLK_SIZE * BLK_SIZE;
                                    // unitcount is the size the header implies; for example, 1000
                                    // records of 16 bytes give 16 * 1000 + 8 = 16008 bytes.
                                    unitcount = wUnitNum * attrmax + HEADER_SIZE; //ヘッダのバイト数(8byte)を加算
                                    next_offset = unitcount;
                                    // ブロックの始端に移動
                                    stt_unitnum = stt_unitnum + HEADER_SIZE;
                                    iFileSize = iFileSize - HEADER_SIZE;

                                    mode = 1;
                                }
                                // Steps through the chunk one record at a time from stt_unitnum. A
                                // record is dropped when its first four bytes, read low byte
                                // first, give an id below object_id.
                                for (offset = stt_unitnum; offset < blk; offset = offset + wUnitNum)//1ブロック毎
                                {
                                    attr_object_id = (ulong)(byteArray[offset] + byteArray[offset + 1] * BLK_SIZE + byteArray[offset + 2] * BLK_SIZE * BLK_SIZE + byteArray[offset + 3] * BLK_SIZE * BLK_SIZE * BLK_SIZE);
                                    // DBの先頭object_idより小さければ削除対象
                                    if (attr_object_id >= object_id)
                                    {//-- do not processing
                                    }
                                    else
                                    {
                                        //-- 削除対象
                                        attrmax = attrmax - 1;
                                        // Dropping a record only lowers the count and the number
                                        // of bytes to keep. No bytes are moved.
                                        iFileSize = iFileSize - wUnitNum;
                                    }
                                }
                                // ファイルの書き出し
                                if (iFileSize > 0)
                                {
                                    // Writes the last iFileSize bytes of the chunk, which cuts the
                                    // dropped bytes from its front. For example, nRead 16008 with
                                    // ten dropped 16-byte records writes 15840 bytes, starting at
                                    // offset 168.
                                    fout.Write(byteArray, nRead - iFileSize, iFileSize);
                                }
                                full_ofset = offset - nRead;
                                // The inner loop stops once every byte of the source has been
                                // consumed, even part way through a part's chunk list. The outer
                                // while then ends as well.
                                iStreamLen = iStreamLen - nRead;
                                // 読込み終了
                                if (iStreamLen == 0)
                                {
                                    break;
                                }

                            }
                        }
                    }
                }



                //データ結合
                using (fout = new FileStream(inFilePathSearchFile, FileMode.Create, FileAccess.Write))
                {
                    // FileMode.Create truncates the index file, and the backup made above keeps
                    // the earlier content. The fresh header is written before the first part's
                    // bytes.
                    fmode = 0;
                    nRead = 0;
                    iStreamLen = 0;
                    byteArray = new byte[107374182];//約100M

                    // データのアクセス用（ブロックの平均SIZE）
                    byte[] wbytprd = new byte[4];
                    byte[] wbytunt = new byte[4];

                    //ブロックサイズが完全な場合
                    foreach (string outfname in lstFileName)
                    {

                        using (finfstream = new FileStream(outfname, FileMode.Open, FileAccess.Read)) //うち
                        {
                            // 結果リストの作成
                            iStreamLen = finfstream.Length;
                            while (iStreamLen > 0)
                            {

                                // 読込んだサイズを取得する
                                nRead = finfstream.Read(byteArray, 0, Convert.ToInt32(Math.Min(107374182, iStreamLen)));

                                if (fmode == 0)
                                {
                                    // 新しくヘッダ情報を書く
                                    next_offset = attrmax * wUnitNum + HEADER_SIZE;
                                    // BitConverter returns 8 bytes in the machine's byte order for
                                    // the long attrmax, and only the first 4 are written. On a
                                    // little-endian machine this matches the low-byte-first count
                                    // read earlier.
                                    wbytprd = BitConverter.GetBytes(attrmax);
                                    wbytunt = BitConverter.GetBytes(wUnitNum);
                                    //書込
                                    fout.Write(wbytprd, 0, 4);
                                    fout.Write(wbytunt, 0, 4);
                                    fmode = 1;
                                }
                                //追記
                                fout.Write(byteArray, 0, nRead);
                                iStreamLen = iStreamLen - nRead;
                            }
                        }
                    }
                }

                // The method returns true only when the backup, split and join all finished. An
                // exception in either stream stage returns false with its message in emsg.
                bRet = true;
            }

            catch (Exception ex)
            {
                emsg = ex.Message;
                return bRet;
            }


            return bRet;
        }



        //-- version check
        private int versionCheck(string dbname)
        {
            // Returns -1 until a reader is obtained and 1 once the version query has run. It
            // returns 0 when the text before the first dot equals "v4"; for example, "v4.10" gives
            // 0 and "v3.2" gives 1.
            int iRet = -1;
            NpgsqlConnection conn = null;

            //-- 固定
            string strVer = "v4";

            try
            {
                // Connects to BROKER_IPA using the given database name. A failed connection
                // returns -1 straight away.
                if (TELRARA900VersionUp.Utilities.DataBaseUnit.DbConnect.Instance.ConnectPostgre(TELRARA900VersionUp.Properties.Settings.Default.BROKER_IPA, dbname, ref conn))
                {
                    string strKey1 = string.Empty;
                    string strKey2 = string.Empty;
                    string strSql = "SELECT value from parameter_info where key1='server' and key2='version';";
                    NpgsqlCommand com = new NpgsqlCommand(strSql, conn);
                    NpgsqlDataReader dr = com.ExecuteReader();
                    if (dr != null)
                    {
                        iRet = 1;
                        // Only the first row is read. If there is none, reading dr[0] throws, and
                        // the catch leaves the value at 1.
                        dr.Read();
                        string[] sArrayver = ((string)dr[0]).Split('.');
                        if (sArrayver[0] == strVer)
                        {
                            iRet = 0;
                        }
                    }
                }
                else
                {
                    return iRet;
                }
            }
            catch (Exception)
            {
                if (conn != null)
                {
                    TELRARA900VersionUp.Utilities.DataBaseUnit.DbConnect.Instance.ClosePostgre(conn);
                }
            }
            return iRet;
        }


        //-- up用のサーバかどうかを探す
        //-- 127.0.0.1:OMM に　BRK があったら 1 :なければ 0 (接続不可は 1)
        private int ServerModeCheck()
        {
            // Starts at 1, so a failed connection selects master mode. After connecting it drops
            // to 0 and goes back to 1 only if a database named exactly BRK is listed. An exception
            // after connecting leaves 0 unless BRK was already seen.
            int bFlag = 1;
            NpgsqlConnection conn = null;

            //-- 固定
            string strbrk = "BRK";

            try
            {
                if (TELRARA900VersionUp.Utilities.DataBaseUnit.DbConnect.Instance.ConnectPostgre("127.0.0.1", "OMM", ref conn))
                {
                    bFlag = 0;
                    string strSql = "SELECT * from pg_database;";
                    NpgsqlCommand com = new NpgsqlCommand(strSql, conn) { AllResultTypesAreUnknown = true };
                    NpgsqlDataReader dr = com.ExecuteReader();
                    if (dr != null)
                    {
                        while (dr.Read())
                        {
                            // The rows come back as text (pg_database holds types with no binary output); datname is the name.
                            if (strbrk == (string)dr["datname"])
                            {
                                bFlag = 1;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    return bFlag;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // This finally block also runs after the early return, so any connection object
                // that was set gets closed.
                if (conn != null)
                {
                    TELRARA900VersionUp.Utilities.DataBaseUnit.DbConnect.Instance.ClosePostgre(conn);
                }
            }
            return bFlag;
        }



        //-- truncate
        private bool rdbModeProc(string table, string dbname, string title, string subtitle, ref string emsg)
        {
            // table is placed into the TRUNCATE statement as given, and dbname selects the
            // database at BROKER_IPA. An empty table name returns true without connecting.
            bool bRet = false;
            NpgsqlConnection conn = null;
            //-- do nothing
            if (table == "")
            {
                return true;
            }

            //-- do execute
            try
            {
                if (TELRARA900VersionUp.Utilities.DataBaseUnit.DbConnect.Instance.ConnectPostgre(TELRARA900VersionUp.Properties.Settings.Default.BROKER_IPA, dbname, ref conn))
                {
                    string stt_dat = string.Empty;
                    string stt_obj = string.Empty;
                    string strSql = "TRUNCATE " + table + ";";
                    NpgsqlCommand com = new NpgsqlCommand(strSql, conn);
                    // The affected-row count is not used. Success means getting past
                    // ExecuteNonQuery without an exception.
                    int iresult = com.ExecuteNonQuery();
                    TELRARA900VersionUp.Utilities.DataBaseUnit.DbConnect.Instance.ClosePostgre(conn);
                    bRet = true;
                }
                else
                {
                    emsg = "PostgreSQL cannot connected!!";
                    return bRet;
                }

            }
            catch (Exception ex)
            {
                if (conn != null)
                {
                    TELRARA900VersionUp.Utilities.DataBaseUnit.DbConnect.Instance.ClosePostgre(conn);
                }
                emsg = ex.Message;
                return bRet;
            }

            return bRet;
        }


        //-- Registry登録
        private bool regModeProc()
        {
            // Writes the service kill timeout first and returns false if that fails. The logon
            // shutdown policy is written only after the timeout was stored.
            bool bRet;
            //-- サービスWaitタイム変更
            bRet = shutdownWaitTimeSet();
            if (bRet == false)
            {
                return bRet;
            }

            //-- shutdown登録ツール無効化
            bRet = shutdownNonLogonDisable();
            if (bRet == false)
            {
                return bRet;
            }

            return bRet;
        }

        //-- サービス終了タームアウト時間延長
        private bool shutdownWaitTimeSet()
        {
            bool bRet = false;
            string emsg = string.Empty;

            // WaitToKillServiceTimeout under HKLM\SYSTEM\CurrentControlSet\Control sets how long
            // Windows waits for services to stop at shutdown. The value comes from the
            // KILL_WAIT_TIME setting.
            bRet = registrySet("SYSTEM\\CurrentControlSet\\Control", "WaitToKillServiceTimeout", TELRARA900VersionUp.Properties.Settings.Default.KILL_WAIT_TIME, ref emsg);

            return bRet;
        }

        //-- ログオン前のシャットダウンを無効化
        private bool shutdownNonLogonDisable()
        {
            bool bRet = false;
            string emsg = string.Empty;

            // A value of 0 for shutdownwithoutlogon removes the shutdown option from the logon
            // screen.
            bRet = registrySet("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", "shutdownwithoutlogon", 0, ref emsg);

            return bRet;
        }

        //--Registry登録
        private bool registrySet(string regKey, string regType, string regData, ref string emsg)
        {
            bool bRet = false;
            Microsoft.Win32.RegistryKey reg = null;

            try
            {
                // Opens or creates the key under HKEY_LOCAL_MACHINE, which needs administrator
                // rights. Any exception, such as denied access, returns false and leaves emsg
                // unchanged.
                reg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(regKey);
                // A string value is stored as REG_SZ.
                reg.SetValue(regType, regData);
                bRet = true;
            }
            catch
            {

            } //-- Registry登録
            finally
            {
                if (reg != null)
                {
                    //-- Registryクローズ
                    reg.Close();
                }
            }

            return bRet;

        }

        //--Registry登録
        private bool registrySet(string regKey, string regType, int regData, ref string emsg)
        {
            bool bRet = false;
            Microsoft.Win32.RegistryKey reg = null;

            try
            {
                reg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(regKey);
                // Same steps as the string overload, but an int value is stored as REG_DWORD.
                reg.SetValue(regType, regData);
                bRet = true;
            }
            catch
            {

            } //-- Registry登録
            finally
            {
                if (reg != null)
                {
                    //-- Registryクローズ
                    reg.Close();
                }
            }

            return bRet;

        }

        private void nextButtonEnable()
        {
            // Called through Dispatcher.Invoke from WorkerUpdate_end. Next is shown and enabled
            // together, and nextButtonDisable hides and disables it together.
            ucMiddlewarePage.btnNext.Visibility = Visibility.Visible;
            ucMiddlewarePage.btnNext.IsEnabled = true;
        }

        private void nextButtonDisable()
        {
            ucMiddlewarePage.btnNext.Visibility = Visibility.Hidden;
            ucMiddlewarePage.btnNext.IsEnabled = false;
        }


        //-- アップデート関連（アップデートプログレスバー　進捗表示）
        private int doingBarPlus()
        {
            // Each call counts one finished step, capped at doneLimitBar - 1 so the bar never
            // reaches full here. With a limit of 10, the third call returns 3 * 1000 / 10 = 300,
            // and the twelfth still returns 900.
            doingBar++;
            if (doingBar >= doneLimitBar)
            {
                doingBar = (doneLimitBar - 1);
            }

            //-- MAX値
            int ret = (doingBar * MAX_PROGRESS_BARCNT) / doneLimitBar;

            return ret;
        }

        private void doingInformationWriteMain(string mainTitle, string subTitle, string msg)
        {
            // Does the same as the three-argument doingInformationWrite. programUpdateStart uses
            // it to report a failed table setup.
            strAutoInstallMain = mainTitle;
            strAutoInstallSub = subTitle;
            strAutoInstallMessage = msg;
            this.Dispatcher.Invoke(new messageDelegate(doingInformationWrite));
        }

        private void doingInformationWrite(string mainTitle, string subTitle, string msg)
        {
            strAutoInstallMain = mainTitle;
            strAutoInstallSub = subTitle;
            strAutoInstallMessage = msg;
            // Invoke blocks until the UI thread has appended the line, so the shared static
            // strings are not overwritten before they are shown.
            this.Dispatcher.Invoke(new messageDelegate(doingInformationWrite));
        }

        private void doingInformationWrite()
        {
            // An empty main title clears the log box. Otherwise one line is appended and scrolled
            // into view; for example, main "Copy", sub "Bin" and message "done" add "[Copy]: Bin
            // --- done".
            if (strAutoInstallMain == string.Empty)
            {
                ucMiddlewarePage.tbkDescription.Text = string.Empty;
            }
            else
            {
                ucMiddlewarePage.tbkDescription.Text += "[" + strAutoInstallMain + "]: " + strAutoInstallSub + " --- " + strAutoInstallMessage + System.Environment.NewLine;
                ucMiddlewarePage.tbkDescription.ScrollToEnd();
            }
        }



        //+-+-+-+-+-+-+-+-+- 初期設定画面

        //-- ページ表示切替
        private void StartPageView()
        {
            // Sets the initial layout. The frame page shows step 1 and the start page, and the
            // update page stays hidden until Next is pressed.
            ucMainPage.Visibility = Visibility.Visible;

            step1DoingDisp();

            ucStartPage.Visibility = Visibility.Visible;

            ucMiddlewarePage.Visibility = Visibility.Hidden;
        }

        //-- ステップ１表示
        private void step1DoingDisp()
        {
            // Highlights step 1 and greys out step 2. step2DoingDisp swaps the same four brushes
            // the other way round.
            ucMainPage.borderStep1.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 17, 0));      //--ステップアイコン枠
            ucMainPage.borderStep1.Background = new SolidColorBrush(Color.FromArgb(255, 255, 187, 0));      //--ステップアイコン背景
            ucMainPage.borderStep2.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));   //--ステップアイコン枠
            ucMainPage.borderStep2.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));   //--ステップアイコン背景
            ucMainPage.tbkDescription.Text = TELRARA900VersionUp.Properties.Resources.stpMsg01010;
        }
        //-- ステップ２表示
        private void step2DoingDisp()
        {
            ucMainPage.borderStep2.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 17, 0));      //--ステップアイコン枠
            ucMainPage.borderStep2.Background = new SolidColorBrush(Color.FromArgb(255, 255, 187, 0));      //--ステップアイコン背景
            ucMainPage.borderStep1.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 253, 246, 246));   //--ステップアイコン枠
            ucMainPage.borderStep1.Background = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));   //--ステップアイコン背景
            ucMainPage.tbkDescription.Text = TELRARA900VersionUp.Properties.Resources.stpMsg02000;
        }

        //-- アップデート
        private void UpdatePageView()
        {
            // Next on the update page stays hidden and disabled until WorkerUpdate_end decides
            // whether to show it.
            ucStartPage.Visibility = Visibility.Hidden;
            ucMiddlewarePage.Visibility = Visibility.Visible;
            ucMiddlewarePage.btnNext.Visibility = Visibility.Hidden;
            ucMiddlewarePage.btnNext.IsEnabled = false;
        }


        //-- アップデート 次へ
        private void ucBtnStep1Next_click(object sender, RoutedEventArgs e)
        {
            // A default backup folder, TELRARA900 under the current directory, is set only while
            // the path is still empty. The method then switches to step 2, shows the update page
            // and starts the worker.
            if (strBackupDirPath.Length == 0)
            {
                //--ディスプレイディレクトリの初期パス
                string tpath = TELRARA900VersionUp.Utilities.FileUnit.FileUtility.Instance.CurrentDirectoryGet();
                strBackupDirPath = tpath + "\\TELRARA900";
            }

            step2DoingDisp();
            UpdatePageView();
            AutoUpdateStart();
        }

        //-- アップデート終了（OK/Cancel）
        private void ucBtnUpdateEnd_click(object sender, RoutedEventArgs e)
        {
            // Both answers end the process. Only OK first requests a reboot, and the Exit after
            // the if still runs once RestartPC returns.
            var ret = MessageBox.Show(TELRARA900VersionUp.Properties.Resources.stpMsg03013 + System.Environment.NewLine + TELRARA900VersionUp.Properties.Resources.stpMsg03014, TELRARA900VersionUp.Properties.Resources.dmsg0020, MessageBoxButton.OKCancel, MessageBoxImage.Information, MessageBoxResult.OK);

            if (ret != MessageBoxResult.OK)
            {
                Environment.Exit(0);
            }
            else
            {
                RestartPC();
            }
            Environment.Exit(0);
        }

        private void RestartPC()
        {
            // Connects to root\CIMV2 on the local machine with impersonation and privileges
            // enabled. Win32Shutdown needs these to use the shutdown privilege.
            ConnectionOptions connOption = new ConnectionOptions();
            connOption.Impersonation = ImpersonationLevel.Impersonate;
            connOption.EnablePrivileges = true;

            ManagementScope manScope = new ManagementScope(@"\ROOT\CIMV2", connOption);
            manScope.Connect();

            ObjectQuery objQuery = new ObjectQuery("select * from Win32_OperatingSystem");
            ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(manScope, objQuery);

            // The query yields the operating system instance, and each object is disposed after
            // its method call.
            foreach (ManagementObject mo in objSearcher.Get())
            {
                ManagementBaseObject mboParam = mo.GetMethodParameters("Win32Shutdown");
                // A Flags value of 2 asks Win32Shutdown for a reboot.
                mboParam["Flags"] = 2;
                mboParam["Reserved"] = 0;
                ManagementBaseObject mboRet = mo.InvokeMethod("Win32Shutdown", mboParam, null);
                mo.Dispose();
            }
            objSearcher.Dispose();
        }

        //--準備中メッセージ
        private void waitDispOn(string msg)   
        {
            // ShowDialog blocks the calling thread until the window closes, so closing it has to
            // come from elsewhere, for example through waitDispOffByThread.
            MessageProc = new ProcessMessageWindow(msg, false, false);
            MessageProc.ShowDialog();
        }

        //--準備中メッセージ
        private void waitDispOffByThread()
        {
            try
            {
                // Moves the close onto the UI thread. An exception from Invoke is only logged.
                this.Dispatcher.Invoke(new messageDelegate(waitDispOff));
            }

            catch (Exception e)
            {

                Console.WriteLine("waitDispOffByThread: " + e.Message);
            }
        }

        //--準備中メッセージ
        private void waitDispOff()
        {
            try
            {
                // MessageProc is null until waitDispOn has run. Any exception from Close,
                // including that case, is only written to the console.
                MessageProc.Close();
            }

            catch (Exception e)
            {

                Console.WriteLine("waitDispOff: " + e.Message);
            }
        }
    }
}
