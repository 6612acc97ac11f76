/*
 * Loads service log entries from a PostgreSQL database into a DataTable bound to the page's list
 * view. It then fills each entry's node type, node number and IP address from a second node query.
 * Each database step runs on a worker thread while the UI thread waits in a modal wait window. The
 * worker writes its results into a shared object array and only then closes the window through the
 * dispatcher, so the caller reads the array after ShowDialog returns. Service log rows are added
 * first and then updated in place by history number with the node data.
 */
using System;
using System.Data;
using System.Windows;
using System.Threading;
using Npgsql;
using TELRARA900UtilityTool.Utility;
using TELRARA900UtilityTool.Properties;
using TELRARA900UtilityTool.SubWindow;

namespace TELRARA900UtilityTool.Page
{
    /// <summary>
    /// LogInformation.xaml の相互作用ロジック
    /// </summary>
    public partial class LogInformationPage
    {
        /// <summary>
        /// Column names of svcLogTable; ALIVEID, NODETYPE and NODENO are also reused as column
        /// names of the temporary node table built during loading.
        /// </summary>
        private const string SVCLOGTBL_ALIVEID = "AliveId";
        private const string SVCLOGTBL_NODETYPE = "NodeType";
        private const string SVCLOGTBL_NODENO = "NodeNo";
        private const string SVCLOGTBL_IPADR = "Ipa";
        private const string SVCLOGTBL_DATE = "Dtime";
        private const string SVCLOGTBL_SERVICE = "Service";
        private const string SVCLOGTBL_DIVISION = "Division";
        private const string SVCLOGTBL_EVENT = "Event";
        private const string SVCLOGTBL_HISNO = "HistoryNo";
        /// <summary>
        /// Bound as DataContext of LViewServiceLogList in the constructor and refilled in place by
        /// each load; it is assigned only once, in LogInformationDataTableRegist.
        /// </summary>
        private DataTable svcLogTable;
        /// <summary>
        /// Worker thread of the current database step; the code does not join it but relies on the
        /// wait window being closed only after the worker has stored its results.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Wait window created and shown by waitDispOn on the UI thread and closed by waitDispOff;
        /// each step replaces it with a new instance.
        /// </summary>
        private ProcMessageWindow MessageProc;

        // 初期化
		public LogInformationPage()
        {
            InitializeComponent();
            LogInformationUiHidden();
            // The table must exist before the lines below bind it as the list view's DataContext.
            LogInformationDataTableRegist();

            ucLogFileLoad.Visibility = System.Windows.Visibility.Hidden;

            LViewServiceLogList.DataContext = svcLogTable;
            
        }
        // UIを非表示
        private void LogInformationUiHidden()
        {
            ucLogFileLoad.ImportButton.Visibility = System.Windows.Visibility.Hidden;
        }

        // Load ボタン処理
        private void ucBtnLoad_click(object sender, RoutedEventArgs e)
        {
            // テーブルデータを削除
            svcLogTableClear();

            // サービスログ情報取得
            if (svcLogTableLoad())
            {
                // A false result from any step (connect, service log query, node query or an
                // exception while reading) leads to the error message, and rows added before a
                // later failure stay in the table.
                MessageBox.Show(" Log Information Get !");
            }
            else
            {
                MessageBox.Show(" Database Access Error !");
            }
        }

        // Clear ボタン処理
        private void ucBtnClear_click(object sender, RoutedEventArgs e)
        {
            // テーブルデータを削除
            svcLogTableClear();
        }

        // Export ボタン処理
        private void ucBtnExport_click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Don't Care !");
        }

        /// <summary>
        /// テーブルを作成
        /// </summary>
        private void LogInformationDataTableRegist()
        {
            svcLogTable = new DataTable();
            svcLogDataTableRegist(svcLogTable);
        }

