/*
 * Shows a WPF maintenance page that starts and stops a set of Windows services in a configured
 * order. At construction, procNameSet reads a UTF-8 key=value file from the working directory. The
 * file supplies the names that serve both as display text and as service names, an
 * individual-control flag, and optional start and stop order blocks. procStatusSet then queries
 * each service through ServiceController to fill the status labels and set row visibility. The
 * Start and Stop buttons copy the selected process number into iDoProcess and run a worker thread
 * that walks the order array up to that entry, while a modal wait window blocks the UI thread.
 * After each step the worker refreshes the statuses through the Dispatcher, and at the end it
 * closes the wait window the same way, which lets the button handler finish.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using CydeRio.Utilities;
using TELRARA900UtilityTool.Utility;
using TELRARA900UtilityTool.Utility.ProcessUnit;
using CydeRio.SubWindows;

namespace CydeRio.PageView
{
    /// <summary>
    /// MaintenancePageView.xaml の相互作用ロジック
    /// </summary>
    public partial class MaintenancePageView : UserControl
    {
        #region 定義
        // 顔認証シングル連動処理名ファイル格納パス
        private const string FACE_PROC_FILE_PATH = "./";

        // 顔認証シングル連動処理名ファイル名
        private const string FACE_PROC_FILE_NAME = "faceProcname.txt";

        // 制御対象制御
        private const string PROC_IND_CTRL = "ProcIndCtrl";

        // 名称
        private const string PROG1_NAME = "Prog1Name";     //  [Prog1Name]

        /// <summary>
        /// Each key, followed by "=", fills one slot of strProcName: Proc1Name fills index 0 and
        /// Proc10Name fills index 9. The check order in procNameSet still works because
        /// "Proc1Name=" is not a prefix of "Proc10Name=".
        /// </summary>
        private const string PROC1_NAME = "Proc1Name";     //  [Proc1Name]
        private const string PROC2_NAME = "Proc2Name";     //  [Proc2Name]
        private const string PROC3_NAME = "Proc3Name";     //  [Proc3Name]
        private const string PROC4_NAME = "Proc4Name";     //  [Proc4Name]
        private const string PROC5_NAME = "Proc5Name";     //  [Proc5Name]
        private const string PROC6_NAME = "Proc6Name";     //  [Proc6Name]
        private const string PROC7_NAME = "Proc7Name";     //  [Proc7Name]
        private const string PROC8_NAME = "Proc8Name";     //  [Proc8Name]
        private const string PROC9_NAME = "Proc9Name";     //  [Proc9Name]
        private const string PROC10_NAME = "Proc10Name";   //  [Proc10Name]

        // 起動順序
        private const string PROC_STARTSEQ_CTRL = "ProcStartSeq";   //  [ProcStartSeq]

        // 停止順序
        private const string PROC_STOPSEQ_CTRL = "ProcStopSeq";     //  [ProcStopSeq]

        // 順序終了
        private const string PROC_SEQEND_CTRL = "END";              //  次ブロックなければEND　の意味

        // 選択プロセス番号
        private const int SEL_PROC_ALL = 0;
        /// <summary>
        /// The radio button handlers store these values in selProc. The worker threads look the
        /// value up in the order arrays and use value n to address strProcName[n - 1], so value 3
        /// means the name read from Proc3Name.
        /// </summary>
        private const int SEL_PROC1 = 1;                            // プロセス1はAll Procのない最初のプロセス
        private const int SEL_PROC2 = 2;
        private const int SEL_PROC3 = 3;
        private const int SEL_PROC4 = 4;
        private const int SEL_PROC5 = 5;
        private const int SEL_PROC6 = 6;
        private const int SEL_PROC7 = 7;
        private const int SEL_PROC8 = 8;
        private const int SEL_PROC9 = 9;
        private const int SEL_PROC10 = 10;

        // 処理種別
        private const int KIND_STARTING = 1;
        private const int KIND_STOPPING = 0;

        // 最大プロセス数
        private const short MAX_PROCESS_NUM = 9;
        #endregion

        #region 変数
        // 個別制御有無
        private bool bIndCtrl;

        // 選択プロセス番号
        private int selProc;

        // ボタン処理スレッド
        private Thread thread;

        // 処理中メッセージ画面
        private ProcessMessageWindow MessageProc;

        // 処理対象プロセス番号
        private int iDoProcess = -1;

        // 連動処理名
        private string[] strProcName = new string[]
        {
            Properties.Resources.msg9005,
            Properties.Resources.msg9006,
            Properties.Resources.msg9007,
            Properties.Resources.msg9008,
            Properties.Resources.msg9009,
            Properties.Resources.msg9010,
            Properties.Resources.msg9011,
            Properties.Resources.msg9012,
            Properties.Resources.msg9013,
            Properties.Resources.msg9014
        };

        // 起動順序
        private short[] iStartSeq = new short[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };

        // 停止順序
        private short[] iStopSeq = new short[] { 9, 8, 7, 6, 5, 4, 3, 2, 1 };

        // 状態メッセージ
        private string msg = Properties.Resources.msg9003;
        private string notmsg = Properties.Resources.msg9003;
        private string runmsg = Properties.Resources.msg9001;
        private string stopmsg = Properties.Resources.msg9002;

        // 未インストール時非表示チェック
        private bool chkInstall = Properties.Settings.Default.NOT_INSTALL_CHECK;

        /// <summary>
        /// Parameterless delegate used with Dispatcher.Invoke, so that procStatusSet and
        /// waitDispOff run on the UI thread when a worker thread asks for them.
        /// </summary>
        private delegate void messageDelegate();
        #endregion

        #region 内部処理
        /// <summary>
        /// The call order matters. procNameSet sets bIndCtrl, which chooses between radio buttons
        /// and labels, and procStatusSet runs last so its per-row visibility overrides that choice
        /// for rows 1 to 9.
        /// </summary>
        public MaintenancePageView()
        {
            // Must come first, because every following call touches named controls that the XAML
            // creates.
            InitializeComponent();

            procNameSet();      // 表示及びボタン名称セット
            // With individual control the radio buttons 1 to 9 are shown and the plain labels
            // hidden. Without it the labels show the same names and selProc keeps its default 0,
            // meaning all processes.
            if (bIndCtrl)
            {
                rbtnProcessDisp(true);
                lblProcessDisp(false);
            }
            else
            {
                rbtnProcessDisp(false);
                lblProcessDisp(true);
            }
            // A row whose service is not installed can be hidden again here, depending on
            // chkInstall, even after the line above made it visible.
            procStatusSet();    // 起動停止の表示及び実態セット

            btnProcStart.Focus();
        }

        /// <summary>
        /// ラジオボタンの表示
        /// </summary>
        /// <param name="status">表示:true, 非表示:false</param>
        private void rbtnProcessDisp(bool status)
        {
            // Only rbtnProc1 to rbtnProc9 are switched, so rbtnProc10 and rbtnAllProc keep the
            // visibility set in XAML. Hidden keeps the layout space, unlike Collapsed.
            if (status)
            {
                this.rbtnProc1.Visibility = Visibility.Visible;
                this.rbtnProc2.Visibility = Visibility.Visible;
                this.rbtnProc3.Visibility = Visibility.Visible;
                this.rbtnProc4.Visibility = Visibility.Visible;
                this.rbtnProc5.Visibility = Visibility.Visible;
                this.rbtnProc6.Visibility = Visibility.Visible;
                this.rbtnProc7.Visibility = Visibility.Visible;
                this.rbtnProc8.Visibility = Visibility.Visible;
                this.rbtnProc9.Visibility = Visibility.Visible;
            }
            else
            {
                this.rbtnProc1.Visibility = Visibility.Hidden;
                this.rbtnProc2.Visibility = Visibility.Hidden;
                this.rbtnProc3.Visibility = Visibility.Hidden;
                this.rbtnProc4.Visibility = Visibility.Hidden;
                this.rbtnProc5.Visibility = Visibility.Hidden;
                this.rbtnProc6.Visibility = Visibility.Hidden;
                this.rbtnProc7.Visibility = Visibility.Hidden;
                this.rbtnProc8.Visibility = Visibility.Hidden;
                this.rbtnProc9.Visibility = Visibility.Hidden;
            }
        
        }

        /// <summary>
        /// ラベルの表示
        /// </summary>
        /// <param name="status">表示:true, 非表示:false</param>
        private void lblProcessDisp(bool status)
        {
            // Covers lblProc1 to lblProc9 only, mirroring rbtnProcessDisp, so the two helpers are
            // called with opposite flags.
            if (status)
            {
                this.lblProc1.Visibility = Visibility.Visible;
                this.lblProc2.Visibility = Visibility.Visible;
                this.lblProc3.Visibility = Visibility.Visible;
                this.lblProc4.Visibility = Visibility.Visible;
                this.lblProc5.Visibility = Visibility.Visible;
                this.lblProc6.Visibility = Visibility.Visible;
                this.lblProc7.Visibility = Visibility.Visible;
                this.lblProc8.Visibility = Visibility.Visible;
                this.lblProc9.Visibility = Visibility.Visible;
            }
            else
            {
                this.lblProc1.Visibility = Visibility.Hidden;
                this.lblProc2.Visibility = Visibility.Hidden;
                this.lblProc3.Visibility = Visibility.Hidden;
                this.lblProc4.Visibility = Visibility.Hidden;
                this.lblProc5.Visibility = Visibility.Hidden;
                this.lblProc6.Visibility = Visibility.Hidden;
                this.lblProc7.Visibility = Visibility.Hidden;
                this.lblProc8.Visibility = Visibility.Hidden;
                this.lblProc9.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// 前後のダブルクオーテーション(半角)除去用
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        private string ProcQuoteDelBuf(string buf)
        {
            // Cuts off the first and last character without checking that they are quotes. For
            // example, "\"abc\"" has length 5 and gives Substring(1, 3) = abc, while an input of
            // length 2 or less gives an empty string.
            string strBuf = "";
            int iSendLen = buf.Length;

            // The strict "> 2" means a value like "\"\"" or a single character also yields an
            // empty string rather than throwing.
            if (iSendLen > 2)
                strBuf = buf.Substring(1, iSendLen - 2);

            return strBuf;
        }

        /// <summary>
        /// 連動処理名のセットと表示
        /// </summary>
        private void procNameSet()
        {
            // bStSeq works as a small state machine. Mode 0 parses key=value lines, mode 1
            // collects start-order numbers and mode 2 collects stop-order numbers until a line
            // starting with END.
            const short STARTSEQ = 1;       // 起動順設定中
            const short STOPSEQ = 2;        // 停止順設定中

            // Declared outside the try so that the finally block can close the reader when parsing
            // fails partway through.
            StreamReader sr = null;
            string strBuf;
            string strParam;
            string strParam1;
            string strParam2;
            string strParam3;
            string strParam4;
            string strParam5;
            string strParam6;
            string strParam7;
            string strParam8;
            string strParam9;
            string strParam10;
            short bStSeq = 0;       // 起動、停止順序取得モード
            // The numbers are collected in scratch arrays of MAX_PROCESS_NUM (9) entries. They
            // reach iStartSeq or iStopSeq only when exactly nine were read, so a partial block
            // leaves the defaults in place.
            short[] iStSeq = new short[MAX_PROCESS_NUM];
            short[] iSpSeq = new short[MAX_PROCESS_NUM];
            short iStSeqCnt = 0;    // 起動連動カウンタ
            short iSpSeqCnt = 0;    // 停止連動カウンタ

            try
            {
                // The path is relative to the process's current directory. If the file is missing,
                // the constructor throws into the catch, and the finally still fills the controls
                // with the resource default names.
                sr = new StreamReader(FACE_PROC_FILE_PATH + FACE_PROC_FILE_NAME, System.Text.Encoding.UTF8);
                // Peek returns -1 at end of stream, so the loop reads line by line until the file
                // is exhausted.
                while (sr.Peek() >= 0)
                {
                    strBuf = sr.ReadLine();
                    if (strBuf != null)
                    {
                        // Each line is handled according to the mode left by earlier lines, so a
                        // ProcStartSeq header changes how all following lines are read until END.
                        switch (bStSeq)
                        {
                            // 設定データ取得
                            case 0:
                                // The value after "=" passes through Utility.Instance.quoteDelBuf
                                // before comparison. Only the exact result "1" enables individual
                                // control, and any other value, including an empty one, disables
                                // it.
                                if (strBuf.StartsWith(PROC_IND_CTRL + "="))
                                {
                                    strParam = Utility.Instance.quoteDelBuf(strBuf.Substring(PROC_IND_CTRL.Length + 1));
                                    if (strParam == "1")
                                        this.bIndCtrl = true;
                                    else
                                        this.bIndCtrl = false;
                                }
                                else if (strBuf.StartsWith(PROC1_NAME + "="))
                                {
                                    // A later line with the same key overwrites the earlier one,
                                    // so the last occurrence in the file wins.
                                    strParam1 = Utility.Instance.quoteDelBuf(strBuf.Substring(PROC1_NAME.Length + 1));
                                    this.strProcName[0] = strParam1;
                                }
                                else if (strBuf.StartsWith(PROC2_NAME + "="))
                                {
                                    strParam2 = Utility.Instance.quoteDelBuf(strBuf.Substring(PROC2_NAME.Length + 1));
                                    this.strProcName[1] = strParam2;
                                }
                                else if (strBuf.StartsWith(PROC3_NAME + "="))
                                {
                                    strParam3 = Utility.Instance.quoteDelBuf(strBuf.Substring(PROC3_NAME.Length + 1));
                                    this.strProcName[2] = strParam3;
                                }
                                else if (strBuf.StartsWith(PROC4_NAME + "="))
                                {
                                    strParam4 = Utility.Instance.quoteDelBuf(strBuf.Substring(PROC4_NAME.Length + 1));
                                    this.strProcName[3] = strParam4;
                                }
                                else if (strBuf.StartsWith(PROC5_NAME + "="))
                                {
                                    strParam5 = Utility.Instance.quoteDelBuf(strBuf.Substring(PROC5_NAME.Length + 1));
                                    this.strProcName[4] = strParam5;
                                }
                                else if (strBuf.StartsWith(PROC6_NAME + "="))
                                {
                                    strParam6 = Utility.Instance.quoteDelBuf(strBuf.Substring(PROC6_NAME.Length + 1));
                                    this.strProcName[5] = strParam6;
                                }
                                else if (strBuf.StartsWith(PROC7_NAME + "="))
                                {
                                    strParam7 = Utility.Instance.quoteDelBuf(strBuf.Substring(PROC7_NAME.Length + 1));
                                    this.strProcName[6] = strParam7;
                                }
                                else if (strBuf.StartsWith(PROC8_NAME + "="))
                                {
                                    strParam8 = Utility.Instance.quoteDelBuf(strBuf.Substring(PROC8_NAME.Length + 1));
                                    this.strProcName[7] = strParam8;
                                }
                                else if (strBuf.StartsWith(PROC9_NAME + "="))
                                {
                                    strParam9 = Utility.Instance.quoteDelBuf(strBuf.Substring(PROC9_NAME.Length + 1));
                                    this.strProcName[8] = strParam9;
                                }
                                else if (strBuf.StartsWith(PROC10_NAME + "="))
                                {
                                    strParam10 = Utility.Instance.quoteDelBuf(strBuf.Substring(PROC10_NAME.Length + 1));
                                    this.strProcName[9] = strParam10;
                                }
                                else if (strBuf.StartsWith(PROC_STARTSEQ_CTRL))
                                {
                                    // The header only has to start with ProcStartSeq and needs no
                                    // "="; anything after the key on that line is ignored.
                                    bStSeq = STARTSEQ;
                                }
                                else if (strBuf.StartsWith(PROC_STOPSEQ_CTRL))
                                {
                                    bStSeq = STOPSEQ;
                                }
                                break;
                            // 起動順序データ取得
                            case STARTSEQ:
                                // Any line beginning with END closes the block, including one such
                                // as ENDX.
                                if (strBuf.StartsWith(PROC_SEQEND_CTRL))
                                {
                                    // 正常なら設定する
                                    if (iStSeqCnt == MAX_PROCESS_NUM)
                                    {
                                        short index = 0;
                                        // iStSeqから順番を取得する
                                        foreach (short w in iStSeq)
                                        {
                                            this.iStartSeq[index] = w;
                                            index++;
                                        }
                                    }
                                    // Parsing returns to key=value mode whether or not the block
                                    // was accepted, so a stop block may follow.
                                    bStSeq = 0;
                                }
                                else
                                {
                                    // The whole line goes through quoteDelBuf and Convert.ToInt16.
                                    // A non-numeric line throws FormatException, and a tenth entry
                                    // throws IndexOutOfRangeException on iStSeq[9]. Either
                                    // exception jumps to the catch, and the rest of the file is
                                    // not read.
                                    strParam = Utility.Instance.quoteDelBuf(strBuf.Substring(0));
                                    iStSeq[iStSeqCnt] = Convert.ToInt16(strParam);
                                    iStSeqCnt++;
                                }
                                break;
                            // 停止連動取得
                            case STOPSEQ:
                                if (strBuf.StartsWith(PROC_SEQEND_CTRL))
                                {
                                    // 正常なら設定する
                                    if (iSpSeqCnt == MAX_PROCESS_NUM)
                                    {
                                        short index = 0;
                                        // iSpSeqから順番を取得する
                                        foreach (short w in iSpSeq)
                                        {
                                            this.iStopSeq[index] = w;
                                            index++;
                                        }
                                    }
                                    bStSeq = 0;
                                }
                                else
                                {
                                    strParam = Utility.Instance.quoteDelBuf(strBuf.Substring(0));
                                    // Same rules as the start block: the values are not
                                    // range-checked here, so any short the line converts to is
                                    // stored.
                                    iSpSeq[iSpSeqCnt] = Convert.ToInt16(strParam);
                                    iSpSeqCnt++;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is only written to the console, and the names and flags read before
                // the bad line stay in effect.
                Console.WriteLine("procNameSet:" + ex.Message);
            }
            finally
            {
                // The finally runs after success or failure, so every control gets either a name
                // from the file or the resource default. This includes rbtnProc10 and lblProc10.
                if (sr != null) sr.Close();

                this.rbtnProc1.Content = this.strProcName[0];
                this.rbtnProc2.Content = this.strProcName[1];
                this.rbtnProc3.Content = this.strProcName[2];
                this.rbtnProc4.Content = this.strProcName[3];
                this.rbtnProc5.Content = this.strProcName[4];
                this.rbtnProc6.Content = this.strProcName[5];
                this.rbtnProc7.Content = this.strProcName[6];
                this.rbtnProc8.Content = this.strProcName[7];
                this.rbtnProc9.Content = this.strProcName[8];
                this.rbtnProc10.Content = this.strProcName[9];

                this.lblProc1.Content = this.strProcName[0];
                this.lblProc2.Content = this.strProcName[1];
                this.lblProc3.Content = this.strProcName[2];
                this.lblProc4.Content = this.strProcName[3];
                this.lblProc5.Content = this.strProcName[4];
                this.lblProc6.Content = this.strProcName[5];
                this.lblProc7.Content = this.strProcName[6];
                this.lblProc8.Content = this.strProcName[7];
                this.lblProc9.Content = this.strProcName[8];
                this.lblProc10.Content = this.strProcName[9];
            }

        }

        /// <summary>
        /// 各連動処理の状態表示とボタンの活性非活性セット処理
        /// </summary>
        public void procStatusSet()
        {
            // Refreshes rows 1 to 9 only. It is called from the constructor, from OnLoad, and from
            // the worker threads through Dispatcher.Invoke, so it must always run on the UI
            // thread.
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

        /// <summary>
        /// 連動処理1の実行結果表示と状態表示とボタンの活性非活性セット処理
        /// </summary>
        private void proc1StatusSet()
        {
            // The status text goes into the shared field msg through ref, and the label reads it
            // back right away, so msg only holds the most recent row's text.
            if (processStatusMessageGet(this.strProcName[0], ref this.msg))
            {
                this.lblProc1Status.Content = this.msg;
                this.lblProc1Status.Visibility = Visibility.Visible;
                // The radio button appears only when the service exists and the file enabled
                // individual control.
                this.rbtnProc1.Visibility = bIndCtrl ? Visibility.Visible : Visibility.Hidden;

                
            }
            else
            {        
                // When chkInstall is false, the label keeps its current visibility, showing the
                // not-installed text, and the radio button keeps whatever visibility was set
                // earlier.
                this.lblProc1Status.Content = this.msg;
                if (chkInstall)
                {
                    this.lblProc1Status.Visibility = Visibility.Hidden;
                    this.rbtnProc1.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 連動処理2の実行結果表示と状態表示とボタンの活性非活性セット処理
        /// </summary>
        private void proc2StatusSet()
        {
            bool set;
            // Same rule as row 1, except the label text is assigned once before the branch.
            set = processStatusMessageGet(this.strProcName[1], ref this.msg);
            this.lblProc2Status.Content = this.msg;
            if ( set== true )
            {
                
                this.lblProc2Status.Visibility = Visibility.Visible;
                this.rbtnProc2.Visibility = bIndCtrl ? Visibility.Visible : Visibility.Hidden;
            }
            else
            {
                if (chkInstall)
                {
                    this.lblProc2Status.Visibility = Visibility.Hidden;
                    this.rbtnProc2.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 連動処理3の実行結果表示と状態表示とボタンの活性非活性セット処理
        /// </summary>
        private void proc3StatusSet()
        {
            bool set;
            // Row 3 follows the same rule with strProcName[2].
            set = processStatusMessageGet(this.strProcName[2], ref this.msg);
            this.lblProc3Status.Content = this.msg;

            if (set == true)
            {
                this.lblProc3Status.Visibility = Visibility.Visible;
                this.rbtnProc3.Visibility = bIndCtrl ? Visibility.Visible : Visibility.Hidden;
            }
            else
            {
                if (chkInstall)
                {
                    this.lblProc3Status.Visibility = Visibility.Hidden;
                    this.rbtnProc3.Visibility = Visibility.Hidden;
                }
            }

        }

        /// <summary>
        /// 連動処理4の実行結果表示と状態表示とボタンの活性非活性セット処理
        /// </summary>
        private void proc4StatusSet()
        {
            bool set;
            // Row 4 follows the same rule with strProcName[3].
            set = processStatusMessageGet(this.strProcName[3], ref this.msg);
            this.lblProc4Status.Content = this.msg;

            if (set == true)
            {
                this.lblProc4Status.Visibility = Visibility.Visible;
                this.rbtnProc4.Visibility = bIndCtrl ? Visibility.Visible : Visibility.Hidden;
            }
            else
            {
                if (chkInstall)
                {
                    this.lblProc4Status.Visibility = Visibility.Hidden;
                    this.rbtnProc4.Visibility = Visibility.Hidden;
                }
            }

        }

        /// <summary>
        /// 連動処理5の実行結果表示と状態表示とボタンの活性非活性セット処理
        /// </summary>
        private void proc5StatusSet()
        {
            bool set;
            // Row 5 follows the same rule with strProcName[4].
            set = processStatusMessageGet(this.strProcName[4], ref this.msg);
            this.lblProc5Status.Content = this.msg;

            if (set == true)
            {
                this.lblProc5Status.Visibility = Visibility.Visible;
                this.rbtnProc5.Visibility = bIndCtrl ? Visibility.Visible : Visibility.Hidden;
            }
            else
            {
                if (chkInstall)
                {
                    this.lblProc5Status.Visibility = Visibility.Hidden;
                    this.rbtnProc5.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 連動処理6の実行結果表示と状態表示とボタンの活性非活性セット処理
        /// </summary>
        private void proc6StatusSet()
        {
            bool set;
            // Row 6 follows the same rule with strProcName[5].
            set = processStatusMessageGet(this.strProcName[5], ref this.msg);
            this.lblProc6Status.Content = this.msg;
            if (set == true)
            {
                this.lblProc6Status.Visibility = Visibility.Visible;
                this.rbtnProc6.Visibility = bIndCtrl ? Visibility.Visible : Visibility.Hidden;
            }
            else
            {
                if (chkInstall)
                {
                    this.lblProc6Status.Visibility = Visibility.Hidden;
                    this.rbtnProc6.Visibility = Visibility.Hidden;
                }
            }
        }
        
        /// <summary>
        /// 連動処理7の実行結果表示と状態表示とボタンの活性非活性セット処理
        /// </summary>
        private void proc7StatusSet()
        {
            bool set;
            // Row 7 follows the same rule with strProcName[6].
            set = processStatusMessageGet(this.strProcName[6], ref this.msg);
            this.lblProc7Status.Content = this.msg;
            if (set == true)
            {
                this.lblProc7Status.Visibility = Visibility.Visible;
                this.rbtnProc7.Visibility = bIndCtrl ? Visibility.Visible : Visibility.Hidden;
            }
            else
            {
                if(chkInstall)
                    {
                        this.lblProc7Status.Visibility = Visibility.Hidden;
                        this.rbtnProc7.Visibility = Visibility.Hidden;
                    }
            }
        }

        /// <summary>
        /// 連動処理8の実行結果表示と状態表示とボタンの活性非活性セット処理
        /// </summary>
        private void proc8StatusSet()
        {
            bool set;
            // Row 8 follows the same rule with strProcName[7].
            set = processStatusMessageGet(this.strProcName[7], ref this.msg);
            this.lblProc8Status.Content = this.msg;
            if (set == true)
            {
                this.lblProc8Status.Visibility = Visibility.Visible;
                this.rbtnProc8.Visibility = bIndCtrl ? Visibility.Visible : Visibility.Hidden;
            }
            else
            {
                if (chkInstall)
                {
                    this.lblProc8Status.Visibility = Visibility.Hidden;
                    this.rbtnProc8.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 連動処理9の実行結果表示と状態表示とボタンの活性非活性セット処理
        /// </summary>
        private void proc9StatusSet()
        {
            bool set;
            // Row 9 differs from the others. An installed service is shown only when
            // ServiceControl.Instance.PpsEnableCheck returns true, and a missing service hides the
            // row regardless of chkInstall.
            set = processStatusMessageGet(this.strProcName[8], ref this.msg);
            this.lblProc9Status.Content = this.msg;

            if (set == true)
            {
                // When PpsEnableCheck returns false, the row is hidden even though the service is
                // installed.
                if (ServiceControl.Instance.PpsEnableCheck())
                {
                    this.lblProc9Status.Visibility = Visibility.Visible;
                    this.rbtnProc9.Visibility = bIndCtrl ? Visibility.Visible : Visibility.Hidden;
                }
                else
                {
                    this.lblProc9Status.Visibility = Visibility.Hidden;
                    this.rbtnProc9.Visibility = Visibility.Hidden;
                }
               
            }
            else
            {
                this.lblProc9Status.Visibility = Visibility.Hidden;
                this.rbtnProc9.Visibility = Visibility.Hidden;
            }
        }


        /// <summary>
        /// プロセス名から、インストール有無と起動、停止状態をメッセージにして返す
        /// </summary>
        /// <param name="procname">プロセス名</param>
        /// <param name="stsmsg">起動状態メッセージ</param>
        /// <returns>true:インストール済み/false：未インストール</returns>
        private bool processStatusMessageGet(string procname, ref string stsmsg)
        {
            // The result starts as false with the msg9200 text. Any of the seven recognised
            // statuses sets true and a matching text (msg9201 to msg9207).
            const bool ISINSTALLED = true;          // インストール済み
            const bool ISUNINSTALLED = false;       // 未インストール
            bool bIsInstalled = ISUNINSTALLED;

            stsmsg = Properties.Resources.msg9200;

            // ServiceController.Status throws InvalidOperationException for a service that does
            // not exist, and an empty or invalid name throws from the constructor. The empty catch
            // turns both into the not-installed result.
            try
            {
                ServiceController controller = new ServiceController(procname);

                if (controller.Status == ServiceControllerStatus.StartPending)
                {
                    stsmsg = Properties.Resources.msg9201;
                    bIsInstalled = ISINSTALLED;
                }
                else if (controller.Status == ServiceControllerStatus.Running)
                {
                    stsmsg = Properties.Resources.msg9202;
                    bIsInstalled = ISINSTALLED;
                }
                else if (controller.Status == ServiceControllerStatus.StopPending)
                {
                    stsmsg = Properties.Resources.msg9203;
                    bIsInstalled = ISINSTALLED;
                }
                else if (controller.Status == ServiceControllerStatus.Stopped)
                {
                    stsmsg = Properties.Resources.msg9204;
                    bIsInstalled = ISINSTALLED;
                }
                else if (controller.Status == ServiceControllerStatus.PausePending)
                {
                    stsmsg = Properties.Resources.msg9205;
                    bIsInstalled = ISINSTALLED;
                }
                else if (controller.Status == ServiceControllerStatus.Paused)
                {
                    stsmsg = Properties.Resources.msg9206;
                    bIsInstalled = ISINSTALLED;
                }
                // This check is a separate if rather than part of the else-if chain, but since the
                // status can hold only one value, the result is the same.
                if (controller.Status == ServiceControllerStatus.ContinuePending)
                {
                    stsmsg = Properties.Resources.msg9207;
                    bIsInstalled = ISINSTALLED;
                }
            }
            catch(Exception)
            {
            }

            return bIsInstalled;

        }


        /// <summary>
        /// プロセスが起動可能かチェックする
        /// </summary>
        /// <param name="procname">プロセス名(サービス名)</param>
        /// <returns>
        /// -1: 起動不可
        /// 0 : 停止(Stopped)
        /// 1 : 起動中(Running)
        /// </returns>
        private int processStartCheck(string procname)
        {
            // Returns -1 unless the service is exactly Stopped (0) or Running (1). Pending or
            // paused states, exceptions, and a PPS_TASK service blocked by PpsEnableCheck all
            // leave -1.
            int isProcessStartCheck = -1;   // チェック結果

            try
            {
                //ppsの場合、PPS使用ON/OFF設定でOFFのときは起動できないため中断する
                if (Properties.Settings.Default.PPS_TASK == procname)
                {
                    //PPS使用OFFのときは起動できないためここで中断する
                    if (ServiceControl.Instance.PpsEnableCheck() == false)
                    {
                        return isProcessStartCheck;
                    }
                }


                ServiceController controller = new ServiceController(procname);

                if (controller.Status == ServiceControllerStatus.Stopped)
                {
                    isProcessStartCheck = 0;
                }
                else if (controller.Status == ServiceControllerStatus.Running)
                {
                    isProcessStartCheck = 1;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("processStartCheck: " + ex.Message);
            }

            return isProcessStartCheck;

        }

        /// <summary>
        /// ボタン処理中は非活性
        /// </summary>
        private void processBtnDisable()
        {
            // Disables both buttons so that no second run can start while one sequence is in
            // progress.
            this.btnProcStart.IsEnabled = false;
            this.btnProcStop.IsEnabled = false;
        }

        /// <summary>
        /// ボタン活性化
        /// </summary>
        private void processBtnEnable()
        {

            this.btnProcStart.IsEnabled = true;
            this.btnProcStop.IsEnabled = true;
        }

        /// <summary>
        /// 起動ボタンへフォーカス移動
        /// </summary>
        private void startBtnFocus()
        {
            // Moves keyboard focus to the start button.
            this.btnProcStart.Focus();

        }
        #endregion

        #region イベント
        /// <summary>
        /// 起動プロセス実行
        /// 選択されているプロセスまでを起動順序に従い起動する。
        ///  - All選択の場合は全プロセスを起動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProcStart_Click(object sender, RoutedEventArgs e)
        {
            // StartProcSub does not return until the wait window closes, which happens only after
            // the worker thread finishes, so the buttons are re-enabled only once the whole
            // sequence is done.
            processBtnDisable();

            StartProcSub();

            processBtnEnable();
            btnProcStart.Focus();
        }

        /// <summary>
        /// 停止プロセス実行
        /// 選択されているプロセスまでを停止順序に従い停止する。
        ///  - All選択の場合は全プロセスを停止
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProcStop_Click(object sender, RoutedEventArgs e)
        {
            // The same blocking pattern as the start handler, using the stop order and
            // StopProcSub.
            processBtnDisable();

            StopProcSub();

            processBtnEnable();
            // Focus returns to the start button after a stop as well.
            btnProcStart.Focus();
        }

        /// <summary>
        /// プロセスのチェック(処理なし)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProcCheck_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// ALLプロセスを選択  (全て)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnAllProc_Checked(object sender, RoutedEventArgs e)
        {
            // 0 tells the worker threads to process all MAX_PROCESS_NUM entries of the order array
            // instead of searching for a position.
            this.selProc = SEL_PROC_ALL;
        }

        /// <summary>
        /// プロセス1を選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnProc1_Checked(object sender, RoutedEventArgs e)
        {
            // The number is resolved only when a run starts; checking a radio button does not
            // itself start or stop anything.
            this.selProc = SEL_PROC1;
        }

        /// <summary>
        /// プロセス2を選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnproc2_Checked(object sender, RoutedEventArgs e)
        {
            this.selProc = SEL_PROC2;
        }

        /// <summary>
        /// プロセス3を選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnProc3_Checked(object sender, RoutedEventArgs e)
        {
            this.selProc = SEL_PROC3;
        }

        /// <summary>
        /// プロセス4を選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnProc4_Checked(object sender, RoutedEventArgs e)
        {
            this.selProc = SEL_PROC4;
        }

        /// <summary>
        /// プロセス5を選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnProc5_Checked(object sender, RoutedEventArgs e)
        {
            this.selProc = SEL_PROC5;
        }

        /// <summary>
        /// プロセス6を選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnProc6_Checked(object sender, RoutedEventArgs e)
        {
            this.selProc = SEL_PROC6;
        }

        /// <summary>
        /// プロセス7を選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnProc7_Checked(object sender, RoutedEventArgs e)
        {
            this.selProc = SEL_PROC7;
        }

        /// <summary>
        /// プロセス8を選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnProc8_Checked(object sender, RoutedEventArgs e)
        {
            this.selProc = SEL_PROC8;
        }

        /// <summary>
        /// プロセス9を選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnProc9_Checked(object sender, RoutedEventArgs e)
        {
            this.selProc = SEL_PROC9;
        }

        /// <summary>
        /// プロセス10を選択  (SEL_PROC_10)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtnProc10_Checked(object sender, RoutedEventArgs e)
        {
            // The order arrays hold nine entries. With the default orders 1 to 9, the value 10 is
            // never found, so selLoc stays 0 and the worker runs no steps.
            this.selProc = SEL_PROC10;
        }

        /// <summary>
        /// 画面表示時の処理
        /// プロセス状態を表示する
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // Runs each time WPF raises Loaded, so the status rows are re-read whenever the page
            // is shown again.
            procStatusSet();
        }

        #endregion

        #region プロセス実行処理

        #region プロセス起動

        /// <summary>
        /// プロセスを起動する関数
        /// </summary>
        /// <param name="procname">プロセス名</param>
        /// <returns>成功true失敗false</returns>
        private bool processStart(string procname)
        {
            // true means the caller continues with the next process and false means it stops the
            // sequence. Skipped cases (-1, 0) return true, while the in-transition case (3) and
            // any exception return false.
            bool isRetryProc = true;
            try
            {
                // 1 means a start is already pending, so the code only waits. 2 means the service
                // is stopped or paused, so it is started and then waited on.
                int procStartCheck = processStartReqCheck(procname);
                if (procStartCheck == -1)
                {
                    // 起動条件を満たしていない
                    return (isRetryProc);
                }
                else if (procStartCheck == 0)
                {
                    // 起動済みの場合は何もしない
                    return (isRetryProc);
                }
                else if (procStartCheck == 3)
                {
                    // 状態遷移中のため起動不可
                    MessageBox.Show(Properties.Resources.dmsg9201 + Environment.NewLine + procname + ": " + procStartCheck.ToString(), Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    isRetryProc = false;
                    return (isRetryProc);
                }

                ServiceController controller = new ServiceController(procname);
                // PROCESS_WAIT_TIME is split on commas into five integers for TimeSpan(days,
                // hours, minutes, seconds, milliseconds). For example, "0,0,0,30,0" gives a
                // 30-second wait. Fewer parts or a non-number throws into the general catch and
                // counts as a failure.
                string waitSetting = Properties.Settings.Default.PROCESS_WAIT_TIME;
                string[] params_ = waitSetting.Split(',');
                TimeSpan span = new TimeSpan(Convert.ToInt32(params_[0]), Convert.ToInt32(params_[1]), Convert.ToInt32(params_[2]), Convert.ToInt32(params_[3]), Convert.ToInt32(params_[4]));
                switch (procStartCheck)
                {
                    case 1:
                        Console.WriteLine("Wait up to " + procname + " starting...");
                        // WaitForStatus throws System.ServiceProcess.TimeoutException if Running
                        // is not reached within span, and that exception is handled by the first
                        // catch.
                        controller.WaitForStatus(ServiceControllerStatus.Running, span);
                        Console.WriteLine(procname + " started !");

                        break;
                    case 2:
                        // Start is issued before the wait so the service moves from stopped or
                        // paused toward Running.
                        controller.Start();
                        Console.WriteLine("Wait up to " + procname + " starting...");
                        controller.WaitForStatus(ServiceControllerStatus.Running,span);
                        Console.WriteLine(procname + " started !");

                        break;
                }
            }
            catch (System.ServiceProcess.TimeoutException ex)
            {
                // A timeout is logged, shown to the user, and turned into false, which ends the
                // start sequence in StartProcExe.
                Console.WriteLine("processStart(" + procname + "): " + ex.Message);
                MessageBox.Show(
                    Properties.Resources.dmsg9201 + Environment.NewLine + procname + ": " + ex.Message,
                    Properties.Resources.dmsg0030,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                isRetryProc = false;
            }
            catch (Exception ex)
            {
                // Any other failure (bad setting, service error) is treated like a timeout: a
                // message box, then false.
                Console.WriteLine("processStart(" + procname + "): " + ex.Message);
                MessageBox.Show(
                    Properties.Resources.dmsg9201 + Environment.NewLine + procname + ": " + ex.Message,
                    Properties.Resources.dmsg0030,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                isRetryProc = false;
            }

            return (isRetryProc);

        }

        #endregion

        #region プロセス停止

        /// <summary>
        /// プロセスを停止する関数
        /// </summary>
        /// <param name="procname"></param>
        /// <returns>成功true失敗false</returns>
        private bool processStop(string procname)
        {
            // Mirrors processStart with the stop checks. It returns true to continue and false to
            // end the stop sequence.
            bool isRetryProc = true;
            try
            {
                int procStopCheck = processStopReqCheck(procname);
                if (procStopCheck == -1)
                {
                    // 停止条件を満たしていない
                    return (isRetryProc);
                }
                else if (procStopCheck == 0)
                {
                    // 停止済み
                    return (isRetryProc);
                }
                else if (procStopCheck == 3)
                {
                    // 状態遷移中のため停止不可
                    MessageBox.Show(Properties.Resources.dmsg9202 + Environment.NewLine + procname + ": " + procStopCheck.ToString(), Properties.Resources.dmsg0030, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    isRetryProc = false;
                    return (isRetryProc);
                }

                ServiceController controller = new ServiceController(procname);
                string waitSetting = Properties.Settings.Default.PROCESS_WAIT_TIME;
                string[] params_ = waitSetting.Split(',');
                TimeSpan span = new TimeSpan(Convert.ToInt32(params_[0]), Convert.ToInt32(params_[1]), Convert.ToInt32(params_[2]), Convert.ToInt32(params_[3]), Convert.ToInt32(params_[4]));
                switch (procStopCheck)
                {
                    case 1:
                        Console.WriteLine("Wait up to " + procname + " stop...");
                        // 1 means a stop is already pending, so the code only waits for Stopped
                        // within the configured span.
                        controller.WaitForStatus(ServiceControllerStatus.Stopped, span);
                        Console.WriteLine(procname + " stopped !");

                        break;
                    case 2:
                        // 2 covers Running and Paused. Stop is requested first, then the code
                        // waits for Stopped.
                        controller.Stop();
                        Console.WriteLine("Wait up to " + procname + " stop...");
                        controller.WaitForStatus(ServiceControllerStatus.Stopped, span);
                        Console.WriteLine(procname + " stopped !");

                        break;
                }
            }
            catch (System.ServiceProcess.TimeoutException ex)
            {
                // A stop timeout is reported the same way as a start timeout, and StopProcExe
                // breaks out of its loop after refreshing the display.
                Console.WriteLine("processStop(" + procname + "): " + ex.Message);
                MessageBox.Show(
                    Properties.Resources.dmsg9202 + Environment.NewLine + procname + ": " + ex.Message,
                    Properties.Resources.dmsg0030,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                isRetryProc = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("processStop(" + procname + "): " + ex.Message);
                MessageBox.Show(
                    Properties.Resources.dmsg9202 + Environment.NewLine + procname + ": " + ex.Message,
                    Properties.Resources.dmsg0030,
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                isRetryProc = false;
            }

            return (isRetryProc);
        }
        #endregion

        /// <summary>
        /// プロセスが起動可能ならその状態を返す
        /// </summary>
        /// <param name="procname">プロセス名(サービス名)</param>
        /// <returns>
        /// -1: 起動不可
        /// 0 : 起動済み(Running)
        /// 1 : 起動待ち(StartPending、ContinuePending)
        /// 2 : 起動要(Stopped、Paused)
        /// 3 : 状態遷移中(StopPending、PausePending)
        /// </returns>
        private int processStartReqCheck(string procname)
        {
            // -1 is returned only by the PPS gate below, because every service that is found gets
            // a code from 0 to 3.
            int isProcessStart = -1;    // チェック結果


            //ppsの場合、PPS使用ON/OFF設定でOFFのときは起動できないため中断する
            if (Properties.Settings.Default.PPS_TASK == procname)
            {
                //PPS使用OFFのときは起動できないためここで中断する
                if (ServiceControl.Instance.PpsEnableCheck() == false)
                {
                    // Returns before any service query when the name equals the PPS_TASK setting
                    // and PpsEnableCheck is false. processStart then skips that service and lets
                    // the sequence go on.
                    return isProcessStart;
                }
            }
            
            try
            {
                
                ServiceController controller = new ServiceController(procname);

                if (controller.Status == ServiceControllerStatus.StartPending)
                {
                    isProcessStart = 1;
                }
                else if (controller.Status == ServiceControllerStatus.Running)
                {
                    isProcessStart = 0;
                }
                else if (controller.Status == ServiceControllerStatus.StopPending)
                {
                    isProcessStart = 3;
                }
                else if (controller.Status == ServiceControllerStatus.Stopped)
                {
                    isProcessStart = 2;
                }
                else if (controller.Status == ServiceControllerStatus.PausePending)
                {
                    isProcessStart = 3;
                }
                else if (controller.Status == ServiceControllerStatus.Paused)
                {
                    isProcessStart = 2;
                }
                // ContinuePending maps to 1 like StartPending, so processStart only waits for
                // Running without issuing Start.
                if (controller.Status == ServiceControllerStatus.ContinuePending)
                {
                    isProcessStart = 1;
                }
                Console.WriteLine("processStartReqCheck: " + isProcessStart.ToString());
            }
            catch (Exception ex)
            {
                // A service that cannot be queried, for example one that is not installed, gets 0.
                // processStart treats it like an already running service, so the sequence
                // continues past it.
                isProcessStart = 0;
                Console.WriteLine("processStartReqCheck: " + ex.Message);
            }

            return isProcessStart;
        }

        /// <summary>
        /// プロセスが停止可能ならその状態を返す
        /// </summary>
        /// <param name="procname">プロセス名(サービス名)</param>
        /// <returns>
        /// -1: 停止不可
        /// 0 : 停止済み(Stopped)
        /// 1 : 停止待ち(StopPending)
        /// 2 : 停止要(Running、Paused)
        /// 3 : 状態遷移中(StartPending、PausePending、ContinuePending)
        /// </returns>
        private int processStopReqCheck(string procname)
        {
            // The same PPS_TASK gate as the start check applies here, so that service is also
            // skipped when stopping.
            int isProcessStop = -1; // チェック結果


            //ppsの場合、PPS使用ON/OFF設定でOFFのときは起動できないため中断する
            if (Properties.Settings.Default.PPS_TASK == procname)
            {
                //PPS使用OFFのときは起動できないためここで中断する
                if (ServiceControl.Instance.PpsEnableCheck() == false)
                {
                    return isProcessStop;
                }
            }

            try
            {
                ServiceController controller = new ServiceController(procname);

                if (controller.Status == ServiceControllerStatus.StartPending)
                {
                    // StartPending, PausePending and ContinuePending all give 3, which makes
                    // processStop show a message and end the stop sequence.
                    isProcessStop = 3;
                }
                else if (controller.Status == ServiceControllerStatus.Running)
                {
                    isProcessStop = 2;
                }
                else if (controller.Status == ServiceControllerStatus.StopPending)
                {
                    isProcessStop = 1;
                }
                else if (controller.Status == ServiceControllerStatus.Stopped)
                {
                    isProcessStop = 0;
                }
                else if (controller.Status == ServiceControllerStatus.PausePending)
                {
                    isProcessStop = 3;
                }
                else if (controller.Status == ServiceControllerStatus.Paused)
                {
                    isProcessStop = 2;
                }
                if (controller.Status == ServiceControllerStatus.ContinuePending)
                {
                    isProcessStop = 3;
                }
                Console.WriteLine("processStopReqCheck: " + isProcessStop.ToString());
            }
            catch (Exception ex)
            {
                // A lookup failure gives 0, treated as already stopped, so a missing service does
                // not halt the stop sequence.
                isProcessStop = 0;
                Console.WriteLine("processStopReqCheck: " + ex.Message);
            }

            return isProcessStop;
        }

        /// <summary>
        /// "起動"プロセス実行のサブルーチンコール
        /// </summary>
        private void StartProcSub()
        {
            // The worker reads iDoProcess to find how far to go, and then overwrites it with the
            // process number of each step.
            this.iDoProcess = this.selProc;

            // 起動シーケンス情報をスレッド処理に渡す
            object args = new object[] { this.iStartSeq };

            // ボタン処理のスレッド起動
            this.thread = new Thread(StartProcExe);
            // The thread starts before the modal wait window opens. ShowDialog keeps the UI
            // message loop running, so the worker's Dispatcher.Invoke calls for status refresh and
            // for closing the window can run while this method waits.
            thread.Start(args);

            // wait表示
            waitDispOn(Properties.Resources.msg0210);

            // This line is reached only after the worker has closed the wait window. The thread is
            // not joined; only the reference is cleared.
            this.thread = null;
        }

        /// <summary>
        /// "停止"プロセス実行のサブルーチンコール
        /// </summary>
        private void StopProcSub()
        {
            // Same sequence as StartProcSub, but with the stop order and StopProcExe.
            this.iDoProcess = this.selProc;

            // 停止シーケンス情報をスレッド処理に渡す
            object args = new object[] { this.iStopSeq };

            // ボタン処理のスレッド起動
            this.thread = new Thread(StopProcExe);
            thread.Start(args);

            // wait表示
            waitDispOn(Properties.Resources.msg0210);

            this.thread = null;
        }

        #region "起動"プロセス実行
        /// <summary>
        ///　起動順序に従いプロセスを起動する(スレッド処理)
        /// </summary>
        /// <param name="args"></param>
        private void StartProcExe(Object args)
        {
            // The order array arrives through the object parameter, because Thread.Start passes a
            // single object to a ParameterizedThreadStart method.
            object[] objArgs = (object[])args;
            short[] iStartSeq = (short[])objArgs[0];
            short i;
            int selLoc;
            bool bResult = false;

            // The companion scheduled task is started whenever the step returns true, which
            // includes a service that processStart skipped as already running.
            string ext01_monitor_command = Properties.Settings.Default.EXT01_MONITOR_TASK;
            string ext01_command = Properties.Settings.Default.EXT01_TASK;
            string msm_monitor_command = Properties.Settings.Default.MSM_MONITOR_TASK;
            string msm_command = Properties.Settings.Default.MSM_TASK;

            // 起動シーケンスを確認 data配列のデータ格納場所を確認し、格納場所より先は以下の処理を行わない
            i = 1;
            // selLoc is the count of order entries to run. 0 means all nine. Otherwise it is the
            // 1-based position of the selected number in the order, and 0 if that number is
            // absent.
            if (this.iDoProcess == 0)
            {
                // 全部
                selLoc = MAX_PROCESS_NUM;
            }
            else
            {
                // 順序選択あり
                selLoc = 0;
                // Example: order 3,1,2,4,5,6,7,8,9 with process 1 selected finds it at position 2,
                // so selLoc is 2 and processes 3 and 1 start in that order.
                foreach (short w in iStartSeq)
                {
                    if (this.iDoProcess == w)
                    {
                        selLoc = i;
                        break;
                    }
                    i++;
                }
            }

            // 起動順序に従い起動
            for (i = 1; i <= selLoc; i++)
            {
                // The order entry is used directly as a 1-based index into strProcName. An entry
                // outside 1 to 10 makes the next line throw IndexOutOfRangeException, and nothing
                // in this method catches it.
                this.iDoProcess = iStartSeq[i - 1];

                bResult = processStart(this.strProcName[this.iDoProcess - 1]);

                // The loop ends on the first step that returns false, so later processes in the
                // order are not attempted.
                if (!bResult)
                {
                    // 起動失敗なら終了する
                    break;
                }
                //EXT01の場合、EXT01停止監視も起動する
                string temp = this.strProcName[this.iDoProcess - 1];
                // The name comparison is an exact string match between the configured name and the
                // EXT01_TASK setting, and it runs only after the service step succeeded.
                if (ext01_command == temp)
                {
                    SchTaskControl.Instance.ScheduleStart(ext01_monitor_command);
                }
                //MSMの場合、MSM停止監視も起動する
                if (msm_command == temp)
                {
                    // SchTaskControl.Instance.ScheduleStart is called with the MSM_MONITOR_TASK
                    // setting, mirroring the EXT01 case.
                    SchTaskControl.Instance.ScheduleStart(msm_monitor_command);
                }
                // 状態を常に更新
                Dispatcher.Invoke(new messageDelegate(this.procStatusSet), new object[] { });
            }

            // The window is closed whether the loop finished or broke early, which is what
            // releases the blocked button handler.
            waitDispOffByThread();
            
        }
        #endregion

        #region "停止"プロセス実行
        /// <summary>
        /// Uses the same selection rule as StartProcExe, applied to the stop order. The
        /// differences: each companion monitor task is stopped before its service, and the status
        /// rows refresh before the result is checked, so a failed step is still shown.
        /// </summary>
        private void StopProcExe(Object args)
        {
            object[] objArgs = (object[])args;
            short[] iStopSeq = (short[])objArgs[0];
            int i;
            int selLoc;
            bool bResult = false;

            string ext01_monitor_command = Properties.Settings.Default.EXT01_MONITOR_TASK;
            string ext01_command = Properties.Settings.Default.EXT01_TASK;
            string msm_monitor_command = Properties.Settings.Default.MSM_MONITOR_TASK;
            string msm_command = Properties.Settings.Default.MSM_TASK;

            // 停止シーケンスを確認 data配列のデータ格納場所を確認し、格納場所より先は以下の処理を行わない
            i = 1;
            // Example: with the default order 9 down to 1 and process 7 selected, selLoc is 3, so
            // processes 9, 8 and 7 are stopped.
            if (this.iDoProcess == 0)
            {
                // 全部
                selLoc = MAX_PROCESS_NUM;
            }
            else
            {
                // 順序選択あり
                selLoc = 0;
                foreach (short w in iStopSeq)
                {
                    if (this.iDoProcess == w)
                    {
                        selLoc = i;
                        break;
                    }
                    i++;
                }
            }

            // 停止順序に従い停止
            for (i = 1; i <= selLoc; i++)
            {
                // The same indexing rule applies as in the start loop: an order value n stops the
                // service named by strProcName[n - 1].
                this.iDoProcess = iStopSeq[i - 1];
                //EXT01の場合、EXT01停止監視も停止する
                string temp = this.strProcName[this.iDoProcess - 1];
                // The monitor task is stopped before the service stop is attempted, so it is
                // stopped even when processStop then fails.
                if (ext01_command == temp)
                {
                    SchTaskControl.Instance.ScheduleStop(ext01_monitor_command);
                }
                //MSMの場合、MSM停止監視も停止する
                if (msm_command == temp)
                {
                    SchTaskControl.Instance.ScheduleStop(msm_monitor_command);
                }

                // The result is checked only after the display refresh below, so the status of a
                // failed step appears before the loop ends.
                bResult = processStop(this.strProcName[this.iDoProcess - 1]);

                // 途中で処理が終わっていても表示を更新する
                Dispatcher.Invoke(new messageDelegate(this.procStatusSet), new object[] { });

                // A false result ends the stop sequence. Skipped services (-1 or 0) return true
                // and do not stop it.
                if (!bResult)
                {
                    // 停止失敗なら終了する
                    break;
                }
            }
            // Runs after the loop in every case, so the modal window always gets a close request
            // from this thread.
            waitDispOffByThread();
        }
        #endregion

        /// <summary>
        /// プロセス処理するときのwaitメッセージ。何かあればここに処理を追加する
        /// </summary>
        private void waitDispOn(string msg)
        {
            // プロセス用のwaitメッセージを表示をメインスレッドで表示してシーケンシャル化
            this.MessageProc = new ProcessMessageWindow(msg);
            // ShowDialog blocks the calling handler until waitDispOff closes the window, and it
            // keeps processing Dispatcher work in the meantime.
            this.MessageProc.ShowDialog();
        }

        /// <summary>
        /// プロセスが終了したら何かあればここに処理を追加する
        /// </summary>
        private void waitDispOffByThread()
        {
            try
            {
                // Invoke is synchronous, so the worker thread waits until the UI thread has run
                // waitDispOff. Any exception from the call is only logged.
                this.Dispatcher.Invoke(new messageDelegate(this.waitDispOff), new object[] { });
                
            }
            catch (Exception ex)
            {
                Console.WriteLine("waitDispOffByThread: " + ex.Message);
            }
        }

        /// <summary>
        /// プロセスが終了したら何かあればここに処理を追加する
        /// </summary>
        private void waitDispOff()
        {
            try
            {
                // Closing the window ends ShowDialog in waitDispOn, which lets StartProcSub or
                // StopProcSub return and the click handler re-enable the buttons.
                this.MessageProc.Close();
                
            }
            catch (Exception ex)
            {
                Console.WriteLine("waitDispOff: " + ex.Message);
            }
        }
        #endregion

    }
}
