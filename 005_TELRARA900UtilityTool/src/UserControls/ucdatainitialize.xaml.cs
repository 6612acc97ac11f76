/*
 * Lets an operator choose which data sets to clear, then runs each chosen clear-out on its own
 * BackgroundWorker with a progress bar and an OK/NG label per item. Each of the ten items has a
 * WorkerInfo field, a check box, a bar and a result label. btnInit_Click checks that something is
 * selected, locks the controls, marks every selected handle as running and then starts the
 * workers. Each DoWork calls one database or index routine and records OK or NG in its handle. Its
 * completion handler runs on the UI thread, marks the item idle and shows the result; when no item
 * is still running, failures are reported together and the controls are unlocked. Broker items can
 * be enabled only when the broker address setting equals the face address setting, and check-box
 * handlers tie each broker sync item to its face item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TELRARA900UtilityTool.Utility.DataBaseUnit;
using TELRARA900UtilityTool.Utility;
using System.ComponentModel;

namespace TELRARA900UtilityTool.UserControls
{
    /// <summary>
    /// Interaction logic for UCDataInitialize.xaml
    /// </summary>
    public partial class UCDataInitialize : UserControl
    {
        /// <summary>
        /// Per-item state shared by the UI thread and that item's worker. procFlag holds STS_NON or
        /// STS_MOVE, resultFlag and procResult hold the outcome written by DoWork, and Worker is
        /// the instance that DoWork reports progress through. Because this is a struct, the code
        /// changes it through ref parameters or by writing the field directly; by-value copies, as
        /// in dataInitEndCheckSub, are only read.
        /// </summary>
        public struct WorkerInfo
        {
            public short procFlag;
            public short resultFlag;
            public short procMode;
            /// <summary>
            /// Holds RESULT_NON, RESULT_OK or RESULT_NG and is copied as-is into the item's result
            /// label when its worker completes.
            /// </summary>
            public string procResult;
            public BackgroundWorker Worker;
        }

        /// <summary>
        /// One value per initializable item plus None; procHandleInit resets procMode to None.
        /// </summary>
        public enum Mode
        {
            None = 0,
            MddbIndex,
            RegistData,
            TmpRcvData,
            AlarmHistory,
            AlarmMatchData,
            CameraData,
            TerminalData,
            BrkAlarmMatchData,
            BrkCameraData,
            BrkTerminalData
        }

        /// <summary>
        /// Label texts for each item; dataInitFailedCheck looks only for RESULT_NG, so RESULT_NON
        /// and RESULT_OK both count as not failed.
        /// </summary>
        private const string RESULT_NON = "";
        private const string RESULT_OK = "OK";
        private const string RESULT_NG = "NG";

        /// <summary>
        /// procFlag uses STS_NON for idle and STS_MOVE for a pending or running item; DoWork stores
        /// STS_OK or STS_NG in resultFlag.
        /// </summary>
        public enum Status
        {
            STS_NON = 0,
            STS_MOVE = 1,
            STS_OK = 2,
            STS_NG = 3
        }

        /// <summary>
        /// Progress scale shared by all bars and workers: bars run from 0 to PROGCNTMAX and workers
        /// pass raw counts to ReportProgress, so 250000 fills a bar. PROGCNTDIV is 250000/25 =
        /// 10000, the first step each worker reports, which shows as 4 percent of the bar.
        /// </summary>
        private const int PROGCNTMAX = 250000;
        private const int PROGCNTDIV = 250000/25;

        /// <summary>
        /// One handle per item; dataInitEndCheck and dataInitFailedCheck go through all ten in this
        /// order.
        /// </summary>
        private WorkerInfo hdlMddbIndex;
        private WorkerInfo hdlRegistData;
        private WorkerInfo hdlTmpRcvData;
        private WorkerInfo hdlAlarmHistory;
        private WorkerInfo hdlAlarmMatchData;
        private WorkerInfo hdlCameraData;
        private WorkerInfo hdlTerminalData;
        private WorkerInfo hdlBrkAlarmMatchData;
        private WorkerInfo hdlBrkCameraData;
        private WorkerInfo hdlBrkTerminalData;

        private const string SRC_FILE_PATH = @"C:/TELRARA900/mddb/msm/00_face_init";
        private const string DST_FILE_PATH = @"C:/TELRARA900/batch/msm";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCDataInitialize()
        {
            // InitializeComponent has to run first, because procViewInit below writes to the named
            // controls it creates.
            this.InitializeComponent();

            // Handles start idle, so with no run started every procFlag is STS_NON.
            procHandleInit();

            // 画面初期化
            procViewInit();
        }

        /// <summary>
        /// On a master server the broker check boxes and broker reset button are enabled. Elsewhere
        /// the broker boxes are also unchecked, so no broker item can be carried into a run.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            if (masterServerCheck())
            {
                checkBoxBrokerEnable();
                buttonBrokerResetEnabe();
            }
            else
            {
                checkBoxBrokerSyncUncheck();
                checkBoxBrokerDisable();
                buttonBrokerResetDisabe();
            }
        }

        /// <summary>
        /// Returns true only when BROKER_IP is non-empty and equal to FACE_IP. Two empty settings
        /// give false because of the first test, two equal non-empty settings give true, and any
        /// difference gives false.
        /// </summary>
        private bool masterServerCheck()
        {
            bool procStatus = false;

            if (Properties.Settings.Default.BROKER_IP != String.Empty)
            {
                if (Properties.Settings.Default.BROKER_IP == Properties.Settings.Default.FACE_IP) 
                { 
                    procStatus = true; 
                }
            }

            return procStatus;
        }

        #region handle
        /// <summary>
        /// Resets all ten handles, face items first and then broker items; the nested methods only
        /// split this list into groups.
        /// </summary>
        private void procHandleInit()
        {
            procFaceHandleInit();
            procBrokerHandleInit();
        }

        private void procFaceHandleInit()
        {
            procFaceDataHandleInit();
            procFaceSyncHandleInit();
        }

        private void procFaceDataHandleInit()
        {
            procHandleInit(ref hdlMddbIndex);
            procHandleInit(ref hdlRegistData);
            procHandleInit(ref hdlTmpRcvData);
            procHandleInit(ref hdlAlarmHistory);
        }

        private void procFaceSyncHandleInit()
        {
            procHandleInit(ref hdlAlarmMatchData);
            procHandleInit(ref hdlCameraData);
            procHandleInit(ref hdlTerminalData);
        }

        private void procBrokerHandleInit()
        {
            procBrokerSyncHandleInit();
        }

        private void procBrokerSyncHandleInit()
        {
            procHandleInit(ref hdlBrkAlarmMatchData);
            procHandleInit(ref hdlBrkCameraData);
            procHandleInit(ref hdlBrkTerminalData);
        }

        /// <summary>
        /// Puts a handle back to idle: not running, mode None, blank result and no worker.
        /// resultFlag is not touched here, so it keeps the last run's value until DoWork writes it
        /// again.
        /// </summary>
        private void procHandleInit(ref WorkerInfo hdl)
        {
            hdl.procFlag = (short)Status.STS_NON;
            hdl.procMode = (short)Mode.None;
            hdl.procResult = RESULT_NON;
            hdl.Worker = null;
        }

        /// <summary>
        /// Used to mark selected items STS_MOVE before any worker starts.
        /// </summary>
        private void procHandleFlagSet(ref WorkerInfo hdl, short flag)
        {
            hdl.procFlag = flag;
        }
        #endregion
        #region View
        /// <summary>
        /// Sets labels, check boxes and bars to their start state; in this file it is called only
        /// from the constructor.
        /// </summary>
        private void procViewInit()
        {
            labelOkInit();
            checkBoxInit();
            progressBarInit();
        }
        private void labelOkInit()
        {
            labelOkFaceInit();
            labelOkBrokerInit();
        }

        private void labelOkFaceInit()
        {
            labelOkFaceDataInit();
            labelOkFaceSyncInit();
        }

        private void labelOkFaceDataInit()
        {
            lblMddbIndexOk.Text = RESULT_NON;
            lblRegistDataOk.Text = RESULT_NON;
            lblTmpRcvDataOk.Text = RESULT_NON;
            lblAlarmHistoryOk.Text = RESULT_NON;
        }

        private void labelOkFaceSyncInit()
        {
            lblAlarmMatchDataOk.Text = RESULT_NON;
            lblCameraDataOk.Text = RESULT_NON;
            lblTerminalDataOk.Text = RESULT_NON;
        }

        private void labelOkBrokerInit()
        {
            lblBrkAlarmMatchDataOk.Text = RESULT_NON;
            lblBrkCameraDataOk.Text = RESULT_NON;
            lblBrkTerminalDataOk.Text = RESULT_NON;
        }

        private void checkBoxInit()
        {
            checkBoxFaceInit();
            checkBoxBrokerInit();
        }

        private void checkBoxFaceInit()
        {
            checkBoxFaceDataInit();
            checkBoxFaceSyncInit();
        }

        /// <summary>
        /// Default selection: the first three face data items checked and the alarm history item
        /// unchecked.
        /// </summary>
        private void checkBoxFaceDataInit()
        {
            cbMddbIndex.IsChecked = true;
            cbRegistData.IsChecked = true;
            cbTmpRcvData.IsChecked = true;
            cbAlarmHistory.IsChecked = false;
        }

        /// <summary>
        /// Face sync items start unchecked; broker items start unchecked through
        /// checkBoxBrokerInit.
        /// </summary>
        private void checkBoxFaceSyncInit()
        {
            cbAlarmMatchData.IsChecked = false;
            cbCameraData.IsChecked = false;
            cbTerminalData.IsChecked = false;
        }

        private void checkBoxBrokerInit()
        {
            checkBoxBrokerSyncInit();
        }

        private void checkBoxBrokerSyncInit()
        {
            checkBoxBrokerSyncUncheck();
        }

        /// <summary>
        /// OnLoad also calls this on a non-master server, so broker selections cannot remain
        /// checked behind disabled boxes.
        /// </summary>
        private void checkBoxBrokerSyncUncheck()
        {
            cbBrkAlarmMatchData.IsChecked = false;
            cbBrkCameraData.IsChecked = false;
            cbBrkTerminalData.IsChecked = false;
        }

        private void checkBoxBrokerDisable()
        {
            cbBrkAlarmMatchData.IsEnabled = false;
            cbBrkCameraData.IsEnabled = false;
            cbBrkTerminalData.IsEnabled = false;
        }

        private void checkBoxBrokerEnable()
        {
            cbBrkAlarmMatchData.IsEnabled = true;
            cbBrkCameraData.IsEnabled = true;
            cbBrkTerminalData.IsEnabled = true;
        }

        private void progressBarInit()
        {
            progressBarFaceInit();
            progressBarBrokerInit();
        }

        private void progressBarFaceInit()
        {
            progressBarFaceDataInit();
            progressBarFaceSyncInit();
        }

        private void progressBarFaceDataInit()
        {
            progressBarFaceMddbIndexInit();
            progressBarFaceRegistDataInit();
            progressBarFaceTmpRcvDataInit();
            progressBarFaceAlarmHistoryInit();
        }

        private void progressBarFaceSyncInit()
        {
            progressBarFaceAlarmMatchDataInit();
            progressBarFaceCameraDataInit();
            progressBarFaceTerminalDataInit();
        }

        private void progressBarBrokerInit()
        {
            progressBarBrokerSyncInit();
        }

        private void progressBarBrokerSyncInit()
        {
            progressBarBrokerAlarmMatchDataInit();
            progressBarBrokerCameraDataInit();
            progressBarBrokerTerminalDataInit();
        }

        /// <summary>
        /// Bar values use the PROGCNTMAX scale, not percent; each of the ten bars has the same Init
        /// and Value pair.
        /// </summary>
        private void progressBarFaceMddbIndexInit()
        {
            // bar初期化
            pgbMddbIndex.Minimum = 0.0;
            pgbMddbIndex.Maximum = PROGCNTMAX;
            pgbMddbIndex.Value = 0.0;
        }

        /// <summary>
        /// Receives the item's ProgressPercentage, which here is a raw count between 0 and
        /// PROGCNTMAX, not a percentage.
        /// </summary>
        private void progressBarFaceMddbIndexValue(int val)
        {
            // bar値セット
            pgbMddbIndex.Value = val;
        }

        private void progressBarFaceRegistDataInit()
        {
            // bar初期化
            pgbRegistData.Minimum = 0.0;
            pgbRegistData.Maximum = PROGCNTMAX;
            pgbRegistData.Value = 0.0;
        }

        private void progressBarFaceRegistDataValue(int val)
        {
            // bar値セット
            pgbRegistData.Value = val;
        }

        private void progressBarFaceTmpRcvDataInit()
        {
            // bar初期化
            pgbTmpRcvData.Minimum = 0.0;
            pgbTmpRcvData.Maximum = PROGCNTMAX;
            pgbTmpRcvData.Value = 0.0;
        }

        private void progressBarFaceTmpRcvDataValue(int val)
        {
            // bar値セット
            pgbTmpRcvData.Value = val;
        }

        private void progressBarFaceAlarmHistoryInit()
        {
            // bar初期化
            pgbAlarmHistory.Minimum = 0.0;
            pgbAlarmHistory.Maximum = PROGCNTMAX;
            pgbAlarmHistory.Value = 0.0;
        }

        private void progressBarFaceAlarmHistoryValue(int val)
        {
            // bar値セット
            pgbAlarmHistory.Value = val;
        }

        private void progressBarFaceAlarmMatchDataInit()
        {
            // bar初期化
            pgbAlarmMatchData.Minimum = 0.0;
            pgbAlarmMatchData.Maximum = PROGCNTMAX;
            pgbAlarmMatchData.Value = 0.0;
        }

        private void progressBarFaceAlarmMatchDataValue(int val)
        {
            // bar値セット
            pgbAlarmMatchData.Value = val;
        }

        private void progressBarFaceCameraDataInit()
        {
            // bar初期化
            pgbCameraData.Minimum = 0.0;
            pgbCameraData.Maximum = PROGCNTMAX;
            pgbCameraData.Value = 0.0;
        }

        private void progressBarFaceCameraDataValue(int val)
        {
            // bar値セット
            pgbCameraData.Value = val;
        }

        private void progressBarFaceTerminalDataInit()
        {
            // bar初期化
            pgbTerminalData.Minimum = 0.0;
            pgbTerminalData.Maximum = PROGCNTMAX;
            pgbTerminalData.Value = 0.0;
        }

        private void progressBarFaceTerminalDataValue(int val)
        {
            // bar値セット
            pgbTerminalData.Value = val;
        }

        private void progressBarBrokerAlarmMatchDataInit()
        {
            // bar初期化
            pgbBrkAlarmMatchData.Minimum = 0.0;
            pgbBrkAlarmMatchData.Maximum = PROGCNTMAX;
            pgbBrkAlarmMatchData.Value = 0.0;
        }

        private void progressBarBrokerAlarmMatchDataValue(int val)
        {
            // bar値セット
            pgbBrkAlarmMatchData.Value = val;
        }

        private void progressBarBrokerCameraDataInit()
        {
            // bar初期化
            pgbBrkCameraData.Minimum = 0.0;
            pgbBrkCameraData.Maximum = PROGCNTMAX;
            pgbBrkCameraData.Value = 0.0;
        }

        private void progressBarBrokerCameraDataValue(int val)
        {
            // bar値セット
            pgbBrkCameraData.Value = val;
        }

        private void progressBarBrokerTerminalDataInit()
        {
            // bar初期化
            pgbBrkTerminalData.Minimum = 0.0;
            pgbBrkTerminalData.Maximum = PROGCNTMAX;
            pgbBrkTerminalData.Value = 0.0;
        }

        private void progressBarBrokerTerminalDataValue(int val)
        {
            // bar値セット
            pgbBrkTerminalData.Value = val;
        }

        #endregion
        #region method
        /// <summary>
        /// 各ボタン使用可否設定(使用不可)
        /// </summary>
        private void uiControlDisable()
        {
            // Locks the buttons and check boxes while workers run, so the selection and handles
            // cannot change during a run.
            buttonDisable();
            checkBoxDisable();
        }

        /// <summary>
        /// 各ボタン使用可否設定(使用可能)
        /// </summary>
        private void uiControlEnable()
        {
            // Broker controls come back enabled only on the master server, because buttonControl
            // and checkBoxControl both AND the flag with masterServerCheck.
            buttonEnable();
            checkBoxEnable();
        }
        #endregion
        #region Button_Click
        /// <summary>
        /// データ初期化ボタン押下イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInit_Click(object sender, RoutedEventArgs e)
        {
            // With no box checked the warning is shown and the method returns before the controls
            // are locked, so nothing starts.
            if (!cbSelectedParameterCheck())
            {
                MessageBox.Show("Please Select \'Check Box\'", "Warning");
                return;
            }

            // Controls are locked before dataInit, so a second click cannot reset the handles
            // while workers from this run are still reporting.
            uiControlDisable();

            dataInit();
        }

        private void btnFaceReset_Click(object sender, RoutedEventArgs e)
        {
            // Restores the default face selection only; running work, bars and labels are left as
            // they are.
            checkBoxFaceInit();
        }

        private void btnBrokerReset_Click(object sender, RoutedEventArgs e)
        {
            // Unchecks the three broker boxes.
            checkBoxBrokerInit();
        }
        #endregion

        private void buttonDisable()
        {
            buttonControl(false);
        }

        private void buttonEnable()
        {
            buttonControl(true);
        }

        private void buttonControl(bool status)
        {
            btnFaceReset.IsEnabled = status;
            // The broker reset button stays disabled off the master server even when status is
            // true.
            btnBrokerReset.IsEnabled = status && masterServerCheck();
            btnInit.IsEnabled = status;
        }

        private void buttonBrokerResetDisabe()
        {
            btnBrokerReset.IsEnabled = false;
        }

        private void buttonBrokerResetEnabe()
        {
            btnBrokerReset.IsEnabled = true;
        }

        /// <summary>
        /// Checking any one of the four face data boxes checks all four, so they are always chosen
        /// as a group.
        /// </summary>
        private void cbMddbIndex_Checked(object sender, RoutedEventArgs e)
        {
            cbFaceData_Checked();
        }

        private void cbRegistData_Checked(object sender, RoutedEventArgs e)
        {
            cbFaceData_Checked();
        }

        private void cbTmpRcvData_Checked(object sender, RoutedEventArgs e)
        {
            cbFaceData_Checked();
        }

        private void cbAlarmHistory_Checked(object sender, RoutedEventArgs e)
        {
            cbFaceData_Checked();
        }

        /// <summary>
        /// Setting a box that is already checked to true does not raise Checked again in WPF, so
        /// calls between the four handlers do not loop.
        /// </summary>
        private void cbFaceData_Checked()
        {
            cbMddbIndex.IsChecked = true;
            cbRegistData.IsChecked = true;
            cbTmpRcvData.IsChecked = true;
            cbAlarmHistory.IsChecked = true;
        }

        /// <summary>
        /// Unchecking a face sync item also unchecks its broker counterpart. Together with the
        /// broker _Checked handlers below, a broker sync item can stay checked only while its face
        /// item is checked.
        /// </summary>
        private void cbAlarmMatchData_Unchecked(object sender, RoutedEventArgs e)
        {
            cbBrkAlarmMatchData.IsChecked = false;
        }

        private void cbCameraData_Unchecked(object sender, RoutedEventArgs e)
        {
            cbBrkCameraData.IsChecked = false;
        }

        private void cbTerminalData_Unchecked(object sender, RoutedEventArgs e)
        {
            cbBrkTerminalData.IsChecked = false;
        }

        /// <summary>
        /// Checking a broker item also checks the matching face item.
        /// </summary>
        private void cbBrkAlarmMatchData_Checked(object sender, RoutedEventArgs e)
        {
            cbAlarmMatchData.IsChecked = true;
        }

        private void cbBrkCameraData_Checked(object sender, RoutedEventArgs e)
        {
            cbCameraData.IsChecked = true;
        }

        private void cbBrkTerminalData_Checked(object sender, RoutedEventArgs e)
        {
            cbTerminalData.IsChecked = true;
        }

        /// <summary>
        /// Returns false only when all ten boxes read false; any single checked box lets the run
        /// proceed.
        /// </summary>
        private bool cbSelectedParameterCheck()
        {
            bool procStatus = true;

            if ((cbAlarmHistory.IsChecked == false) &&
                (cbAlarmMatchData.IsChecked == false) &&
                (cbBrkAlarmMatchData.IsChecked == false) &&
                (cbBrkCameraData.IsChecked == false) &&
                (cbBrkTerminalData.IsChecked == false) &&
                (cbCameraData.IsChecked == false) &&
                (cbMddbIndex.IsChecked == false) &&
                (cbRegistData.IsChecked == false) &&
                (cbTerminalData.IsChecked == false) &&
                (cbTmpRcvData.IsChecked == false))
            {
                procStatus = false;

            }

            return procStatus;
        }

        private void checkBoxDisable()
        {
            checkBoxControl(false);
        }

        private void checkBoxEnable()
        {
            checkBoxControl(true);
        }

        /// <summary>
        /// Sets IsEnabled for all ten boxes; the three broker boxes also need masterServerCheck.
        /// </summary>
        private void checkBoxControl(bool status)
        {
            cbAlarmHistory.IsEnabled = status;
            cbAlarmMatchData.IsEnabled = status;
            cbBrkAlarmMatchData.IsEnabled = status && masterServerCheck();
            cbBrkCameraData.IsEnabled = status && masterServerCheck();
            cbBrkTerminalData.IsEnabled = status && masterServerCheck();
            cbCameraData.IsEnabled = status;
            cbMddbIndex.IsEnabled = status;
            cbRegistData.IsEnabled = status;
            cbTerminalData.IsEnabled = status;
            cbTmpRcvData.IsEnabled = status;
        }

        /// <summary>
        /// データ初期化実施
        /// </summary>
        private void dataInit()
        {
            // 初期化
            dataInitWorkSet();

            // Every selected handle is already STS_MOVE at this point. Completion handlers run on
            // the UI thread, which stays in this method until every worker is launched, so no
            // handler can call dataInitEndCheck while a selected item is still marked idle.
            dataFaceInit();

            // Broker workers are started after the face workers, but all of them then run
            // concurrently; no item waits for another.
            dataBrokerInit();
        }

        private void dataInitWorkSet()
        {
            dataFaceInitWorkSet();
            dataBrokerInitWorkSet();
        }

        private void dataFaceInitWorkSet()
        {
            // 表示初期化
            lblMddbIndexOk.Text = string.Empty;
            // All ten labels are blanked, broker ones included, and progressBarInit below resets
            // all ten bars, so results from the last run disappear even for items not selected
            // now.
            lblRegistDataOk.Text = string.Empty;
            lblTmpRcvDataOk.Text = string.Empty;
            lblAlarmHistoryOk.Text = string.Empty;
            lblAlarmMatchDataOk.Text = string.Empty;
            lblCameraDataOk.Text = string.Empty;
            lblTerminalDataOk.Text = string.Empty;
            lblBrkAlarmMatchDataOk.Text = string.Empty;
            lblBrkCameraDataOk.Text = string.Empty;
            lblBrkTerminalDataOk.Text = string.Empty;

            // bar初期化
            progressBarInit();

            // 処理初期化
            procHandleInit(ref hdlMddbIndex);
            // Each face handle is reset before marking, so an unchecked item stays STS_NON and
            // counts as finished in dataInitEndCheck.
            procHandleInit(ref hdlRegistData);
            procHandleInit(ref hdlTmpRcvData);
            procHandleInit(ref hdlAlarmHistory);
            procHandleInit(ref hdlAlarmMatchData);
            procHandleInit(ref hdlCameraData);
            procHandleInit(ref hdlTerminalData);


            // Only a box whose IsChecked is exactly true is marked. The start calls in
            // dataFaceDataInit and dataFaceSyncInit use the same test, so each marked item gets
            // exactly one worker.
            if (cbMddbIndex.IsChecked == true) { procHandleFlagSet(ref hdlMddbIndex, (short)Status.STS_MOVE); }
            if (cbRegistData.IsChecked == true) { procHandleFlagSet(ref hdlRegistData, (short)Status.STS_MOVE); }
            if (cbTmpRcvData.IsChecked == true) { procHandleFlagSet(ref hdlTmpRcvData, (short)Status.STS_MOVE); }
            if (cbAlarmHistory.IsChecked == true) { procHandleFlagSet(ref hdlAlarmHistory, (short)Status.STS_MOVE); }
            if (cbAlarmMatchData.IsChecked == true) { procHandleFlagSet(ref hdlAlarmMatchData, (short)Status.STS_MOVE); }
            if (cbCameraData.IsChecked == true) { procHandleFlagSet(ref hdlCameraData, (short)Status.STS_MOVE); }
            if (cbTerminalData.IsChecked == true) { procHandleFlagSet(ref hdlTerminalData, (short)Status.STS_MOVE); }
        }

        private void dataBrokerInitWorkSet()
        {
            // 処理初期化
            procHandleInit(ref hdlBrkAlarmMatchData);
            procHandleInit(ref hdlBrkCameraData);
            procHandleInit(ref hdlBrkTerminalData);

            // Same marking for the broker items, with the same IsChecked == true test that
            // dataBrokerSyncInit uses to start them.
            if (cbBrkAlarmMatchData.IsChecked == true) { procHandleFlagSet(ref hdlBrkAlarmMatchData, (short)Status.STS_MOVE); }
            if (cbBrkCameraData.IsChecked == true) { procHandleFlagSet(ref hdlBrkCameraData, (short)Status.STS_MOVE); }
            if (cbBrkTerminalData.IsChecked == true) { procHandleFlagSet(ref hdlBrkTerminalData, (short)Status.STS_MOVE); }
        }

        /// <summary>
        /// Returns true only when no handle is STS_MOVE. Each completion handler sets its own flag
        /// to STS_NON before calling this, and the handlers run one at a time on the UI thread, so
        /// only the last item to finish gets true. Example: with three items selected, the first
        /// two completions each still find an STS_MOVE and return false; the third finds none,
        /// shows any failures and returns true.
        /// </summary>
        private bool dataInitEndCheck()
        {
            bool procStatus = false;

            if (dataInitEndCheckSub(hdlMddbIndex) == false) { return procStatus; }
            if (dataInitEndCheckSub(hdlRegistData) == false) { return procStatus; }
            if (dataInitEndCheckSub(hdlTmpRcvData) == false) { return procStatus; }
            if (dataInitEndCheckSub(hdlAlarmHistory) == false) { return procStatus; }
            if (dataInitEndCheckSub(hdlAlarmMatchData) == false) { return procStatus; }
            if (dataInitEndCheckSub(hdlCameraData) == false) { return procStatus; }
            if (dataInitEndCheckSub(hdlTerminalData) == false) { return procStatus; }
            if (dataInitEndCheckSub(hdlBrkAlarmMatchData) == false) { return procStatus; }
            if (dataInitEndCheckSub(hdlBrkCameraData) == false) { return procStatus; }
            if (dataInitEndCheckSub(hdlBrkTerminalData) == false) { return procStatus; }

            // 初期化Faied確認 ループを抜けていれば全Threadが終了するため実施
            dataInitFailedCheck();

            // The failure summary is shown before true is returned, so the modal warning is
            // dismissed before the caller unlocks the controls.
            return true;
        }

        /// <summary>
        /// An item counts as finished in every state except STS_MOVE, so idle and never-selected
        /// items both pass.
        /// </summary>
        private bool dataInitEndCheckSub(WorkerInfo hdl)
        {
            bool procStatus = false;

            if (hdl.procFlag != (short)Status.STS_NON)
            {
                if (hdl.procFlag == (short)Status.STS_MOVE)
                {
                    return procStatus;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds one line for each item whose procResult is RESULT_NG, named by its check box
        /// caption. Example: if only the register data and camera data items failed, the text is
        /// the heading, two " -- " lines with those captions, then the log-file hint. No box is
        /// shown when nothing failed.
        /// </summary>
        private void dataInitFailedCheck()
        {
            string procMsg = string.Empty;

            if (hdlMddbIndex.procResult == RESULT_NG) { procMsg += Environment.NewLine + " -- " + cbMddbIndex.Content; }
            if (hdlRegistData.procResult == RESULT_NG) { procMsg += Environment.NewLine + " -- " + cbRegistData.Content; }
            if (hdlTmpRcvData.procResult == RESULT_NG) { procMsg += Environment.NewLine + " -- " + cbTmpRcvData.Content; }
            if (hdlAlarmHistory.procResult == RESULT_NG) { procMsg += Environment.NewLine + " -- " + cbAlarmHistory.Content; }
            if (hdlAlarmMatchData.procResult == RESULT_NG) { procMsg += Environment.NewLine + " -- " + cbAlarmMatchData.Content; }
            if (hdlCameraData.procResult == RESULT_NG) { procMsg += Environment.NewLine + " -- " + cbCameraData.Content; }
            if (hdlTerminalData.procResult == RESULT_NG) { procMsg += Environment.NewLine + " -- " + cbTerminalData.Content; }
            if (hdlBrkAlarmMatchData.procResult == RESULT_NG) { procMsg += Environment.NewLine + " -- " + cbBrkAlarmMatchData.Content; }
            if (hdlBrkCameraData.procResult == RESULT_NG) { procMsg += Environment.NewLine + " -- " + cbBrkCameraData.Content; }
            if (hdlBrkTerminalData.procResult == RESULT_NG) { procMsg += Environment.NewLine + " -- " + cbBrkTerminalData.Content; }

            if (procMsg != string.Empty)
            {
                string msg = "Data Initialize failed!!";
                msg += procMsg;
                msg += Environment.NewLine + @"Please check './logMonitor.txt' file.";

                // Shown with an OK button and a warning icon.
                System.Windows.Forms.MessageBox.Show(msg, "Initialize", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        private void dataFaceInit()
        {
            // Starts one worker per checked face item; each call returns at once because
            // RunWorkerAsync does not wait for the work.
            dataFaceDataInit();
            dataFaceSyncInit();
        }

        private void dataFaceDataInit()
        {
            // Dittoテーブル
            if (cbMddbIndex.IsChecked == true) { dataFaceMddbIndexInit(); }
            if (cbRegistData.IsChecked == true) { dataFaceRegistDataInit(); }
            if (cbTmpRcvData.IsChecked == true) { dataFaceTmpRcvDataInit(); }
            if (cbAlarmHistory.IsChecked == true) { dataFaceAlarmHistoryInit(); }
        }

        private void dataFaceSyncInit()
        {
            // テーブル同期
            if (cbAlarmMatchData.IsChecked == true) { dataFaceAlarmMatchDataInit(); }
            if (cbCameraData.IsChecked == true) { dataFaceCameraDataInit(); }
            if (cbTerminalData.IsChecked == true) { dataFaceTerminalDataInit(); }
        }

        private void dataBrokerInit()
        {
            dataBrokerSyncInit();
        }

        private void dataBrokerSyncInit()
        {
            // テーブル同期
            if (cbBrkAlarmMatchData.IsChecked == true) { dataBrokerAlarmMatchDataInit(); }
            if (cbBrkCameraData.IsChecked == true) { dataBrokerCameraDataInit(); }
            if (cbBrkTerminalData.IsChecked == true) { dataBrokerTerminalDataInit(); }
        }

        #region Face
        #region Data
        #region Mddb Index

        /// <summary>
        /// Starting an item: reset its bar, create a new BackgroundWorker stored in the handle,
        /// attach the three handlers, enable progress reporting and start it. The Worker field must
        /// be set before RunWorkerAsync, because DoWork reports through hdlMddbIndex.Worker, not
        /// through sender. The other nine items follow the same steps with their own handle, bar
        /// and handlers.
        /// </summary>
        private void dataFaceMddbIndexInit()
        {
            // Bar初期化
            progressBarFaceMddbIndexInit();

            // Thread開始
            hdlMddbIndex.Worker = new BackgroundWorker();
            hdlMddbIndex.Worker.DoWork += new DoWorkEventHandler(dataFaceMddbIndex_DoWork);
            hdlMddbIndex.Worker.ProgressChanged += new ProgressChangedEventHandler(dataFaceMddbIndex_ProgressChanged);
            hdlMddbIndex.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataFaceMddbIndex_RunWorkerCompleted);

            // Must be true before DoWork calls ReportProgress, which otherwise throws
            // InvalidOperationException.
            hdlMddbIndex.Worker.WorkerReportsProgress = true;
            hdlMddbIndex.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a thread-pool thread and touches no controls; it writes the outcome into the
        /// handle field and leaves the label to the completion handler on the UI thread.
        /// </summary>
        private void dataFaceMddbIndex_DoWork(object sender, DoWorkEventArgs e)
        {
            // The first report is PROGCNTDIV (10000), so the bar shows 4 percent as soon as the
            // work begins.
            hdlMddbIndex.Worker.ReportProgress(PROGCNTDIV);

            string procMessage = string.Empty;

            // Ditto Index initialize
            if (MddbIndex.Instance.MddbIndexInitialize(ref procMessage) == 0)
            {
                // A return of 0 from MddbIndexInitialize records OK; any other value records NG.
                // procMessage is filled by reference but not shown here.
                hdlMddbIndex.resultFlag = (short)Status.STS_OK;
                hdlMddbIndex.procResult = RESULT_OK;
            }
            else
            {
                hdlMddbIndex.resultFlag = (short)Status.STS_NG;
                hdlMddbIndex.procResult = RESULT_NG;
            }

            // The final report fills the bar whatever the outcome, so a full bar does not mean OK;
            // the label shows the result.
            hdlMddbIndex.Worker.ReportProgress(PROGCNTMAX);
        }

        /// <summary>
        /// ProgressChanged is raised on the UI thread, so the bar can be set directly.
        /// </summary>
        private void dataFaceMddbIndex_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarFaceMddbIndexValue(e.ProgressPercentage);
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns. procFlag must be cleared before
        /// dataInitEndCheck; otherwise this item would still count as running and the controls
        /// would stay locked. If DoWork threw, procResult is still the RESULT_NON set at the start
        /// of the run, so the label stays blank.
        /// </summary>
        private void dataFaceMddbIndex_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            hdlMddbIndex.procFlag = (short)Status.STS_NON;
            lblMddbIndexOk.Text = hdlMddbIndex.procResult;

            if (dataInitEndCheck() == true)
            {
                uiControlEnable();
            }
        }
        #endregion


        #region RegistData

        /// <summary>
        /// Same start sequence as the mddb index item, bound to the register data handle, bar and
        /// handlers.
        /// </summary>
        private void dataFaceRegistDataInit()
        {
            // Bar初期化
            progressBarFaceRegistDataInit();

            // Thread開始
            hdlRegistData.Worker = new BackgroundWorker();
            hdlRegistData.Worker.DoWork += new DoWorkEventHandler(dataFaceRegistData_DoWork);
            hdlRegistData.Worker.ProgressChanged += new ProgressChangedEventHandler(dataFaceRegistData_ProgressChanged);
            hdlRegistData.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataFaceRegistData_RunWorkerCompleted);
            hdlRegistData.Worker.WorkerReportsProgress = true;
            hdlRegistData.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Two deletions run one after the other, and the item is OK only when both return true;
        /// the second runs even if the first failed. The middle report, PROGCNTMAX / 2 = 125000,
        /// puts the bar at half between them.
        /// </summary>
        private void dataFaceRegistData_DoWork(object sender, DoWorkEventArgs e)
        {
            hdlRegistData.Worker.ReportProgress(PROGCNTDIV);

            // DB削除
            string procMessage = string.Empty;

            // Both calls take the same procMessage by reference; its content is not read
            // afterwards.
            bool FdbRes = DbFaceMdData.Instance.DeleteDb(ref procMessage);
            hdlRegistData.Worker.ReportProgress(PROGCNTMAX / 2);

            bool RcbRes = DbRegistWork.Instance.DeleteDb(ref procMessage);

            if ((FdbRes == true) && (RcbRes == true))
            {
                hdlRegistData.resultFlag = (short)Status.STS_OK;
                hdlRegistData.procResult = RESULT_OK;
            }
            else
            {
                hdlRegistData.resultFlag = (short)Status.STS_NG;
                hdlRegistData.procResult = RESULT_NG;
            }

            hdlRegistData.Worker.ReportProgress(PROGCNTMAX);
        }

        /// <summary>
        /// Moves the register data bar to the reported count: 10000, then 125000, then 250000.
        /// </summary>
        private void dataFaceRegistData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarFaceRegistDataValue(e.ProgressPercentage);
        }

        /// <summary>
        /// Clears this item's running flag, shows its result and, if it was the last item running,
        /// unlocks the controls.
        /// </summary>
        private void dataFaceRegistData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            hdlRegistData.procFlag = (short)Status.STS_NON;
            lblRegistDataOk.Text = hdlRegistData.procResult;

            if (dataInitEndCheck() == true)
            {
                uiControlEnable();
            }
        }
        #endregion


        #region TmpRcvData

        /// <summary>
        /// Same start sequence, bound to the temporary receive data handle, bar and handlers.
        /// </summary>
        private void dataFaceTmpRcvDataInit()
        {
            // Bar初期化
            progressBarFaceTmpRcvDataInit();

            // Thread開始
            hdlTmpRcvData.Worker = new BackgroundWorker();
            hdlTmpRcvData.Worker.DoWork += new DoWorkEventHandler(dataFaceTmpRcvData_DoWork);
            hdlTmpRcvData.Worker.ProgressChanged += new ProgressChangedEventHandler(dataFaceTmpRcvData_ProgressChanged);
            hdlTmpRcvData.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataFaceTmpRcvData_RunWorkerCompleted);
            hdlTmpRcvData.Worker.WorkerReportsProgress = true;
            hdlTmpRcvData.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Same shape as the register data item: two deletions, a half-way report of 125000 between
        /// them, and OK only when both succeed.
        /// </summary>
        private void dataFaceTmpRcvData_DoWork(object sender, DoWorkEventArgs e)
        {
            hdlTmpRcvData.Worker.ReportProgress(PROGCNTDIV);

            // DB削除
            string procMessage = string.Empty;

            bool procStatus1 = DbTmpReceiveInfo.Instance.DeleteDb(ref procMessage);
            hdlTmpRcvData.Worker.ReportProgress(PROGCNTMAX / 2);

            bool procStatus2 = DbTmpReceiveInfoProcessHistory.Instance.DeleteDb(ref procMessage);

            // For a bool, procStatus2 != false is the same test as procStatus2 == true.
            if ((procStatus1 == true) && (procStatus2 != false))
            {
                hdlTmpRcvData.resultFlag = (short)Status.STS_OK;
                hdlTmpRcvData.procResult = RESULT_OK;
            }
            else
            {
                hdlTmpRcvData.resultFlag = (short)Status.STS_NG;
                hdlTmpRcvData.procResult = RESULT_NG;
            }

            hdlTmpRcvData.Worker.ReportProgress(PROGCNTMAX);
        }

        private void dataFaceTmpRcvData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarFaceTmpRcvDataValue(e.ProgressPercentage);
        }

        /// <summary>
        /// Clears this item's running flag before the end check, like every other completion
        /// handler.
        /// </summary>
        private void dataFaceTmpRcvData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            hdlTmpRcvData.procFlag = (short)Status.STS_NON;
            lblTmpRcvDataOk.Text = hdlTmpRcvData.procResult;

            if (dataInitEndCheck() == true)
            {
                uiControlEnable();
            }
        }
        #endregion


        #region AlarmHistory

        /// <summary>
        /// Same start sequence, bound to the alarm history handle, bar and handlers.
        /// </summary>
        private void dataFaceAlarmHistoryInit()
        {
            // Bar初期化
            progressBarFaceAlarmHistoryInit();

            // Thread開始
            hdlAlarmHistory.Worker = new BackgroundWorker();
            hdlAlarmHistory.Worker.DoWork += new DoWorkEventHandler(dataFaceAlarmHistory_DoWork);
            hdlAlarmHistory.Worker.ProgressChanged += new ProgressChangedEventHandler(dataFaceAlarmHistory_ProgressChanged);
            hdlAlarmHistory.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataFaceAlarmHistory_RunWorkerCompleted);

            hdlAlarmHistory.Worker.WorkerReportsProgress = true;
            hdlAlarmHistory.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// One deletion, called with no message parameter; a true return records OK.
        /// </summary>
        private void dataFaceAlarmHistory_DoWork(object sender, DoWorkEventArgs e)
        {
            hdlAlarmHistory.Worker.ReportProgress(PROGCNTDIV);

            // DB削除
            bool procStatus = DbRtAlarmHistory.Instance.DeleteDb();

            if (procStatus == true)
            {
                hdlAlarmHistory.resultFlag = (short)Status.STS_OK;
                hdlAlarmHistory.procResult = RESULT_OK;
            }
            else
            {
                hdlAlarmHistory.resultFlag = (short)Status.STS_NG;
                hdlAlarmHistory.procResult = RESULT_NG;
            }

            hdlAlarmHistory.Worker.ReportProgress(PROGCNTMAX);
        }

        private void dataFaceAlarmHistory_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarFaceAlarmHistoryValue(e.ProgressPercentage);
        }

        /// <summary>
        /// Shows OK or NG for alarm history and unlocks the controls if no other item is still
        /// running.
        /// </summary>
        private void dataFaceAlarmHistory_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            hdlAlarmHistory.procFlag = (short)Status.STS_NON;
            lblAlarmHistoryOk.Text = hdlAlarmHistory.procResult;

            if (dataInitEndCheck() == true)
            {
                uiControlEnable();
            }
        }
        #endregion
        #endregion
        #region Sync

        #region AlarmMatchData

        /// <summary>
        /// First of the face sync items; started only when cbAlarmMatchData is checked.
        /// </summary>
        private void dataFaceAlarmMatchDataInit()
        {
            // Bar初期化
            progressBarFaceAlarmMatchDataInit();

            // Thread開始
            hdlAlarmMatchData.Worker = new BackgroundWorker();
            hdlAlarmMatchData.Worker.DoWork += new DoWorkEventHandler(dataFaceAlarmMatchData_DoWork);
            hdlAlarmMatchData.Worker.ProgressChanged += new ProgressChangedEventHandler(dataFaceAlarmMatchData_ProgressChanged);
            hdlAlarmMatchData.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataFaceAlarmMatchData_RunWorkerCompleted);
            hdlAlarmMatchData.Worker.WorkerReportsProgress = true;
            hdlAlarmMatchData.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// The face sync items pass "OMM" to the shared deletion singletons; the broker items
        /// further down call the same DeleteDb methods with "BRK".
        /// </summary>
        private void dataFaceAlarmMatchData_DoWork(object sender, DoWorkEventArgs e)
        {
            hdlAlarmMatchData.Worker.ReportProgress(PROGCNTDIV);

            // DB削除
            bool procStatus = DbRtAlarmMatchingInfo.Instance.DeleteDb("OMM");

            if (procStatus == true)
            {
                hdlAlarmMatchData.resultFlag = (short)Status.STS_OK;
                hdlAlarmMatchData.procResult = RESULT_OK;
            }
            else
            {
                hdlAlarmMatchData.resultFlag = (short)Status.STS_NG;
                hdlAlarmMatchData.procResult = RESULT_NG;
            }

            hdlAlarmMatchData.Worker.ReportProgress(PROGCNTMAX);
        }

        private void dataFaceAlarmMatchData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarFaceAlarmMatchDataValue(e.ProgressPercentage);
        }

        /// <summary>
        /// Same completion steps: flag to STS_NON, label from procResult, then the shared end
        /// check.
        /// </summary>
        private void dataFaceAlarmMatchData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            hdlAlarmMatchData.procFlag = (short)Status.STS_NON;
            lblAlarmMatchDataOk.Text = hdlAlarmMatchData.procResult;

            if (dataInitEndCheck() == true)
            {
                uiControlEnable();
            }
        }
        #endregion


        #region CameraData

        /// <summary>
        /// Same start sequence, bound to the camera data handle, bar and handlers.
        /// </summary>
        private void dataFaceCameraDataInit()
        {
            // Bar初期化
            progressBarFaceCameraDataInit();

            // Thread開始
            hdlCameraData.Worker = new BackgroundWorker();
            hdlCameraData.Worker.DoWork += new DoWorkEventHandler(dataFaceCameraData_DoWork);
            hdlCameraData.Worker.ProgressChanged += new ProgressChangedEventHandler(dataFaceCameraData_ProgressChanged);
            hdlCameraData.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataFaceCameraData_RunWorkerCompleted);
            hdlCameraData.Worker.WorkerReportsProgress = true;
            hdlCameraData.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Calls DbCameraInfo.DeleteDb with "OMM"; a true return records OK.
        /// </summary>
        private void dataFaceCameraData_DoWork(object sender, DoWorkEventArgs e)
        {
            hdlCameraData.Worker.ReportProgress(PROGCNTDIV);

            // DB削除
            bool procStatus = DbCameraInfo.Instance.DeleteDb("OMM");

            if (procStatus == true)
            {
                hdlCameraData.resultFlag = (short)Status.STS_OK;
                hdlCameraData.procResult = RESULT_OK;
            }
            else
            {
                hdlCameraData.resultFlag = (short)Status.STS_NG;
                hdlCameraData.procResult = RESULT_NG;
            }

            hdlCameraData.Worker.ReportProgress(PROGCNTMAX);
        }

        private void dataFaceCameraData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarFaceCameraDataValue(e.ProgressPercentage);
        }

        /// <summary>
        /// Same completion steps for the camera data item.
        /// </summary>
        private void dataFaceCameraData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            hdlCameraData.procFlag = (short)Status.STS_NON;
            lblCameraDataOk.Text = hdlCameraData.procResult;

            if (dataInitEndCheck() == true)
            {
                uiControlEnable();
            }
        }
        #endregion


        #region TerminalData

        /// <summary>
        /// Same start sequence, bound to the terminal data handle, bar and handlers.
        /// </summary>
        private void dataFaceTerminalDataInit()
        {
            // Bar初期化
            progressBarFaceTerminalDataInit();

            // Thread開始
            hdlTerminalData.Worker = new BackgroundWorker();
            hdlTerminalData.Worker.DoWork += new DoWorkEventHandler(dataFaceTerminalData_DoWork);
            hdlTerminalData.Worker.ProgressChanged += new ProgressChangedEventHandler(dataFaceTerminalData_ProgressChanged);
            hdlTerminalData.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataFaceTerminalData_RunWorkerCompleted);

            hdlTerminalData.Worker.WorkerReportsProgress = true;
            hdlTerminalData.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Calls DbTerminalInfo.DeleteDb with "OMM"; a true return records OK.
        /// </summary>
        private void dataFaceTerminalData_DoWork(object sender, DoWorkEventArgs e)
        {
            hdlTerminalData.Worker.ReportProgress(PROGCNTDIV);

            // DB削除
            bool procStatus = DbTerminalInfo.Instance.DeleteDb("OMM");

            if (procStatus == true)
            {
                hdlTerminalData.resultFlag = (short)Status.STS_OK;
                hdlTerminalData.procResult = RESULT_OK;
            }
            else
            {
                hdlTerminalData.resultFlag = (short)Status.STS_NG;
                hdlTerminalData.procResult = RESULT_NG;
            }

            hdlTerminalData.Worker.ReportProgress(PROGCNTMAX);
        }

        private void dataFaceTerminalData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarFaceTerminalDataValue(e.ProgressPercentage);
        }

        /// <summary>
        /// Same completion steps for the terminal data item.
        /// </summary>
        private void dataFaceTerminalData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            hdlTerminalData.procFlag = (short)Status.STS_NON;
            lblTerminalDataOk.Text = hdlTerminalData.procResult;

            if (dataInitEndCheck() == true)
            {
                uiControlEnable();
            }
        }
        #endregion
        #endregion
        #endregion Face
        #region Broker
        #region Sync

        #region BrkAlarmMatchData

        /// <summary>
        /// Broker items start in the same way, but only when a broker box was checked, which OnLoad
        /// and checkBoxControl allow only on the master server.
        /// </summary>
        private void dataBrokerAlarmMatchDataInit()
        {
            // Bar初期化
            progressBarBrokerAlarmMatchDataInit();

            // Thread開始
            hdlBrkAlarmMatchData.Worker = new BackgroundWorker();
            hdlBrkAlarmMatchData.Worker.DoWork += new DoWorkEventHandler(dataBrokerAlarmMatchData_DoWork);
            hdlBrkAlarmMatchData.Worker.ProgressChanged += new ProgressChangedEventHandler(dataBrokerAlarmMatchData_ProgressChanged);
            hdlBrkAlarmMatchData.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataBrokerAlarmMatchData_RunWorkerCompleted);
            hdlBrkAlarmMatchData.Worker.WorkerReportsProgress = true;
            hdlBrkAlarmMatchData.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Uses the same table object as the face alarm match item but passes "BRK"; a face worker
        /// and a broker worker for the same table can run at the same time.
        /// </summary>
        private void dataBrokerAlarmMatchData_DoWork(object sender, DoWorkEventArgs e)
        {
            hdlBrkAlarmMatchData.Worker.ReportProgress(PROGCNTDIV);

            // DB削除
            bool procStatus = DbRtAlarmMatchingInfo.Instance.DeleteDb("BRK");

            if (procStatus == true)
            {
                hdlBrkAlarmMatchData.resultFlag = (short)Status.STS_OK;
                hdlBrkAlarmMatchData.procResult = RESULT_OK;
            }
            else
            {
                hdlBrkAlarmMatchData.resultFlag = (short)Status.STS_NG;
                hdlBrkAlarmMatchData.procResult = RESULT_NG;
            }

            hdlBrkAlarmMatchData.Worker.ReportProgress(PROGCNTMAX);
        }

        private void dataBrokerAlarmMatchData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarBrokerAlarmMatchDataValue(e.ProgressPercentage);
        }

        /// <summary>
        /// The broker completion handlers share the same end check, so the whole run ends only
        /// after face and broker items have all finished.
        /// </summary>
        private void dataBrokerAlarmMatchData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            hdlBrkAlarmMatchData.procFlag = (short)Status.STS_NON;
            lblBrkAlarmMatchDataOk.Text = hdlBrkAlarmMatchData.procResult;

            if (dataInitEndCheck() == true)
            {
                uiControlEnable();
            }
        }
        #endregion


        #region BrkCameraData

        /// <summary>
        /// Same start sequence, bound to the broker camera data handle, bar and handlers.
        /// </summary>
        private void dataBrokerCameraDataInit()
        {
            // Bar初期化
            progressBarBrokerCameraDataInit();

            // Thread開始
            hdlBrkCameraData.Worker = new BackgroundWorker();
            hdlBrkCameraData.Worker.DoWork += new DoWorkEventHandler(dataBrokerCameraData_DoWork);
            hdlBrkCameraData.Worker.ProgressChanged += new ProgressChangedEventHandler(dataBrokerCameraData_ProgressChanged);
            hdlBrkCameraData.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataBrokerCameraData_RunWorkerCompleted);
            hdlBrkCameraData.Worker.WorkerReportsProgress = true;
            hdlBrkCameraData.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Calls DbCameraInfo.DeleteDb with "BRK"; a true return records OK.
        /// </summary>
        private void dataBrokerCameraData_DoWork(object sender, DoWorkEventArgs e)
        {
            hdlBrkCameraData.Worker.ReportProgress(PROGCNTDIV);

            // DB削除
            bool procStatus = DbCameraInfo.Instance.DeleteDb("BRK");

            if (procStatus == true)
            {
                hdlBrkCameraData.resultFlag = (short)Status.STS_OK;
                hdlBrkCameraData.procResult = RESULT_OK;
            }
            else
            {
                hdlBrkCameraData.resultFlag = (short)Status.STS_NG;
                hdlBrkCameraData.procResult = RESULT_NG;
            }

            hdlBrkCameraData.Worker.ReportProgress(PROGCNTMAX);
        }

        private void dataBrokerCameraData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarBrokerCameraDataValue(e.ProgressPercentage);
        }

        /// <summary>
        /// Same completion steps for the broker camera data item.
        /// </summary>
        private void dataBrokerCameraData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            hdlBrkCameraData.procFlag = (short)Status.STS_NON;
            lblBrkCameraDataOk.Text = hdlBrkCameraData.procResult;

            if (dataInitEndCheck() == true)
            {
                uiControlEnable();
            }
        }
        #endregion


        #region BrkTerminalData

        /// <summary>
        /// Same start sequence, bound to the broker terminal data handle, bar and handlers.
        /// </summary>
        private void dataBrokerTerminalDataInit()
        {
            // Bar初期化
            progressBarBrokerTerminalDataInit();

            // Thread開始
            hdlBrkTerminalData.Worker = new BackgroundWorker();
            hdlBrkTerminalData.Worker.DoWork += new DoWorkEventHandler(dataBrokerTerminalData_DoWork);
            hdlBrkTerminalData.Worker.ProgressChanged += new ProgressChangedEventHandler(dataBrokerTerminalData_ProgressChanged);
            hdlBrkTerminalData.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataBrokerTerminalData_RunWorkerCompleted);
            hdlBrkTerminalData.Worker.WorkerReportsProgress = true;
            hdlBrkTerminalData.Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Calls DbTerminalInfo.DeleteDb with "BRK"; a true return records OK.
        /// </summary>
        private void dataBrokerTerminalData_DoWork(object sender, DoWorkEventArgs e)
        {
            hdlBrkTerminalData.Worker.ReportProgress(PROGCNTDIV);

            // DB削除
            bool procStatus = DbTerminalInfo.Instance.DeleteDb("BRK");

            if (procStatus == true)
            {
                hdlBrkTerminalData.resultFlag = (short)Status.STS_OK;
                hdlBrkTerminalData.procResult = RESULT_OK;
            }
            else
            {
                hdlBrkTerminalData.resultFlag = (short)Status.STS_NG;
                hdlBrkTerminalData.procResult = RESULT_NG;
            }

            hdlBrkTerminalData.Worker.ReportProgress(PROGCNTMAX);
        }

        private void dataBrokerTerminalData_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarBrokerTerminalDataValue(e.ProgressPercentage);
        }

        /// <summary>
        /// Same completion steps for the broker terminal data item; whichever handler finishes last
        /// shows the failure summary and unlocks the controls.
        /// </summary>
        private void dataBrokerTerminalData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            hdlBrkTerminalData.procFlag = (short)Status.STS_NON;
            lblBrkTerminalDataOk.Text = hdlBrkTerminalData.procResult;

            if (dataInitEndCheck() == true)
            {
                uiControlEnable();
            }
        }
        #endregion
        #endregion Sync
        #endregion Broker
    }
}
