/*
 * Shows and changes the state of Windows services whose names come from a settings file, using a
 * WPF panel. At construction, procNameSet reads the service names, an individual-control flag and
 * the start and stop orders from the file. procStatusSet then queries each service through
 * ServiceController and shows or hides its status label and radio button. The Start and Stop
 * buttons hand the chosen order to a worker thread and block on a modal wait window. The worker
 * starts or stops services one at a time, refreshes the display through the Dispatcher and finally
 * closes the window. The radio buttons set selProc, which the worker reads through iDoProcess to
 * run either one service or the whole order.
 */
using System;
using System.Linq;
using System.Text;
using System.ServiceProcess;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using TELRARA900UtilityTool.Utility;
using TELRARA900UtilityTool.Utility.ProcessUnit;
using System.Threading;
using TELRARA900UtilityTool.SubWindow;
using TELRARA900UtilityTool.Properties;

namespace TELRARA900UtilityTool.UserControls
{
    public partial class UCProcessControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The settings file is opened relative to the current working directory, as
        /// ./faceProcname.txt.
        /// </summary>
        private const string FACE_PROC_FILE_PATH = "./";
        private const string FACE_PROC_FILE_NAME = "faceProcname.txt";
        /// <summary>
        /// Keys read by procNameSet: name and flag keys are matched at the start of a line followed
        /// by '=', the two sequence markers are matched without '=', and a line starting with END
        /// closes a sequence block.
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
        //2015.12.04 Add SEL_PROC10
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
        /// <summary>
        /// Number of entries a sequence block must hold to be accepted by procNameSet, and also the
        /// last loop position when all processes are selected.
        /// </summary>
        private const short MAX_PROCESS_NUM = 9;
        private const string WAIT_MSG = "Please Wait";


        /// <summary>
        /// Selection copied from selProc just before a worker thread starts; the worker reads it to
        /// find its loop range and then overwrites it with each process number it handles.
        /// </summary>
        int iDoProcess = -1;

        /// <summary>
        /// Set only from the ProcIndCtrl value in the settings file: true when the value after
        /// quoteDelBuf is exactly 1, false for any other value, and left false when the file lacks
        /// the key.
        /// </summary>
        private bool bIndCtrl;
        /// <summary>
        /// Service names indexed by process number minus one; a default stays in place for any
        /// ProcNName key that the file does not contain.
        /// </summary>
        private string[] strProcName = { "Process1", "Process2", "Process3", "Process4", "Process5", "Process6", "Process7", "Process8", "Process9", "Process10" };
        /// <summary>
        /// Default orders of 1-based process numbers; procNameSet replaces an order only when its
        /// block in the file holds exactly nine entries.
        /// </summary>
        private short[] iStartSeq = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        private short[] iStopSeq = { 9, 8, 7, 6, 5, 4, 3, 2, 1 };
        /// <summary>
        /// Receives each status text from processStatusMessageGet through ref, just before the text
        /// is copied to a label.
        /// </summary>
        private string msg = Properties.Resources.msg9200;
        private string notmsg = Properties.Resources.msg9200;
        private string runmsg = Properties.Resources.msg9202;
        private string stopmsg = Properties.Resources.msg9204;
        /// <summary>
        /// Current radio selection; it starts at 0, so Start and Stop act on the whole sequence
        /// until a single process is chosen.
        /// </summary>
        private int selProc = 0;
        private Thread thread;
        /// <summary>
        /// Modal wait window, opened on the UI thread and closed from the worker thread through the
        /// Dispatcher.
        /// </summary>
        private ProcMessageWindow MessageProc = null;