        /// <summary>
        /// データテーブルの作成
        /// </summary>
        private void svcLogDataTableRegist(DataTable dt)
        {
            // NodeType and NodeNo are strings here because the load writes display text such as
            // "Broker node", not the numeric codes kept in the node table.
            dt.Columns.Add(SVCLOGTBL_ALIVEID, typeof(long));
            dt.Columns.Add(SVCLOGTBL_NODETYPE, typeof(string));
            dt.Columns.Add(SVCLOGTBL_NODENO, typeof(string));
            dt.Columns.Add(SVCLOGTBL_IPADR, typeof(string));
            dt.Columns.Add(SVCLOGTBL_DATE, typeof(string));
            dt.Columns.Add(SVCLOGTBL_SERVICE, typeof(string));
            dt.Columns.Add(SVCLOGTBL_DIVISION, typeof(string));
            dt.Columns.Add(SVCLOGTBL_EVENT, typeof(string));
            dt.Columns.Add(SVCLOGTBL_HISNO, typeof(long));

            // データテーブルの初期化
            svcLogDataTableInit(dt);
        }

        public void svcLogDataTableInit(DataTable dt)
        {
            // First setup and both the Load and Clear buttons reset the table through this same
            // DtCommon call.
            DtCommon.Instance.dTableInit(dt);
        }

        /// <summary>
        /// テーブルクリア
        /// </summary>
        private void svcLogTableClear()
        {
            svcLogDataTableInit(svcLogTable);
        }

        /// <summary>
        /// サービスアクション テーブル作成
        /// </summary>
        private bool svcLogTableLoad()
        {
            string sTimeFrom = string.Empty;
            string sTimeTo = string.Empty;

            // 開始日時の範囲UTCに変換して設定する
            if (this.ucLogDateRange.TxtFrom.Text != string.Empty)
            {
                // ":00" is appended to the entered text as the seconds before it is converted from
                // local time to UTC, and the result is formatted with milliseconds for the query;
                // an empty box leaves the bound as an empty string, which is passed on unchanged.
                DateTime cangeDtime = DateTimeUtil.ConvLocalToUTCDateTime(this.ucLogDateRange.TxtFrom.Text + ":00");
                sTimeFrom = cangeDtime.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }

            // 終了日時の範囲UTCに変換して設定する
            if (this.ucLogDateRange.TxtTo.Text != string.Empty)
            {
                DateTime cangeDtime = DateTimeUtil.ConvLocalToUTCDateTime(this.ucLogDateRange.TxtTo.Text + ":00");
                sTimeTo = cangeDtime.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }

            // サービスアクションのテーブル作成をスレッドで実行する。
            return this.svcLogTableLoad(svcLogTable, sTimeFrom, sTimeTo);
        }

        /// <summary>
        /// Runs on a worker thread with the array built in svcLogTableLoad: [0] address, [1] user,
        /// [2] connection, [3] result. Slots 2 and 3 are written back before the wait window is
        /// closed, because the UI thread reads them as soon as ShowDialog returns.
        /// </summary>
        private void svcLogTableOpenExe(object args)
        {
            object[] argsArray = (object[])args;

            string connIpa = (string)argsArray[0];
            string connUser = (string)argsArray[1];
            NpgsqlConnection conn = (NpgsqlConnection)argsArray[2];
            bool retBool = (bool)argsArray[3];


            // DBサーバへの接続情報
            retBool = DbConnect.Instance.ConnectPostgre(connIpa, connUser, ref conn);
            argsArray[2] = conn;
            argsArray[3] = retBool;

            // メッセージウィンドウを閉じる
            this.waitDispOffByThread();
        }

        /// <summary>
        /// Worker for the service log query; slots are [0] connection, [1] start, [2] end, [3]
        /// reader, [4] result, and slots 3 and 4 are filled before the window is closed.
        /// </summary>
        private void svcLogTableGetExe(object args)
        {
            object[] argsArray = (object[])args;

            NpgsqlConnection conn = (NpgsqlConnection)argsArray[0];
            string startDate = (string)argsArray[1];
            string endDate = (string)argsArray[2];
            NpgsqlDataReader dr = (NpgsqlDataReader)argsArray[3];

            // サービスログ取得
            bool retBool = DbMonitoringHistory.Instance.ServiceLogDbGet(conn, startDate, endDate, ref dr);
            argsArray[3] = dr;
            argsArray[4] = retBool;

            // メッセージウィンドウを閉じる
            this.waitDispOffByThread();
        }


