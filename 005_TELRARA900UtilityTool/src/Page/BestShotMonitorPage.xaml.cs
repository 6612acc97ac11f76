/*
 * Loads camera receive statistics from one or more face-match server nodes and shows them in a
 * list with four consecutive hourly term columns. The rows can be sorted by header click and
 * exported to CSV. On Load, LoadData clears the list and fills the DtNodeTable singleton, either
 * from the broker PostgreSQL database or with the entered address as a single node. For each node
 * it then fills the DtCamRcvTable singleton from Redis database 4 and camera IPs from PostgreSQL,
 * and rebuilds the list. Database work runs on a worker thread while the UI thread blocks in a
 * modal wait window; the worker closes that window through the Dispatcher when it finishes.
 * _minterm and _strUtcTime are captured when the list is first built and reused by sorting and
 * export, so their term columns match the shown headers.
 */
namespace TELRARA900UtilityTool.Page
{
    using TELRARA900UtilityTool.Mapping;
    using TELRARA900UtilityTool.SubWindow;
    using TELRARA900UtilityTool.UserControls;
    using TELRARA900UtilityTool.Utility;
    using Npgsql;
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.IO.Compression;
    using System.ServiceProcess;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using TeamDev.Redis;

    /// <summary>
    /// BestShotMonitorPage.xaml の相互作用ロジック
    /// </summary>
    public partial class BestShotMonitorPage : UserControl
    {
        /**
         * Constant
         */
        private const short TERM01_POS = 4;

        /// <summary>
        /// TERM_MAX + 1 term columns (four) are shown, indexed 0..TERM_MAX; TERM01_POS is the
        /// GridView column index of the first of them.
        /// </summary>
        private const short TERM_MAX = 3;

        /// <summary>
        /// Header texts shown in the list and used as CSV column names; the header-click sort maps
        /// these back to the DataTable column names below.
        /// </summary>
        private const string M_CAMID = "Camera ID";
        private const string M_CAMIPA = "IP Address";
        private const string M_RCVTM = "Last Receive datetime";

        /// <summary>
        /// Column names read from each DtCamRcvTable row when building list items.
        /// </summary>
        private const string CAMID = "CameraId";
        private const string CAMIPA = "CameraIpa";
        private const string RCVTM = "RcvDate";

        /// <summary>
        /// Backing collection bound to m_listView2; it is cleared and refilled, never reordered in
        /// place.
        /// </summary>
        private readonly ObservableCollection<camRcvMappingItem> m_mapping2 = new ObservableCollection<camRcvMappingItem>();

        /**
         * Class Variables
         */
        private Thread thread;
        /// <summary>
        /// Modal wait window created by waitDispOn on the UI thread and closed by waitDispOff after
        /// a worker thread finishes.
        /// </summary>
        private SubWindow.ProcMessageWindow MessageProc;
        /// <summary>
        /// True selects broker mode: nodes are read from the broker database and camera IPs are
        /// read as user "BRK". False uses the entered address as the only node and reads IPs as
        /// "OMM". Set by the checkbox handlers.
        /// </summary>
        private bool bBroker = true;
        private short _minterm = -1; //ListViewの先頭タームをバックアップ：list更新時に変更
        private DateTime _utcTime;  //2019/12/10 TERMを補正して表示対応
        /// <summary>
        /// Capture time in "yyyy-MM-ddTHH:mm:ss.fff"; beforeTimeStringGet parses this field, so the
        /// format here and there must stay identical.
        /// </summary>
        private string _strUtcTime = "2014-01-01 00:00:00";

        private GridViewColumnHeader _lastHeaderClicked = null;
        /// <summary>
        /// Reset to ascending when a different header is clicked, toggled when the same header is
        /// clicked again.
        /// </summary>
        private int _sortDirection = _SORT_DIR_ASC;
        private const string _CAMERA_ID = "CameraId";
        private const string _CAMERA_IP = "CameraIpa";
        private const string _RCV_DATE = "RcvDate";
        private const int _SORT_DIR_ASC = 1;
        private const int _SORT_DIR_DESC = 0;