        public UCProcessControl()
        {
            // procNameSet must run before the visibility steps below because it fills bIndCtrl and
            // the button captions they rely on.
            InitializeComponent();
            procNameSet();
            //A5.50.01 Process control V2.0.0 Start
            if (bIndCtrl)
            {
                // With individual control the nine radio buttons are shown; procStatusSet
                // afterwards hides any whose service status can't be read.
                rbtnProcessDisp(true);
                lblProcessDisp(false);
            }
            else
            {
                // Without individual control the radio buttons start hidden, and procStatusSet
                // hides them again after every refresh.
                rbtnProcessDisp(false);
                lblProcessDisp(true);
            }
            //A5.50.01 Process control V2.0.0 End
            procStatusSet();
            btnProcStart.Focus();
        }
        // A5.50.01 Process control V2.0.0 Start
        private void rbtnProcessDisp(bool status)
        {
            // Toggles radio buttons 1 to 9 together; rbtnProc10 is not touched by this method.
            if (status)
            {
                rbtnProc1.Visibility = System.Windows.Visibility.Visible;
                rbtnProc2.Visibility = System.Windows.Visibility.Visible;
                rbtnProc3.Visibility = System.Windows.Visibility.Visible;
                rbtnProc4.Visibility = System.Windows.Visibility.Visible;
                rbtnProc5.Visibility = System.Windows.Visibility.Visible;
                rbtnProc6.Visibility = System.Windows.Visibility.Visible;
                rbtnProc7.Visibility = System.Windows.Visibility.Visible;
                rbtnProc8.Visibility = System.Windows.Visibility.Visible;
                rbtnProc9.Visibility = System.Windows.Visibility.Visible;

            }
            else
            {
                rbtnProc1.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc2.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc3.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc4.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc5.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc6.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc7.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc8.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc9.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void lblProcessDisp(bool status)
        {
        }
        // A5.50.01 Process control V2.0.0 End
        /// <summary>
        /// Quote when remove and a character string is returned.
        /// </summary>
        /// <param name="buf"> Parameter string (ex, "ABC")</param>
        /// <returns>　"ABC"</returns>
        private string ProcQuoteDelBuf(string buf)
        {
            // Strips the first and last characters when the string is longer than two. For
            // example, a five-character value made of ABC inside quotes gives Substring(1, 3),
            // which is ABC. Any string of two or fewer characters yields an empty string.
            int iLen = buf.Length;
            string brfdel = string.Empty;

            if (iLen > 2)
            {
                brfdel = buf.Substring(1, iLen - 2);
            }
            return brfdel;
        }

        /// <summary>
        /// B#.##.## processcontrol ProcessName_Setting
        /// 
        /// 処理名、偏光板処理名設定
        /// Set Process name and ProgProcess name
        /// </summary>
        private void procNameSet()
        {
            //ファイルのオープン
            StreamReader sr = null;

            // Parser state: 0 reads key=value lines, 1 collects the start order and 2 collects the
            // stop order, each until an END line returns the state to 0.
            int seq = 0;
            // Orders are gathered in temporary arrays and copied into the fields only when
            // complete, so a short block leaves the default order in place.
            short[] sstartSeq = new short[9];
            short[] sstopStartSeq = new short[9];
            // Count of entries read in each block, compared against MAX_PROCESS_NUM when END is
            // reached.
            short startIdx = 0;
            short stopIdx = 0;

            try
            {
                // Opened as UTF-8; a missing file throws here, the catch below handles it, and
                // every default stays in place.
                sr = new StreamReader(FACE_PROC_FILE_PATH + FACE_PROC_FILE_NAME, System.Text.Encoding.UTF8);
                // Peek returns -1 at the end of the stream, which ends the loop.
                while (sr.Peek() >= 0)
                {
                    String inputLineStr = sr.ReadLine();
                    if (inputLineStr != null)
                    {
                        switch (seq)
                        {
                            case 0:
                                // The text after '=' goes through quoteDelBuf, and individual
                                // control is turned on only if the result equals 1.
                                if (inputLineStr.StartsWith(PROC_IND_CTRL + "="))
                                {
                                    string sRet = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(PROC_IND_CTRL.Length + 1));
                                    bIndCtrl = false;
                                    if (sRet == "1")
                                    {
                                        bIndCtrl = true;
                                    }
                                }
                                else if (inputLineStr.StartsWith(PROC1_NAME + "="))
                                {
                                    // Each ProcNName key writes slot N-1; if a key appears more
                                    // than once, the last value read wins.
                                    strProcName[0] = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(PROC1_NAME.Length + 1));
                                }
                                else if (inputLineStr.StartsWith(PROC2_NAME + "="))
                                {
                                    strProcName[1] = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(PROC2_NAME.Length + 1));
                                }
                                else if (inputLineStr.StartsWith(PROC3_NAME + "="))
                                {
                                    strProcName[2] = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(PROC3_NAME.Length + 1));
                                }
                                else if (inputLineStr.StartsWith(PROC4_NAME + "="))
                                {
                                    strProcName[3] = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(PROC4_NAME.Length + 1));
                                }
                                else if (inputLineStr.StartsWith(PROC5_NAME + "="))
                                {
                                    strProcName[4] = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(PROC5_NAME.Length + 1));
                                }
                                else if (inputLineStr.StartsWith(PROC6_NAME + "="))
                                {
                                    strProcName[5] = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(PROC6_NAME.Length + 1));
                                }
                                else if (inputLineStr.StartsWith(PROC7_NAME + "="))
                                {
                                    strProcName[6] = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(PROC7_NAME.Length + 1));
                                }
                                else if (inputLineStr.StartsWith(PROC8_NAME + "="))
                                {
                                    strProcName[7] = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(PROC8_NAME.Length + 1));
                                }
                                else if (inputLineStr.StartsWith(PROC9_NAME + "="))
                                {
                                    strProcName[8] = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(PROC9_NAME.Length + 1));
                                }
                                else if (inputLineStr.StartsWith(PROC10_NAME + "="))
                                {
                                    strProcName[9] = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(PROC10_NAME.Length + 1));
                                }
                                else if (inputLineStr.StartsWith(PROC_STARTSEQ_CTRL))
                                {
                                    // Any line beginning with ProcStartSeq switches to collecting
                                    // the start order, and the rest of that line is ignored.
                                    seq = 1;
                                }
                                else if (inputLineStr.StartsWith(PROC_STOPSEQ_CTRL))
                                {
                                    seq = 2;
                                }
                                break;
                            case 1:
                                // A line beginning with END closes the block and returns the
                                // parser to key=value lines.
                                if (inputLineStr.StartsWith(PROC_SEQEND_CTRL))
                                {
                                    // Copied only when exactly nine numbers were read; for
                                    // example, a block of eight entries leaves iStartSeq
                                    // unchanged.
                                    if (startIdx == MAX_PROCESS_NUM)
                                    {
                                        int idx = 0;
                                        foreach (short sSeq in sstartSeq)
                                        {
                                            iStartSeq[idx++] = sSeq;
                                        }
                                    }
                                    seq = 0;
                                }
                                else
                                {
                                    // Each line inside the block is one process number.
                                    // Convert.ToInt16 throws on non-numeric text, which ends
                                    // parsing through the catch below while keeping the values
                                    // read so far.
                                    string sSeq1 = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(0));
                                    sstartSeq[startIdx] = Convert.ToInt16(sSeq1);
                                    startIdx++;
                                }

                                break;
                            case 2:
                                // Same handling as the start block, applied to the stop order and
                                // iStopSeq.
                                if (inputLineStr.StartsWith(PROC_SEQEND_CTRL))
                                {
                                    if (stopIdx == MAX_PROCESS_NUM)
                                    {
                                        int idx = 0;
                                        foreach (short sSeq in sstopStartSeq)
                                        {
                                            iStopSeq[idx++] = sSeq;
                                        }
                                    }
                                    seq = 0;
                                }
                                else
                                {
                                    string sSeq1 = Utility.Utility.Instance.quoteDelBuf(inputLineStr.Substring(0));
                                    sstopStartSeq[stopIdx] = Convert.ToInt16(sSeq1);
                                    stopIdx++;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Read and parse failures are only written to the console; the captions are still
                // set in finally.
                System.Console.WriteLine("procNameSet:" + e.Message);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
                // Captions are set in finally, so the buttons show either the default names or the
                // names from the file, whatever happened while reading.
                rbtnProc1.Content = strProcName[0];
                rbtnProc2.Content = strProcName[1];
                rbtnProc3.Content = strProcName[2];
                rbtnProc4.Content = strProcName[3];
                rbtnProc5.Content = strProcName[4];
                rbtnProc6.Content = strProcName[5];
                rbtnProc7.Content = strProcName[6];
                rbtnProc8.Content = strProcName[7];
                rbtnProc9.Content = strProcName[8];
                rbtnProc10.Content = strProcName[9];
            }
        }
        /// <summary>
        /// 処理状態表示設定
        /// Process status display setting
        /// </summary>
        public void procStatusSet()
        {
            // Called from the constructor, from OnLoad, from the refresh button and from the
            // worker through Dispatcher.Invoke, so it always runs on the UI thread.
            if (bIndCtrl)
            {
                proc1StatusSet();
                proc2StatusSet();
                proc3StatusSet();
                proc4StatusSet();
                proc5StatusSet();
                proc6StatusSet();
                proc7StatusSet();
                proc8StatusSet();
                proc9StatusSet();
            }
            else
            {
                proc1StatusSet();
                proc2StatusSet();
                proc3StatusSet();
                proc4StatusSet();
                proc5StatusSet();
                proc6StatusSet();
                proc7StatusSet();
                proc8StatusSet();
                proc9StatusSet();
                // Runs after the per-process setters, so in this mode it overrides any radio
                // button they made visible.
                rbtnProcessDisp(false);
            }
        }

        /// <summary>
        /// Process1状態表示設定
        /// Process1 status display setting
        /// </summary>
        private void proc1StatusSet()
        {
            // The shared msg field receives the status text, which is shown even when the query
            // fails. On failure the label and the radio button are hidden, so that process can't
            // be selected.
            bool bRet = processStatusMessageGet(strProcName[0], ref msg);
            lblProc1Status.Content = msg;

            if (bRet == false)
            {
                // status acquisition failure..
                lblProc1Status.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc1.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                lblProc1Status.Visibility = System.Windows.Visibility.Visible;
                rbtnProc1.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Process2状態表示設定
        /// Process2 status display setting
        /// </summary>
        private void proc2StatusSet()
        {
            // Same steps as proc1StatusSet, applied to slot 1 and the second pair of controls.
            bool bRet = processStatusMessageGet(strProcName[1], ref msg);
            lblProc2Status.Content = msg;

            if (bRet == false)
            {
                // status acquisition failure..
                lblProc2Status.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc2.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                lblProc2Status.Visibility = System.Windows.Visibility.Visible;
                rbtnProc2.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Process3状態表示設定
        /// Process3 status display setting
        /// </summary>
        private void proc3StatusSet()
        {
            bool bRet = processStatusMessageGet(strProcName[2], ref msg);
            lblProc3Status.Content = msg;

            if (bRet == false)
            {
                // status acquisition failure..
                lblProc3Status.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc3.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                lblProc3Status.Visibility = System.Windows.Visibility.Visible;
                rbtnProc3.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Process4状態表示設定
        /// Process4 status display setting
        /// </summary>
        private void proc4StatusSet()
        {
            bool bRet = processStatusMessageGet(strProcName[3], ref msg);
            lblProc4Status.Content = msg;

            if (bRet == false)
            {
                // status acquisition failure..
                lblProc4Status.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc4.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                lblProc4Status.Visibility = System.Windows.Visibility.Visible;
                rbtnProc4.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Process5状態表示設定
        /// Process5 status display setting
        /// </summary>
        private void proc5StatusSet()
        {
            bool bRet = processStatusMessageGet(strProcName[4], ref msg);
            lblProc5Status.Content = msg;

            if (bRet == false)
            {
                // status acquisition failure..
                lblProc5Status.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc5.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                lblProc5Status.Visibility = System.Windows.Visibility.Visible;
                rbtnProc5.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Process6状態表示設定
        /// Process6 status display setting
        /// </summary>
        private void proc6StatusSet()
        {
            bool bRet = processStatusMessageGet(strProcName[5], ref msg);
            lblProc6Status.Content = msg;

            if (bRet == false)
            {
                // status acquisition failure..
                lblProc6Status.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc6.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                lblProc6Status.Visibility = System.Windows.Visibility.Visible;
                rbtnProc6.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Process7状態表示設定
        /// Process7 status display setting
        /// </summary>
        private void proc7StatusSet()
        {
            bool bRet = processStatusMessageGet(strProcName[6], ref msg);
            lblProc7Status.Content = msg;

            if (bRet == false)
            {
                // status acquisition failure..
                lblProc7Status.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc7.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                lblProc7Status.Visibility = System.Windows.Visibility.Visible;
                rbtnProc7.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Process8状態表示設定
        /// Process8 status display setting
        /// </summary>
        private void proc8StatusSet()
        {
            bool bRet = processStatusMessageGet(strProcName[7], ref msg);
            lblProc8Status.Content = msg;

            if (bRet == false)
            {
                // status acquisition failure..
                lblProc8Status.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc8.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                lblProc8Status.Visibility = System.Windows.Visibility.Visible;
                rbtnProc8.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Process9状態表示設定
        /// Process9 status display setting
        /// </summary>
        private void proc9StatusSet()
        {
            bool bRet = processStatusMessageGet(strProcName[8], ref msg);
            lblProc9Status.Content = msg;

            if (bRet == false)
            {
                // status acquisition failure..
                lblProc9Status.Visibility = System.Windows.Visibility.Hidden;
                rbtnProc9.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                // Process 9 is also gated on PpsEnableCheck. When that check returns false, the
                // label text becomes notmsg and both controls are hidden, even though the service
                // answered.
                if (Utility.ServiceControl.Instance.PpsEnableCheck())
                {
                    lblProc9Status.Visibility = System.Windows.Visibility.Visible;
                    rbtnProc9.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    lblProc9Status.Content = notmsg;

                    lblProc9Status.Visibility = System.Windows.Visibility.Hidden;
                    rbtnProc9.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Procの状態を取得して、ステータスメッセージを表示する
        /// Get the status of Proc and display a status message
        /// </summary>
        /// <param name="procname">プロセス名	Proccess name</param>
        /// <param name="stsmsg">状態メッセージ	status message</param>
        /// <returns>true/false</returns>
        private bool processStatusMessageGet(string procname, ref string stsmsg)
        {
            // Returns true only for the seven states listed below. The message starts as msg9200,
            // so a failed query or an unlisted state returns false with that text.
            bool bRet = false;
            stsmsg = Properties.Resources.msg9200;

            try
            {
                // process monitoring
                ServiceController sc = new ServiceController(procname);
                // Reading Status for a service name that does not exist throws
                // InvalidOperationException, which is caught below and leaves the defaults.
                if (sc.Status == ServiceControllerStatus.StartPending)
                {
                    stsmsg = Properties.Resources.msg9201;
                    bRet = true;
                }
                else if (sc.Status == ServiceControllerStatus.Running)
                {
                    stsmsg = Properties.Resources.msg9202;
                    bRet = true;
                }
                else if (sc.Status == ServiceControllerStatus.StopPending)
                {
                    stsmsg = Properties.Resources.msg9203;
                    bRet = true;
                }
                else if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    stsmsg = Properties.Resources.msg9204;
                    bRet = true;
                }
                else if (sc.Status == ServiceControllerStatus.PausePending)
                {
                    stsmsg = Properties.Resources.msg9205;
                    bRet = true;
                }
                else if (sc.Status == ServiceControllerStatus.Paused)
                {
                    stsmsg = Properties.Resources.msg9206;
                    bRet = true;
                }
                else if (sc.Status == ServiceControllerStatus.ContinuePending)
                {
                    stsmsg = Properties.Resources.msg9207;
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("processStatusMessageGet: " + e.Message);
            }
            return bRet;
        }
        /// <summary>
        /// プロセスの状態を取得して、開始の要否を判断する。
        /// </summary>
        /// <param name="procname"></param>
        /// <returns>-1:未処理、0:実行する、1:既に実行されている</returns>
        private int processStartCheck(string procname)
        {
            // Returns 0 for Stopped, 1 for Running, and -1 for any other state or a failed query.
            int iRet = -1;

            try
            {
                // process monitoring
                ServiceController sc = new ServiceController(procname);
                if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    iRet = 0;
                }
                else if (sc.Status == ServiceControllerStatus.Running)
                {
                    iRet = 1;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("processStartCheck: " + e.Message);
            }
            return iRet;
        }		

        private void processBtnDisable()
        {
            btnProcStart.IsEnabled = false;
            btnProcStop.IsEnabled = false;
        }

        private void processBtnEnable()
        {
            btnProcStart.IsEnabled = true;
            btnProcStop.IsEnabled = true;
        }
        private void startBtnFocus()
        {
            btnProcStart.Focus();
        }

        private void btnProcRefresh_Click(object sender, RoutedEventArgs e)
        {
            procStatusSet();
        }

        private void btnProcStart_Click(object sender, RoutedEventArgs e)
        {
            // StartProcSub returns only after the wait window closes, so both buttons stay
            // disabled for the whole run.
            processBtnDisable();
            StartProcSub();
            processBtnEnable();
            btnProcStart.Focus();
        }

        private void btnProcStop_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the Start button, using the stop order.
            processBtnDisable();
            StopProcSub();
            processBtnEnable();
            btnProcStart.Focus();
        }
        private void btnProcCheck_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Each radio handler only stores its number; the value is read when Start or Stop is
        /// pressed next.
        /// </summary>
        private void rbtnAllProc_Checked(object sender, RoutedEventArgs e)
        {
            selProc = SEL_PROC_ALL;
        }

        private void rbtnProc1_Checked(object sender, RoutedEventArgs e)
        {
            selProc = SEL_PROC1;
        }

        private void rbtnproc2_Checked(object sender, RoutedEventArgs e)
        {
            selProc = SEL_PROC2;
        }

        private void rbtnProc3_Checked(object sender, RoutedEventArgs e)
        {
            selProc = SEL_PROC3;
        }

        private void rbtnProc4_Checked(object sender, RoutedEventArgs e)
        {
            selProc = SEL_PROC4;
        }

        private void rbtnProc5_Checked(object sender, RoutedEventArgs e)
        {
            selProc = SEL_PROC5;
        }
        private void rbtnProc6_Checked(object sender, RoutedEventArgs e)
        {
            selProc = SEL_PROC6;
        }

        private void rbtnProc7_Checked(object sender, RoutedEventArgs e)
        {
            selProc = SEL_PROC7;
        }

        private void rbtnProc8_Checked(object sender, RoutedEventArgs e)
        {
            selProc = SEL_PROC8;
        }

        private void rbtnProc9_Checked(object sender, RoutedEventArgs e)
        {
            selProc = SEL_PROC9;
        }
        //2015.12.04 Add Processcontrol10---
        private void rbtnProc10_Checked(object sender, RoutedEventArgs e)
        {
            selProc = SEL_PROC10;
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // Refreshes the statuses again; the constructor has already made one pass.
            procStatusSet();
        }
        /// <summary>
        /// target process starts.
        /// </summary>
        /// <param name="procname">プロセス名	Proccess name</param>
        /// <returns>true/false</returns>
        private bool processStart(string procname)
        {
            // Starts as true, so codes -1 and 0 from processStartReqCheck return success without
            // touching the service.
            bool bRet = true;

            try
            {
                // Codes: -1 unknown state, 0 already running or query failed, 1 start or continue
                // pending, 2 stopped or paused, 3 stop or pause pending.
                int iRet = processStartReqCheck(procname);
                if (iRet == -1)
                {
                    // false (not perform)
                    return bRet;
                }
                if (iRet == 0)
                {
                    // true (exit without waiting)
                    return bRet;
                }
                // A service that is stopping or pausing is not started; the warning shows code 3,
                // and returning false ends the caller's loop.
                if (iRet == 3)
                {
                    // false  
                    MessageBox.Show("Process Start failed !!" + Environment.NewLine + procname + ": " + iRet.ToString(), Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    bRet = false;

                    return bRet;
                }

                ServiceController sc = new ServiceController(procname);
                // PROCESS_WAIT_TIME holds five comma-separated integers used as days, hours,
                // minutes, seconds and milliseconds. For example, 0,0,1,30,0 gives a wait of 1
                // minute 30 seconds. Fewer than five fields or non-numeric text throws, and the
                // general catch reports it.
                string sTime = Settings.Default.PROCESS_WAIT_TIME;
                string[] sSplt = sTime.Split(',');
                TimeSpan tSpan = new TimeSpan(Convert.ToInt32(sSplt[0]), Convert.ToInt32(sSplt[1]), Convert.ToInt32(sSplt[2]), Convert.ToInt32(sSplt[3]), Convert.ToInt32(sSplt[4]));

                // wait for process start
                switch (iRet)
                {
                    // Already starting: the method only waits for the Running state.
                    case 1:
                        Console.WriteLine("Wait up to " + procname + " starting...");
                        sc.WaitForStatus(ServiceControllerStatus.Running, tSpan);
                        Console.WriteLine(procname + " started !");
                        break;
                    // Stopped or paused: Start is called, then the method waits up to tSpan for
                    // Running.
                    case 2:
                        // process start
                        sc.Start();
                        Console.WriteLine("Wait up to " + procname + " starting...");
                        sc.WaitForStatus(ServiceControllerStatus.Running, tSpan);
                        Console.WriteLine(procname + " started !");
                        break;
                }
            }
            catch (System.ServiceProcess.TimeoutException te)
            {
                // WaitForStatus throws this when the wait span passes before Running is reached.
                // The warning uses the resource caption, and returning false ends the sequence.
                Console.WriteLine("processStart("+procname+"): " + te.Message);
                MessageBox.Show("Process Start failed !!" + Environment.NewLine + procname+": " + te.Message, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                bRet = false;
            }
            catch (Exception e)
            {
                // Any other error, such as a failed Start call or an unreadable wait-time setting,
                // is shown with a plain Warning caption. These message boxes are raised from the
                // worker thread.
                Console.WriteLine("processStart("+procname+"): " + e.Message);
                MessageBox.Show("Process Start Error !!" + Environment.NewLine + procname + ": " + e.Message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// target process stops.
        /// </summary>
        /// <param name="procname">プロセス名	Proccess name</param>
        /// <returns>true/false</returns>
        private bool processStop(string procname)
        {
            bool bRet = true;

            try
            {
                // Codes mirror processStartReqCheck: 0 already stopped or query failed, 1 stop
                // pending, 2 running or paused, 3 start, pause or continue pending, -1 unknown.
                int iRet = processStopReqCheck(procname);
                if (iRet == -1)
                {
                    // false (not perform)
                    return bRet;
                }
                if (iRet == 0)
                {
                    // true (exit without waiting)
                    return bRet;
                }
                if (iRet == 3)
                {
                    // false  
                    MessageBox.Show("Process Stop failed !!" + Environment.NewLine + procname + ": " + iRet.ToString(), Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                    bRet = false;

                    return bRet;
                }

                ServiceController sc = new ServiceController(procname);
                string sTime = Settings.Default.PROCESS_WAIT_TIME;
                string[] sSplt = sTime.Split(',');
                TimeSpan tSpan = new TimeSpan(Convert.ToInt32(sSplt[0]), Convert.ToInt32(sSplt[1]), Convert.ToInt32(sSplt[2]), Convert.ToInt32(sSplt[3]), Convert.ToInt32(sSplt[4]));

                // wait for process stop
                switch (iRet)
                {
                    // Already stopping: the method only waits for the Stopped state.
                    case 1:
                        Console.WriteLine("Wait up to " + procname + " stop...");
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, tSpan);
                        Console.WriteLine(procname + " stopped !");
                        break;
                    // Running or paused: Stop is called, then the method waits up to tSpan for
                    // Stopped.
                    case 2:
                        // process stop
                        sc.Stop();
                        Console.WriteLine("Wait up to " + procname + " stop...");
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, tSpan);
                        Console.WriteLine(procname + " stopped !");
                        break;
                }
            }
            catch (System.ServiceProcess.TimeoutException te)
            {
                // Raised when Stopped is not reached within tSpan; returning false ends the stop
                // sequence.
                Console.WriteLine("processStop(" + procname + "): " + te.Message);
                MessageBox.Show("Process Stop failed !!" + Environment.NewLine + procname + ": " + te.Message, Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Warning);
                bRet = false;
            }
            catch (Exception e)
            {
                Console.WriteLine("processStop(" + procname + "): " + e.Message);
                MessageBox.Show("Process Stop Error !!" + Environment.NewLine + procname + ": " + e.Message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Acquire the state of Process, to determine the need for start
        /// </summary>
        /// <param name="procname"></param>
        /// <returns>-1:Unknown,0:Already running,1:Starting,2:Start required,3:Cannot start</returns>
        private int processStartReqCheck(string procname)
        {
            // Maps each ServiceControllerStatus value to an action code for processStart; a state
            // outside the seven listed leaves -1.
            int iRet = -1;

            try
            {
                // Process monitoring
                ServiceController sc = new ServiceController(procname);
                if (sc.Status == ServiceControllerStatus.StartPending)
                {
                    iRet = 1;
                }
                else if (sc.Status == ServiceControllerStatus.Running)
                {
                    iRet = 0;
                }
                else if (sc.Status == ServiceControllerStatus.StopPending)
                {
                    iRet = 3;
                }
                else if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    iRet = 2;
                }
                else if (sc.Status == ServiceControllerStatus.PausePending)
                {
                    iRet = 3;
                }
                else if (sc.Status == ServiceControllerStatus.Paused)
                {
                    iRet = 2;
                }
                else if (sc.Status == ServiceControllerStatus.ContinuePending)
                {
                    iRet = 1;
                }
                System.Console.WriteLine("processStartReqCheck: " + iRet.ToString());
            }
            catch (Exception e)
            {
                // A failed query gives 0, which processStart treats as nothing to do and reports
                // as success.
                iRet = 0;
                System.Console.WriteLine("processStartReqCheck: " + e.Message);
            }
            return iRet;
        }
        /// <summary>
        /// Acquire the state of Process, to determine the need for stop
        /// </summary>
        /// <param name="procname"></param>
        /// <returns>-1:Unknown,0:Already stopped,1:Stopping,2:Stop required,3:Cannot stop</returns>
        private int processStopReqCheck(string procname)
        {
            int iRet = -1;

            try
            {
                // Process monitoring
                ServiceController sc = new ServiceController(procname);
                if (sc.Status == ServiceControllerStatus.StartPending)
                {
                    iRet = 3;
                }
                else if (sc.Status == ServiceControllerStatus.Running)
                {
                    iRet = 2;
                }
                else if (sc.Status == ServiceControllerStatus.StopPending)
                {
                    iRet = 1;
                }
                else if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    iRet = 0;
                }
                else if (sc.Status == ServiceControllerStatus.PausePending)
                {
                    iRet = 3;
                }
                else if (sc.Status == ServiceControllerStatus.Paused)
                {
                    iRet = 2;
                }
                else if (sc.Status == ServiceControllerStatus.ContinuePending)
                {
                    iRet = 3;
                }
                System.Console.WriteLine("processStopReqCheck: " + iRet.ToString());
            }
            catch (Exception e)
            {
                // As in the start check, a failed query gives 0, so processStop reports success
                // without acting.
                iRet = 0;
                System.Console.WriteLine("processStopReqCheck: " + e.Message);
            }
            return iRet;
        }

        private void StartProcSub()
        {
            // Snapshot of the selection; the worker reads iDoProcess, not selProc.
            iDoProcess = selProc;

            // The order is wrapped in an object array because a parameterized thread start takes a
            // single object argument.
            object[] stsThreadArgs = new object[1];

            // The field array is passed by reference, so the worker reads the current start order.
            stsThreadArgs[0] = iStartSeq;

            thread = new System.Threading.Thread(StartProcExe);
            // The worker starts before the wait window opens. waitDispOn then blocks in ShowDialog
            // until the worker closes the window through the Dispatcher.
            thread.Start(stsThreadArgs);
            waitDispOn(WAIT_MSG);

            // Reached only after the wait dialog has closed.
            thread = null;
        }

        private void StopProcSub()
        {
            // Same flow as StartProcSub, using the stop order and StopProcExe.
            iDoProcess = selProc;

            object[] stsThreadArgs = new object[1];

            stsThreadArgs[0] = iStopSeq;

            thread = new System.Threading.Thread(StopProcExe);
            thread.Start(stsThreadArgs);
            waitDispOn(WAIT_MSG);

            thread = null;
        }

        // A5.50.01 Process control V2.0.0 Start
        private void StartProcExe(object args)
        {

            // Runs on the worker thread and unpacks the order passed by StartProcSub.
            object[] w = (object[])args;
            short[] pSeq = (short[])w[0];

            bool bRet = false;

            // Application settings supply the names of the two services tied to scheduled tasks
            // and the names of the tasks to start after them.
            string TaskExt01 = Properties.Settings.Default.EXT01_MONITOR_TASK;
            string ProcessExt01 = Properties.Settings.Default.EXT01_TASK;
            string TaskMsm = Properties.Settings.Default.MSM_MONITOR_TASK;
            string ProcessMsm = Properties.Settings.Default.MSM_TASK;

            // SPARE 
            short LoopEnd;
            short LoopCnt;

            // LoopCnt and LoopEnd are 1-based positions in the order, not process numbers.
            LoopCnt = 1;

            // When all processes are selected, the loop covers positions 1 to 9.
            if (iDoProcess == SEL_PROC_ALL)
                LoopEnd = MAX_PROCESS_NUM;
            else
            {
                // For one process, the foreach finds its position in the order, and only that
                // position runs. With the default start order, selecting process 3 gives LoopCnt =
                // LoopEnd = 3. If the number is absent, LoopEnd stays 0 and nothing runs.
                LoopEnd = 0;
                foreach (var i in pSeq)
                {
                    if (iDoProcess == i)
                    {
                        LoopEnd = LoopCnt;
                        break;
                    }
                    LoopCnt++;
                }
            }

            // from the start-up
            while (LoopCnt <= LoopEnd)
            {
                // Each order entry is a 1-based process number, so the service name is read at the
                // entry minus one.
                iDoProcess = pSeq[LoopCnt-1];
                bRet = processStart(strProcName[iDoProcess - 1]);

                string sP = strProcName[iDoProcess - 1];
                // The matching scheduled task is started after the service attempt, whether or not
                // that attempt succeeded.
                if (sP == ProcessExt01)
                {
                    TELRARA900UtilityTool.Utility.ProcessUnit.SchTaskControl.Instance.ScheduleStart(TaskExt01);
                }
                if (sP == ProcessMsm)
                {
                    TELRARA900UtilityTool.Utility.ProcessUnit.SchTaskControl.Instance.ScheduleStart(TaskMsm);
                }


                // Update the state display after process starts.
                this.Dispatcher.Invoke(new messageDelegate(procStatusSet));

                // A failed start ends the run, so services later in the order are not started.
                if (!bRet) break;

                LoopCnt++;
            }
            // After the loop, closing the wait window releases the UI handler blocked in
            // ShowDialog.
            waitDispOffByThread();

        }
        // A5.50.01 Process control V2.0.0 End
        // A5.50.01 Process control V2.0.0 Start		
        private void StopProcExe(object args)
        {

            // Works like StartProcExe but on the stop order. With the default stop order of 9 down
            // to 1, selecting process 3 finds it at position 7 and runs only pSeq[6].
            object[] w = (object[])args;
            short[] pSeq = (short[])w[0];

            bool bRet = false;

            string TaskExt01 = Properties.Settings.Default.EXT01_MONITOR_TASK;
            string ProcessExt01 = Properties.Settings.Default.EXT01_TASK;
            string TaskMsm = Properties.Settings.Default.MSM_MONITOR_TASK;
            string ProcessMsm = Properties.Settings.Default.MSM_TASK;

            // SPARE 
            short LoopEnd;
            short LoopCnt;

            LoopCnt = 1;

            if (iDoProcess == SEL_PROC_ALL)
                LoopEnd = MAX_PROCESS_NUM;
            else
            {
                LoopEnd = 0;
                foreach (var i in pSeq)
                {
                    if (iDoProcess == i)
                    {
                        LoopEnd = LoopCnt;
                        break;
                    }
                    LoopCnt++;
                }
            }

            // from the start-up
            while (LoopCnt <= LoopEnd)
            {
                iDoProcess = pSeq[LoopCnt-1];
                
                string sP = strProcName[iDoProcess - 1];
                // Scheduled tasks are stopped before their service is stopped, the reverse of the
                // start path.
                if (sP == ProcessExt01)
                {
                    TELRARA900UtilityTool.Utility.ProcessUnit.SchTaskControl.Instance.ScheduleStop(TaskExt01);
                }
                if (sP == ProcessMsm)
                {
                    TELRARA900UtilityTool.Utility.ProcessUnit.SchTaskControl.Instance.ScheduleStop(TaskMsm);
                }
                // process stops. 
                bRet = processStop(strProcName[iDoProcess - 1]);

                // Update the state display after process stops.
                this.Dispatcher.Invoke(new messageDelegate(procStatusSet));

                // A failed stop ends the run, so the remaining services in the order are left as
                // they are.
                if (!bRet) break;

                LoopCnt++;
            }
            waitDispOffByThread();
        }
        private void waitDispOn(string msg)
        {
            // ShowDialog blocks the calling UI handler while still pumping messages, so
            // Dispatcher.Invoke calls from the worker are processed meanwhile.
            MessageProc = new ProcMessageWindow(msg);
            MessageProc.ShowDialog();
        }
        private void waitDispOffByThread()
        {
            try
            {
                // Invoke marshals the close onto the UI thread and waits for it to finish.
                this.Dispatcher.Invoke(new messageDelegate(waitDispOff));
            }
            catch (Exception fe)
            {
                Console.WriteLine("waitDispOffByThread: " + fe.Message);
            }
        }
        private void waitDispOff()
        {
            try
            {
                // Errors from Close are only logged to the console.
                MessageProc.Close();
            }
            catch (Exception se)
            {
                Console.WriteLine("waitDispOff: " + se.Message);
            }
        }

        /// <summary>
        /// Parameterless signature used to pass procStatusSet and waitDispOff to Dispatcher.Invoke.
        /// </summary>
        private delegate void messageDelegate();
    }
}