        /// <summary>
        /// Worker for the node query; slots are [0] connection, [1] reader, [2] result, with 1 and
        /// 2 filled before the window is closed.
        /// </summary>
        private void nodeTableGetExe(object args)
        {
            object[] argsArray = (object[])args;

            NpgsqlConnection conn = (NpgsqlConnection)argsArray[0];
            NpgsqlDataReader dr = (NpgsqlDataReader)argsArray[1];

            // 生存監視情報ノードテーブル取得
            bool retBool = DbAliveMonitoringInfo.Instance.aliveMonitoringInfoGet(conn, ref dr);
            argsArray[1] = dr;
            argsArray[2] = retBool;

            // メッセージウィンドウを閉じる
            this.waitDispOffByThread();
        }

        /// <summary>
        /// サービスログのテーブルを作成する
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="connIpa">接続先IPアドレス</param>
        /// <param name="startDate">取得開始日時</param>
        /// <param name="endDate">取得終了日時</param>
        /// <returns></returns>
        private bool svcLogTableLoad(DataTable dt, string connIpa, string startDate, string endDate)
        {
            bool ret = false;
            long aid = -1;
            long hisno = -1;
            string dtime = string.Empty;
            string svc = string.Empty;
            string evt = string.Empty;


            // DB 接続
            NpgsqlConnection conn = null;
            const string connUser = "BRK";
            // The array is shared with the worker thread, which replaces slots 2 and 3; the local
            // conn and ret only take the worker's values when they are read back after the wait
            // window closes.
            object[] args = new object[4];
            args[0] = connIpa;
            args[1] = connUser;
            args[2] = conn;
            args[3] = ret;

            thread = new System.Threading.Thread(svcLogTableOpenExe);
            thread.Start(args);
            // ShowDialog blocks here, still pumping UI messages, until the worker closes the
            // window through the dispatcher; only then are the results in args complete.
            this.waitDispOn("Connecting");

            conn = (NpgsqlConnection)args[2];
            ret = (bool)args[3];
            thread = null;

            if (!ret)
            {
                // A failed connect may still leave a non-null connection, so it is closed before
                // returning false.
                if (conn != null) conn.Close();
                return ret;
            }
            

            // DB取得
            NpgsqlDataReader dr = null;
            object[] args1 = new object[5];
            args1[0] = conn;
            args1[1] = startDate;
            args1[2] = endDate;
            args1[3] = dr;
            args1[4] = ret;

            thread = new System.Threading.Thread(svcLogTableGetExe);
            thread.Start(args1);

            this.waitDispOn("Loading");

            dr = (NpgsqlDataReader)args1[3];
            ret = (bool)args1[4];
            thread = null;
            // On query failure the reader, if any, and the connection are closed here, because the
            // try/finally below is not reached.
            if (!ret)
            {
                if (dr != null) dr.Close();
                conn.Close();
                return ret;
            }

            NpgsqlDataReader dr1 = null;
            try
            {

                // Reader columns by position: 0 alive ID, 1 service shown in the list, 2 UTC
                // timestamp (converted to local time and formatted with DateTime's default
                // ToString), 3 service value used only for the event lookup, 4 division, 5 history
                // number.
                while (dr.Read())
                {
                    // 生存監視ID
                    aid = dr.GetInt64(0);
                    // サービス
                    svc = dr.GetString(1);
                    // 日時
                    dtime = DateTimeUtil.ConvUTCToLocalDateTime(dr.GetDateTime(2)).ToString();
                    string service = dr.GetString(3);
                    // 業績管理区分
                    short division = dr.GetInt16(4);
                    // 履歴通番
                    hisno = dr.GetInt64(5);

                    // 業績管理区分
                    string divisionName = DbMonitoringHistory.Instance.DivisionGet(division);
                    // サービスアクション内容
                    evt = DbMonitoringHistory.Instance.EventGet(division, service);

                    // Node type, number and IP are passed empty here; the join below fills them,
                    // finding the row again by its history number.
                    this.svcLogDataTableAdd(dt,
                        aid,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        dtime,  // 日時
                        svc,   // サービス
                        divisionName,   // 業績管理区分
                        evt,   // イベント
                        hisno);
                }
                dr.Close();

                // A second query on the same connection, after dr is closed (Npgsql allows one
                // open reader per connection). Any exception lands in the catch below with ret
                // still true.
                object[] args2 = new object[3];
                args2[0] = conn;
                args2[1] = dr1;
                args2[2] = ret;

                thread = new System.Threading.Thread(nodeTableGetExe);
                thread.Start(args2);

                this.waitDispOn("Loading");

                dr1 = (NpgsqlDataReader)args2[1];
                // If the node query fails, ret becomes false and the service log rows already
                // added keep empty node columns.
                ret = (bool)args2[2];

                // 生存監視情報ノードテーブル取得
                if (ret)
                {
                    string type = string.Empty;
                    string no = string.Empty;
                    string ipa = string.Empty;
                    // Temporary lookup table keyed by alive ID, holding node type and number as
                    // short codes so the type can be compared with 0 below.
                    DataTable nodeTable = new System.Data.DataTable();
                    nodeTable.Columns.Add(SVCLOGTBL_ALIVEID, typeof(long));
                    nodeTable.Columns.Add(SVCLOGTBL_NODETYPE, typeof(short));
                    nodeTable.Columns.Add(SVCLOGTBL_NODENO, typeof(short));
                    nodeTable.Columns.Add("IpAddress", typeof(string));
                    DtCommon.Instance.dTableInit(nodeTable);

                    while (dr1.Read())
                    {
                        // 生存監視ID
                        long aliveid = dr1.GetInt64(0);
                        // IPアドレス
                        ipa = dr1.GetString(1);
                        // ノード種別
                        short node = dr1.GetInt16(2);
                        short nodeno = dr1.GetInt16(3);

                        DataRow row1 = nodeTable.NewRow();
                        row1[SVCLOGTBL_ALIVEID] = aliveid;
                        row1[SVCLOGTBL_NODETYPE] = node;
                        row1[SVCLOGTBL_NODENO] = nodeno;
                        row1["IpAddress"] = ipa;
                        nodeTable.Rows.Add(row1);
                    }

                    // サービスログとノード情報を結合した情報を作成
                    foreach (DataRow row in dt.Rows)
                    {
                        aid = (long)row[SVCLOGTBL_ALIVEID];
                        hisno = (long)row[SVCLOGTBL_HISNO];

                        // Only the first matching node row is used; with no match all three node
                        // fields stay empty, and the update below then leaves those columns
                        // unchanged.
                        DataRow[] nodeTableSelect = nodeTable.Select("AliveID =" + aid);
                        type = string.Empty;
                        no = string.Empty;
                        ipa = string.Empty;
                        if (nodeTableSelect.Length > 0)
                        {
                            DataRow rowNode = nodeTableSelect[0];
                            // Node type 0 is shown as "Broker node"; every other value is shown as
                            // "FM node".
                            if ((short)rowNode[SVCLOGTBL_NODETYPE] == (short)(0))
                            {
                                type = "Broker node";
                            }
                            else
                            {
                                type = "FM node";
                            }
                            no = rowNode[SVCLOGTBL_NODENO].ToString();
                            ipa = (string)rowNode["IpAddress"];
                        }

                        // Only the three node fields are non-empty, so nothing else in the row is
                        // overwritten.
                        svcLogDataTableUpdateById(dt,
                            aid,
                            type,
                            no,
                            ipa,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            hisno);
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception while reading or joining is logged to the console and turned into
                // a false result; finally still closes both readers and the connection.
                Console.WriteLine("svcLogTableLoad: " + ex.Message);
                ret = false;
            }
            finally
            {
                if (dr1 != null) dr1.Close();
                if (dr != null) dr.Close();
                conn.Close();
            }

            return ret;
        }

        /// <summary>
        /// サービスログのテーブルを作成する
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        private bool svcLogTableLoad(DataTable dt, string startDate, string endDate)
        {
            // The connection address comes from the BROKER_IP application setting.
            string connIpa = Settings.Default.BROKER_IP;

            return svcLogTableLoad(dt, connIpa, startDate, endDate);
        }

        /// <summary>
        /// サービスアクション呼び出し項目の追加
        /// </summary>
        /// <param name="dt">対象データテーブル</param>
        /// <param name="aid">生存監視ID</param>
        /// <param name="node">ノード種別</param>
        /// <param name="nno">ノード番号</param>
        /// <param name="ipa">IPアドレス</param>
        /// <param name="dtime">実行日時</param>
        /// <param name="hisno">履歴通番</param>
        /// <returns></returns>
        private bool svcLogDataTableAdd(DataTable dt,
            long aid,
            string node,
            string nno,
            string ipa,
            string dtime,
            string svc,
            string division,
            string evt,
            long hisno)
        {
            // Returns false and reports through DtCommon.dTableError when the row cannot be built
            // or added, for example when a value does not fit a column's type.
            bool ret = false;
            try
            {
                DataRow row = dt.NewRow();
                row[SVCLOGTBL_ALIVEID] = aid;
                row[SVCLOGTBL_NODETYPE] = node;
                row[SVCLOGTBL_NODENO] = nno;
                row[SVCLOGTBL_IPADR] = ipa;
                row[SVCLOGTBL_DATE] = dtime;
                row[SVCLOGTBL_SERVICE] = svc;
                row[SVCLOGTBL_DIVISION] = division;
                row[SVCLOGTBL_EVENT] = evt;
                row[SVCLOGTBL_HISNO] = hisno;
                dt.Rows.Add(row);
                ret = true;
            }
            catch (Exception ex)
            {
                DtCommon.Instance.dTableError(ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// サービスアクション呼び出し項目を履歴通番で更新
        /// </summary>
        /// <param name="dt">対象データテーブル</param>
        /// <param name="aid">生存監視ID</param>
        /// <param name="node">ノード種別</param>
        /// <param name="nno">ノード番号</param>
        /// <param name="ipa">IPアドレス</param>
        /// <param name="dtime">実行日時</param>
        /// <param name="hisno">履歴通番</param>
        /// <returns></returns>
        private bool svcLogDataTableUpdateById(
            DataTable dt,
            long aid,
            string node,
            string nno,
            string ipa,
            string dtime,
            string svc,
            string division,
            string evt,
            long hisno)
        {
            // Rows are matched on hisno alone; only the first match is updated because of the
            // break, and only fields passed non-empty are overwritten. Returns false when no row
            // has that history number or an exception is reported.
            bool ret = false;

            try
            {
                // サービスログのテーブルから行を取得
                foreach (DataRow rowSvc in dt.Rows)
                {
                    if ((long)rowSvc[SVCLOGTBL_HISNO] == hisno)
                    {
                        if (node != string.Empty)
                        {
                            rowSvc[SVCLOGTBL_NODETYPE] = node;
                        }
                        if (nno != string.Empty)
                        {
                            rowSvc[SVCLOGTBL_NODENO] = nno;
                        }
                        if (ipa != string.Empty)
                        {
                            rowSvc[SVCLOGTBL_IPADR] = ipa;
                        }

                        if (dtime != string.Empty)
                        {
                            rowSvc[SVCLOGTBL_DATE] = dtime;
                        }
                        if (svc != string.Empty)
                        {
                            rowSvc[SVCLOGTBL_SERVICE] = svc;
                        }
                        if (division != string.Empty)
                        {
                            rowSvc[SVCLOGTBL_DIVISION] = division;
                        }
                        if (evt != string.Empty)
                        {
                            rowSvc[SVCLOGTBL_EVENT] = evt;
                        }

                        ret = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                DtCommon.Instance.dTableError(ex.Message);
            }

            return ret;
        }

#region サブウインドウ処理の共通化

        /// <summary>
        /// 親スレッド用のサブウインドウ表示
        /// </summary>
        private void waitDispOn(string msg)
        {
            // ShowDialog does not return until waitDispOff closes this window, so the calling load
            // step waits here for its worker.
            MessageProc = new ProcMessageWindow(msg);
            MessageProc.ShowDialog();
        }

        /// <summary>
        /// サブスレッドからの親スレッドのサブウインドウを閉じる
        /// </summary>
        private void waitDispOffByThread()
        {
            try
            {
                // Dispatcher.Invoke runs the close on the UI thread that owns the window and
                // blocks the worker until it completes; any exception is only logged.
                this.Dispatcher.Invoke((messageDelegate)delegate {
                    this.waitDispOff();
                }, null);
            }
            catch (Exception ex )
            {
                Console.WriteLine("waitDispOffByThread: " + ex.Message);
            }
        }

        /// <summary>
        /// サブウインドウの表示停止
        /// </summary>
        private void waitDispOff()
        {
            try
            {
                // Closing ends the ShowDialog call in waitDispOn; errors are written to the
                // console, not rethrown.
                MessageProc.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("waitDispOff: " + ex.Message);
            }
        }

        /// <summary>
        /// Cast target that lets the anonymous method be passed to Dispatcher.Invoke, which takes a
        /// Delegate.
        /// </summary>
        private delegate void messageDelegate();
#endregion
    }
}