        private ReadOnlyObservableCollection<camRcvMappingItem> Mapping2 { get; set; }
        /**
         * Constructor
         */
        public BestShotMonitorPage()
        {
            // Read-only view over m_mapping2, so changes to the backing collection show through
            // it.
            this.Mapping2 = new ReadOnlyObservableCollection<camRcvMappingItem>(this.m_mapping2);
            InitializeComponent();
            // Only load and export are offered on this page.
            this.ucBestShotFileLoad.ImportButton.Visibility = Visibility.Hidden;
            // Both singleton tables are registered and initialised before any load, so later Get,
            // Add and Sort calls have a table to work on.
            DtNodeTable.Instance.nodeTableRegist();
            DtNodeTable.Instance.nodeTableInit();
            DtCamRcvTable.Instance.CamRcvTableRegist();
            DtCamRcvTable.Instance.CamRcvTableInit();
            // The broker address is prefilled from settings; focus goes to the address box when it
            // is not a valid IPv4 address, otherwise to the Load button.
            this.ucBestShotDataLoad.ServerIpText.Text = TELRARA900UtilityTool.Properties.Settings.Default.BROKER_IP;
            if (!Utility.Instance.ipV4AddressCheck(this.ucBestShotDataLoad.ServerIpText.Text))
            {
                this.ucBestShotDataLoad.ServerIpText.Focus();
            }
            else
            {
                //set focus : Load button 
                this.ucBestShotDataLoad.btnLoad.Focus();
            }
        }
        //===========================================================================
        // Event
        //
        /**
         *   Load UserControl button click event handler.
         */
        private void ucBtnLoad_click(object sender, RoutedEventArgs e)
        {
            LoadButton_Click(sender, e);
        }
        /**
         *   Load button click event handler.
         */
        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            // Input stays disabled for the whole load, which itself blocks in one or more modal
            // wait windows.
            inputControlEnable(false);
            LoadData();
            inputControlEnable(true);
        }
        /**
         *   Input data check message set.
         */
        private string CheckInputData()
        {
            // Returns an empty string in every case.
            string msg = string.Empty;
            return msg;
        }
        /**
         *   Clear the camera list view.
         */
        private void ListViewCamClear()
        {
            // Rows are removed here; the list is rebound afterwards so it shows the now-empty
            // collection.
            m_mapping2.Clear();
            //<summary>
            // Causes a garbage collection to occur.
            //</summary>
            GC.Collect();
            this.m_listView2.ItemsSource = m_mapping2;
        }

        /// <summary>
        /// Appends one list item per row of dt and sets the term column headers. Passing -1
        /// recaptures the current time and computes the first term hour, stored in _minterm.
        /// Passing _minterm reuses the earlier hours, as the sort does.
        /// </summary>
        private void ListViewCamRcv(System.Data.DataTable dt, short minTerm)
        {
            DateTime chkDtm;
            //ターム算出：初回呼出し時のみ
            if (minTerm == -1)
            {
                //TERMを再設定
                _utcTime = System.DateTime.UtcNow;
                // Local clock by default; in UTC mode the hour below is taken from the UTC capture
                // time instead.
                chkDtm = System.DateTime.Now;
                // Stored for beforeTimeStringGet, which derives the UTC-mode header hours from it.
                _strUtcTime = _utcTime.ToString("yyyy-MM-ddTHH:mm:ss.fff");

                //データ先頭～3時間 表示
                //'0':latest～'3':old
                if (Properties.Settings.Default.REDIS_TZONE == "UTC")
                {
                    chkDtm = _utcTime;
                }
                // Hour of the chosen clock, 0..23, from which the first of the four term hours is
                // counted back by TERM_MAX.
                short hh = short.Parse(chkDtm.ToString("HH"));
                short n = (short)TERM_MAX;
                //短いタームの先頭
                if (hh < n)
                {
                    // Wraps past midnight: at 01:xx, hh = 1 < 3, so minTerm = 1 + 24 - 3 = 22 and
                    // the columns cover 22, 23, 00, 01. At 14:xx the else branch gives 11, 12, 13,
                    // 14.
                    minTerm = (short)(hh + 24 - n);
                }
                else
                {
                    minTerm = (short)(hh - n);
                }
                // Later sorts and the list-shaped export start from this hour, so they match the
                // shown headers.
                _minterm = minTerm;  //1回目にリストの先頭を保存
            }
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // A row with a missing column or a non-string value throws on the cast; it is
                // logged and skipped, and the remaining rows are still listed.
                try
                {
                    string strCamId;
                    string strCamIpa;
                    string strRcvDate;
                    // One slot per term column, filled in hour order by termDataGet.
                    string[] strRcvData = new string[TERM_MAX + 1];
                    strCamId = (string)dr[CAMID];
                    strCamIpa = (string)dr[CAMIPA];
                    strRcvDate = (string)dr[RCVTM];
                    //CamId分
                    termDataGet(dr, minTerm, ref strRcvData);
                    camRcvMappingItem ri = new camRcvMappingItem(strCamId, strCamIpa, strRcvDate, strRcvData);
                    m_mapping2.Add(ri);
                }
                catch (Exception ex)
                {
                    logWrite(" -ListView: " + ex.Message);
                }
            }
            m_listView2.ItemsSource = m_mapping2;
        }
        /// <summary>
        /// Advances an hour index with wrap-around: 5 gives 6, and 23 gives 0.
        /// </summary>
        private short incTermPtr(short term)
        {
            //23時→０時
            term++;
            if (term > 23)
            {
                term = 0;
            }
            return term;
        }

        /// <summary>
        /// Parses the _strUtcTime field, subtracts offsetHour hours, converts the result to local
        /// time with DateTimeUtil.LocalDateTime and returns its hour as two digits. For example, a
        /// capture at 02:30 UTC with offset 3 gives 23:30 UTC of the previous day, whose local hour
        /// is returned.
        /// </summary>
        private string beforeTimeStringGet(string strUtc, short offsetHour)
        {
            // OffsetHour時間前の時刻を求める
            DateTime beforeTime = DateTime.ParseExact(_strUtcTime, @"yyyy-MM-ddTHH:mm:ss.fff", null);
            // TimeSpan(days, hours, minutes, seconds), so this spans exactly offsetHour hours.
            TimeSpan offsetTime = new TimeSpan(0, offsetHour, 0, 0);
            beforeTime -= offsetTime;
            //UTCからローカルに直す
            beforeTime = TELRARA900UtilityTool.Utility.DateTimeUtil.LocalDateTime(beforeTime.ToString(@"yyyy-MM-ddTHH:mm:ss.fff"));

            short tm = short.Parse(beforeTime.ToString("HH"));
            // D2 pads to two digits, e.g. 7 becomes "07".
            return string.Format("{0:D2}", tm);
        }

        //現在のTERMをリストに表示
        private string termLabelGet(string strTerm, string strTermSv)
        {
            // A label equal to the previous one gets a '*' prefix, e.g. "05" after "05" becomes
            // "*05", so adjacent headers stay distinguishable.
            string strLbl = strTerm;
            if (strTerm == strTermSv)
            {
                //一つ前と同じ場合は*付加
                strLbl = "*" + strTerm;
            }
            return strLbl;
        }
        /// <summary>
        /// For four consecutive hours starting at tm, copies column "TimeHH" of the row into
        /// rcvData[0..3] and sets the matching header. Example: tm = 22 reads Time22, Time23,
        /// Time00, Time01. In UTC mode the data still follows tm, but each header shows the local
        /// hour 3, 2, 1 and 0 hours before the capture time.
        /// </summary>
        private void termDataGet(System.Data.DataRow dr, short tm, ref string[] rcvData)
        {
            string strTerm = string.Empty;
            string strTermSv = string.Empty;
            string strTermHdr = string.Empty;
            string strRcvDate = string.Empty;
            //data
            strTerm = string.Format("{0:D2}", tm);
            strTermHdr = "Time" + strTerm;
            // The cast throws if the column is missing or DBNull; ListViewCamRcv catches that and
            // skips the row.
            rcvData[0] = (string)dr[strTermHdr];

            //DBから取得したTime列のTERM
            if (Properties.Settings.Default.REDIS_TZONE == "UTC")
            {
                // UTC mode replaces the label with the local hour three hours before the capture
                // time, the oldest of the four.
                strTerm = beforeTimeStringGet(this._strUtcTime, 3);
            }
            // strTermSv starts empty, so the first header is never starred.
            strTerm = termLabelGet(strTerm, strTermSv);
            strTermSv = strTerm;

            //TERMにより表示変更
            ((GridView)m_listView2.View).Columns[TERM01_POS + 0].Header = strTerm + ":00-" + strTerm + ":59";

            //TERM
            tm = incTermPtr(tm);
            strTerm = string.Format("{0:D2}", tm);
            strTermHdr = "Time" + strTerm;
            rcvData[1] = (string)dr[strTermHdr];

            //DBから取得したTime列のTERM
            if (Properties.Settings.Default.REDIS_TZONE == "UTC")
            {
                // Second term: the local hour two hours before capture.
                strTerm = beforeTimeStringGet(this._strUtcTime, 2);
            }
            strTerm = termLabelGet(strTerm, strTermSv);
            strTermSv = strTerm;

            //TERMにより表示変更
            ((GridView)m_listView2.View).Columns[TERM01_POS + 1].Header = strTerm + ":00-" + strTerm + ":59";

            //TERM
            tm = incTermPtr(tm);
            strTerm = string.Format("{0:D2}", tm);
            strTermHdr = "Time" + strTerm;
            rcvData[2] = (string)dr[strTermHdr];

            //DBから取得したTime列のTERM
            if (Properties.Settings.Default.REDIS_TZONE == "UTC")
            {
                // Third term: the local hour one hour before capture.
                strTerm = beforeTimeStringGet(this._strUtcTime, 1);
            }
            strTerm = termLabelGet(strTerm, strTermSv);
            strTermSv = strTerm;

            //TERMにより表示変更
            ((GridView)m_listView2.View).Columns[TERM01_POS + 2].Header = strTerm + ":00-" + strTerm + ":59";

            //TERM
            tm = incTermPtr(tm);
            strTerm = string.Format("{0:D2}", tm);
            strTermHdr = "Time" + strTerm;
            rcvData[3] = (string)dr[strTermHdr];

            //DBから取得したTime列のTERM
            if (Properties.Settings.Default.REDIS_TZONE == "UTC")
            {
                // Fourth term: the local hour of the capture time itself.
                strTerm = beforeTimeStringGet(this._strUtcTime, 0);
            }
            strTerm = termLabelGet(strTerm, strTermSv);
            strTermSv = strTerm;

            //TERMにより表示変更
            ((GridView)m_listView2.View).Columns[TERM01_POS + 3].Header = strTerm + ":00-" + strTerm + ":59";

            //TERM
            tm = incTermPtr(tm);
        }

        /// <summary>
        /// Restores placeholder headers before a reload, so stale hours are not shown if no rows
        /// arrive.
        /// </summary>
        private void termLabelClear()
        {
            //TERMにより表示変更
            ((GridView)m_listView2.View).Columns[TERM01_POS + 0].Header = "Term01";
            ((GridView)m_listView2.View).Columns[TERM01_POS + 1].Header = "Term02";
            ((GridView)m_listView2.View).Columns[TERM01_POS + 2].Header = "Term03";
            ((GridView)m_listView2.View).Columns[TERM01_POS + 3].Header = "Term04";
        }

        /// <summary>
        /// Order matters. Headers and list are cleared first, the node table is filled (blocking
        /// until its worker finishes), and only then are camera data read for each node in it.
        /// </summary>
        private void LoadData()
        {
            //TERM手動更新対応
            termLabelClear();

            ListViewCamClear();
            //<summary>
            // Causes a garbage collection to occur.
            //</summary>
            GC.Collect();
            //FMノードテーブル取得
            LoadNodeData();
            //カメラ受信情報取得
            System.Data.DataTable dt = new System.Data.DataTable();
            // When no node table is returned, no camera data are loaded and the list stays empty.
            if (DtNodeTable.Instance.nodeTableGet(ref dt))
            {
                LoadCamRcvData(dt);
            }
        }
        //===========================================================================
        // Sub Window
        //
        /**
         *   Read FM node data.
         */
        private void LoadNodeData()
        {
            // An invalid address shows a message and returns without changing the node table;
            // LoadData still goes on to read whatever that table holds.
            string svIpa = this.ucBestShotDataLoad.ServerIpText.Text;
            if (!Utility.Instance.ipV4AddressCheck(svIpa))
            {
                MessageBox.Show("Please check [Broker Ip Address] ...");
                return;
            }
            if (!bBroker)
            {
                LoadNodeDataOne();  //OMMの場合
            }
            else
            {
                object[] args = { svIpa };
                // The UI thread then blocks in waitDispOn's ShowDialog until the worker closes the
                // window. The thread reference is dropped after that.
                thread = new Thread(new ParameterizedThreadStart(LoadNodeDataExecute));
                thread.Start(args);
                waitDispOn("Please wait...");
                thread = null;
            }
        }
        /**
         *   Read FM node data only one-line.
         */
        private void LoadNodeDataOne()
        {
            // Direct mode: the table is reset and holds exactly one node with id 1, number 1 and
            // the entered address.
            string svIpa = this.ucBestShotDataLoad.ServerIpText.Text;
            DtNodeTable.Instance.nodeTableInit();
            string s = " [[ Face Match Server Node(Direct) ]]";
            logWrite(s);
            s = "   ID[Dummy] Node no[Dummy] IPA[" + svIpa + "]";
            logWrite(s);
            DtNodeTable.Instance.nodeTableAdd(1, 1, svIpa);
        }
        private void LoadNodeDataExecute(object args)
        {
            // The thread argument is an object array whose first element is the server address.
            object[] arr = (object[])args;
            string svIpa = (string)arr[0];
            NpgsqlConnection conn = null;

            // On a failed connection the node table is left empty.
            DtNodeTable.Instance.nodeTableInit();
            // A failed connection closes the wait window and returns with the node table left
            // empty.
            if (!DbConnect.Instance.ConnectPostgre(svIpa, "BRK", ref conn))
            {
                waitDispOffByThread();
                return;
            }
            long nid = 0;
            short ndno = 0;
            string ipa = string.Empty;
            NpgsqlDataReader reader = null;
            string s = " [[ Face Match Server Node ]]";
            logWrite(s);
            // Each true return carries one node in nid, ndno and ipa; the reader is passed by ref
            // so it persists across calls until no rows remain.
            while (true == DbAliveMonitoringInfo.Instance.FaceMatchNodeDbGet(conn, ref reader, ref nid, ref ndno, ref ipa))
            {
                // Padded for the log, e.g. nid 5 becomes "00000005" and ndno 3 becomes "03".
                s = "   ID[" + string.Format("{0:D8}", nid) + "] Node no[" + string.Format("{0:D2}", ndno) + "] IPA[" + ipa + "]";
                logWrite(s);
                DtNodeTable.Instance.nodeTableAdd(nid, ndno, ipa);
            }
            if (reader != null) reader.Close();
            DbConnect.Instance.ClosePostgre(conn);

            // The wait window is closed only after the reader and connection are closed, so the UI
            // resumes with the node table complete.
            waitDispOffByThread();
        }
        private void LoadCamRcvDataByFmNode(string svIpa)
        {
            object[] args = { svIpa };
            // Same blocking pattern as LoadNodeData: a worker does the reads while the modal wait
            // window holds the UI thread.
            thread = new Thread(new ParameterizedThreadStart(LoadCamRcvDataByFmNodeExecute));
            thread.Start(args);
            waitDispOn("Please wait...");
            thread = null;
        }

        private void LoadCamRcvDataByFmNodeExecute(object args)
        {
            object[] arr = (object[])args;
            string svIpa = (string)arr[0];

            // Redis client for the node address on port 6379.
            RedisDataAccessProvider provider = new RedisDataAccessProvider();
            provider.Configuration.LogUnbalancedCommands = true;
            provider.Configuration.Host = svIpa;
            provider.Configuration.Port = 6379;

            string s;
            string camid = string.Empty;
            string term = string.Empty;
            string lastdate = string.Empty;
            string hashkey = string.Empty;
            try
            {
                provider.Connect();
                // Selects Redis database 4; the camrcv and cam keys below are read from it.
                provider.WaitComplete(provider.SendCommand(RedisCommand.SELECT, "4"));  //'cam kind' index no
                s = "[FM node] " + svIpa;
                logWrite(s);
                //Camrcv
                for (int i = 0; i < provider.Key["camrcv:*"].Length; i++)
                {
                    hashkey = provider.Key["camrcv:*"].GetValue(i).ToString();
                    // A key without a second ':' part throws here; the outer catch then stops both
                    // loops and keeps what was already added.
                    string[] keyarr = hashkey.Split(':');
                    camid = keyarr[1];
                    lastdate = provider.Strings[hashkey].Get();
                    // In UTC mode the stored date is converted to local time and formatted by
                    // DateTime.ToString with the current culture.
                    if (Properties.Settings.Default.REDIS_TZONE == "UTC")
                    {
                        //local time SET
                        DateTime localTime = DateTimeUtil.ConvUTCToLocalDateTime(lastdate);
                        lastdate = localTime.ToString();
                    }

                    // Adds a row keyed by node address and camera id; term counts and the camera
                    // IP are filled into it later.
                    DtCamRcvTable.Instance.CamRcvTableAdd(svIpa, camid, lastdate);
                    s = "CamId[" + camid + "] RcvDate[" + lastdate + "]";
                    logWrite(s);
                }

                //term・count
                for (int i = 0; i < provider.Key["cam:*"].Length; i++)
                {
                    hashkey = provider.Key["cam:*"].GetValue(i).ToString();
                    string[] keyarr = hashkey.Split(':');
                    camid = keyarr[1];
                    term = keyarr[2];
                    // count
                    string count = provider.Hash[hashkey].Get("data_num");
                    DtCamRcvTable.Instance.CamRcvTableUpdate(svIpa, camid, term, count);
                    s = "CamId[" + camid + "] Term[" + term + "] count[" + count + "]";
                    logWrite(s);
                    // Diagnostic log of the hash's start_time, end_time and data_num fields; each
                    // field is read from Redis again.
                    logWrite(hashkey + " start_time\t" + provider.Hash[hashkey].Get("start_time"));
                    logWrite(hashkey + " end_time\t" + provider.Hash[hashkey].Get("end_time"));
                    logWrite(hashkey + " data_num\t" + provider.Hash[hashkey].Get("data_num"));
                }
            }
            catch (Exception ex)
            {
                // Any Redis error is logged, and processing continues with closing and the
                // PostgreSQL step.
                string err = "Error- " + ex.Message;
                logWrite(err);
            }
            // Closed after both the success and the error path.
            provider.Close();

            //20210429 CamIpa取得対応 : Center or One
            NpgsqlConnection conn = null;
            // The database user follows the Broker/OMM checkbox.
            string dbuser = "BRK";
            if (!bBroker)
            {
                dbuser = "OMM";
            }

            if (DbConnect.Instance.ConnectPostgre(svIpa, dbuser, ref conn))
            {
                NpgsqlDataReader reader = null;
                long cid = 0;
                string cipa = string.Empty;
                //Center or One : Event blogテーブルからカメラIP取得
                while (true == DbCameraInfo.Instance.CameraIpAddressGet(bBroker, conn, ref reader, ref cid, ref cipa))
                {
                    DtCamRcvTable.Instance.CamRcvTableIpaSet(svIpa, cid.ToString(), cipa);
                }
                if (reader != null) reader.Close();
                DbConnect.Instance.ClosePostgre(conn);
            }
            // Runs whether or not the PostgreSQL connection succeeded, so the UI thread is always
            // released.
            waitDispOffByThread();
        }

        private void LoadCamRcvData(System.Data.DataTable dt)
        {
            // The table is reset once; each node's cameras are then added to it in turn.
            DtCamRcvTable.Instance.CamRcvTableInit();
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                // The node table stores the server address in its "ServerIpa" column.
                string svIpa = (string)dr["ServerIpa"];
                LoadCamRcvDataByFmNode(svIpa);
                //指定したノードの画面自動更新
                System.Data.DataTable dt2 = new System.Data.DataTable();
                // After each node the list is rebuilt from the whole table, so it grows as nodes
                // load. Passing -1 recaptures the time and term hours each pass.
                ListViewCamClear();
                if (DtCamRcvTable.Instance.CamRcvTableGet(ref dt2))
                {
                    ListViewCamRcv(dt2, -1);
                }
            }
        }
        //===========================================================================
        // Event
        //
        /**
         *   Export UserControl button click event handler.
         */
        private void ucBtnExport_click(object sender, RoutedEventArgs e)
        {
            ExportButton_Click(sender, e);
        }

        /**
         *   Export button click event handler.
         */
        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            //Export FaceMatch camera receive info data to CSV file.
            System.Data.DataTable data = new System.Data.DataTable();    //テーブルのデータ
            //	データ取得
            if (DtCamRcvTable.Instance.CamRcvTableGet(ref data) && data.Rows.Count != 0)
            {
                thread = new Thread(new ThreadStart(ExportDataExecuteWithListView));
                thread.Start();
                waitDispOn("Please wait...");
                thread = null;
                // Shown after the wait window is closed by the export worker.
                MessageBox.Show("'Export' is Completed !");
            }
            else
            {
                MessageBox.Show("Data is nothing !!" + "\r\n" + "You can not export.");
            }
        }
        /**
         *   Export FaceMatch camera receive info data to CSV file.
         */
        private void ExportDataExecute()
        {
            // Writes the camera table as-is to ./camRcvTable_<yyyyMMddHHmmss>.csv, relative to the
            // process working directory.
            System.Data.DataTable data = new System.Data.DataTable();    //テーブルのデータ
            //	データ取得
            if (DtCamRcvTable.Instance.CamRcvTableGet(ref data))
            {
                // 現在日時から完了日時を取得し、ファイル名を生成
                DateTime dtNow = System.DateTime.Now;
                string s = @"./camRcvTable_";
                s = s + dtNow.ToString("yyyyMMddHHmmss") + ".csv";
                string outFile = s;                            //出力ファイル
                // CSV出力
                CsvConvert.Instance.ConvertDataTableToCsv(data, outFile, true);
            }
            waitDispOffByThread();
        }
        /// <summary>
        /// Builds a table shaped like the list: camera id, IP, receive date, and four term columns
        /// named with the header texts. It fills them from the "TimeHH" columns starting at
        /// _minterm and writes it to a timestamped CSV.
        /// </summary>
        private void ExportDataExecuteWithListView()
        {
            System.Data.DataTable data = new System.Data.DataTable();    //テーブルのデータ
            //	データ取得
            if (DtCamRcvTable.Instance.CamRcvTableGet(ref data))
            {
                //List情報用
                System.Data.DataTable expData = new System.Data.DataTable();    //リスト相当
                // Starts at the hour the list was built from, so exported columns match the shown
                // headers.
                short tm = _minterm;
                string[] strRcvData = new string[TERM_MAX + 1];
                //初期化
                expData.Columns.Add(M_CAMID, typeof(string));
                expData.Columns.Add(M_CAMIPA, typeof(string));
                expData.Columns.Add(M_RCVTM, typeof(string));
                //TERMにより表示変更
                string strTermSv = string.Empty;
                // i runs from 4 to 7. The UTC offset 4 + 3 - i gives 3, 2, 1, 0, the same offsets
                // termDataGet uses for its headers.
                for (short i = TERM01_POS; i <= TERM01_POS + TERM_MAX; i++)
                {
                    string strTerm = string.Empty;
                    if (Properties.Settings.Default.REDIS_TZONE == "UTC")
                    {
                        strTerm = beforeTimeStringGet(this._strUtcTime, (short)(TERM01_POS + TERM_MAX - i));
                    }
                    else
                    {
                        strTerm = string.Format("{0:D2}", tm);
                    }
                    // Same starring rule as termLabelGet, so adjacent column names differ.
                    if (strTerm == strTermSv)
                    {
                        strTerm = "*" + strTerm;
                    }
                    strTermSv = strTerm;
                    // This header text is both the DataTable column name and the key used to store
                    // the values below.
                    strRcvData[i - TERM01_POS] = strTerm + ":00-" + strTerm + ":59";
                    expData.Columns.Add(strRcvData[i - TERM01_POS], typeof(string));
                    tm = incTermPtr(tm);
                }
                foreach (System.Data.DataRow dr in data.Rows)
                {
                    // Reset per row so every row starts at the same first hour.
                    tm = _minterm;
                    System.Data.DataRow newRow = expData.NewRow();
                    newRow[M_CAMID] = (string)dr["CameraId"];
                    newRow[M_CAMIPA] = (string)dr["CameraIpa"];
                    newRow[M_RCVTM] = (string)dr["RcvDate"];
                    for (short i = TERM01_POS; i <= TERM01_POS + TERM_MAX; i++)
                    {
                        //CamId分
                        string strTermHdr = "Time" + string.Format("{0:D2}", tm);
                        // E.g. tm = 22 copies "Time22" into the first term column, then 23, 00 and
                        // 01 into the next.
                        newRow[strRcvData[i - TERM01_POS]] = (string)dr[strTermHdr];
                        tm = incTermPtr(tm);
                    }
                    expData.Rows.Add(newRow);
                }
                // 現在日時から完了日時を取得し、ファイル名を生成
                {
                    DateTime dtNow = System.DateTime.Now;
                    {
                        string s = @"./camRcvTable_";
                        s = s + dtNow.ToString("yyyyMMddHHmmss") + ".csv";
                        string outFile = s;                            //出力ファイル
                                                                       // CSV出力
                        CsvConvert.Instance.ConvertDataTableToCsv(expData, outFile, true);
                    }
                }
            }
            // Releases the UI thread whether or not data were found.
            waitDispOffByThread();
        }
        /**
         *   Import button click event handler.
         */
        private void ImportButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /**
         *   Checked for Broker/OMM.
         */
        private void ucCbBroker_checked(object sender, RoutedEventArgs e)
        {
            bBroker = true;
        }
        /**
         *   Checked for Broker/OMM.
         */
        private void ucCbBroker_unchecked(object sender, RoutedEventArgs e)
        {
            bBroker = false;
        }
        /**
         *    ソートしたい列の ColumnHeader の Click イベントを捕まえて、
         *    列の中身の要素に合わせてソートしてください。
         *    Collection の順番を変えてしまうと、WPF 側がクラッシュしてしまいます。
         *    Collection を全て消して、新しく録り直してください。
		 * http://www.atmarkit.co.jp/fdotnet/dotnettips/606gridviewsort/gridviewsort.html
         */
        private void m_listView2_ColumnHeaderClick(object sender, RoutedEventArgs e)
        {
            // OriginalSource may be some other element, so the cast result is null-checked. The
            // Padding header is the filler to the right of the last column and is ignored.
            GridViewColumnHeader column = (e.OriginalSource as GridViewColumnHeader);
            string columnHeader = string.Empty;
            if (column != null && column.Role != GridViewColumnHeaderRole.Padding)
            {
                //ソート方向の決定
                if (column != this._lastHeaderClicked)
                {
                    this._sortDirection = _SORT_DIR_ASC;
                }
                else
                {
                    if (this._sortDirection == _SORT_DIR_ASC)
                    {
                        this._sortDirection = _SORT_DIR_DESC;
                    }
                    else
                    {
                        this._sortDirection = _SORT_DIR_ASC;
                    }
                }
                //DataTableの列名
                string headerClicked = column.Column.Header as string;
                if (headerClicked == M_CAMID)
                {
                    columnHeader = _CAMERA_ID;
                }
                else if (headerClicked == M_CAMIPA)
                {
                    columnHeader = _CAMERA_IP;
                }
                else if (headerClicked == M_RCVTM)
                {
                    columnHeader = _RCV_DATE;
                }

                //ソート
                System.Data.DataTable dt = new System.Data.DataTable();
                // The sorted rows rebuild the list with _minterm rather than -1, so the term hours
                // and headers stay those of the last load.
                if (DtCamRcvTable.Instance.CamRcvTableSort(columnHeader, this._sortDirection, ref dt))
                {
                    ListViewCamClear();
                    ListViewCamRcv(dt, _minterm);
                }

                // ソート状態のヘッダをクリア
                if (this._lastHeaderClicked != null && this._lastHeaderClicked != column)
                {
                    // Removes the header template from the previously clicked column when another
                    // column is clicked.
                    this._lastHeaderClicked.Column.HeaderTemplate = null;
                }

                this._lastHeaderClicked = column;
            }
        }
        private void ExportAlarmHistory(string baseDirName)
        {
        }
        /**
         *   When executing the process is the control Off/On.
         */
        private void inputControlEnable(bool status)
        {
            // Only the Load button and the address box are toggled.
            this.ucBestShotDataLoad.btnLoad.IsEnabled = status;
            this.ucBestShotDataLoad.ServerIpText.IsEnabled = status;
        }
        /**
         *   DispatcherTimer Operation.
         */
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
        }

        /**
         * Dump message to LogWrite.
         */
        private void logWrite(string msg)
        {
            LogWrite.Instance.LogWriteData(msg);
        }
        /**
         *   Wait message set.
         */
        private void waitDispOn(string msg)
        {
            // ShowDialog blocks the calling UI thread until the window is closed. A new window
            // replaces MessageProc on every call.
            this.MessageProc = new ProcMessageWindow(msg);
            this.MessageProc.ShowDialog();
        }
        /**
         *  wait message disable by delegate.
         */

        private void waitDispOffByThread()
        {
            try
            {
                // The worker thread may not touch the window, so the close is marshalled onto the
                // UI thread. Failures are only printed to the console.
                Dispatcher.Invoke(new messageDelegate(waitDispOff));
            }
            catch (Exception ex)
            {
                Console.WriteLine("waitDispOffByThread: " + ex.Message);
            }
        }
        /**
         *   Wait message disable.
         */
        private void waitDispOff()
        {
            try
            {
                // Closes whichever wait window MessageProc currently refers to; errors are printed
                // to the console.
                MessageProc.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("waitDispOff: " + ex.Message);
            }
        }

        /// <summary>
        /// Parameterless delegate used to pass waitDispOff to Dispatcher.Invoke.
        /// </summary>
        private delegate void messageDelegate();
    }
}
