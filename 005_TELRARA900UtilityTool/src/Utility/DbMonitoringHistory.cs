/*
 * Reads, inserts and deletes rows of the monitoring_history table through an already opened Npgsql
 * connection, and turns that table's stored division and remarks codes into display text. Callers
 * reach it through the shared object returned by Instance. ServiceLogDbGet returns a live data
 * reader, DivisionGet and EventGet map the history_division and remarks values to labels,
 * ServiceLogDbTestSet writes one row, and ServiceLogDelete empties the table.
 */
using System;
using System.Linq;
using System.Windows;     // MessageBox

namespace TELRARA900UtilityTool.Utility
{
    class DbMonitoringHistory
    {
        // インスタンスキャッシュ
        private static DbMonitoringHistory instance;

        // SQL
        private const string DB_SVCLOGGET_SQL = "SELECT alive_monitoring_info_id, service_name, state_update_datetime, remarks, history_division, history_number " +
                                                "FROM monitoring_history ";

        private const string DB_SVCLOGGET_ORDER = " ORDER BY operating_datetime DESC;";

        /// <summary>
        /// Division codes compared with the Int16 history_division value in DivisionGet and
        /// EventGet; 0, 1 and 2 are the only ones given names.
        /// </summary>
        private const Int16 MONITORING_SERVICE = 0;    // 監視区分:サービス
        /// <summary>
        /// Service remarks codes are matched as strings, so a stored "01" does not equal "1" and is
        /// shown unchanged.
        /// </summary>
        private const string REMARKS_SERVICE_START = "0";    // そのサービスの状態:起動
        private const string REMARKS_SERVICE_RUN = "1";    // そのサービスの状態:稼動
        private const string REMARKS_SERVICE_END = "2";    // そのサービスの状態:停止中
        private const string REMARKS_SERVICE_NOT = "3";    // そのサービスの状態:停止
        private const string REMARKS_SERVICE_MDBCHK = "10";    // そのサービスの状態:顔DB検査
        private const string REMARKS_SERVICE_MDBRCV = "11";    // そのサービスの状態:顔DB回復
        private const string REMARKS_SERVICE_MDBOK = "12";    // そのサービスの状態:顔DB正常

        private const Int16 MONITORING_FMNODE = 1;    // 監視区分:FMノード
        private const string REMARKS_FMNODE_OK = "0";    // FMノードの状態:正常
        private const string REMARKS_FMNODE_NG = "1";    // FMノードの状態:異常
        private const Int16 MONITORING_ERROR = 2;    // 監視区分:エラー

        /// <summary>
        /// サービス運用履歴取得
        /// </summary>
        private const string DB_SVCLOGTESTSET_SQL = "SELECT alive_monitoring_info_id, service_name, operating_datetime, operating_status, notification_flag, history_number " +
                                                    " FROM service_operation_history ORDER BY operating_datetime DESC;";

        /// <summary>
        /// インスタンス
        ///
        /// 機能：自己のインスタンスを提供する
        ///       まだ生成されていない場合は、生成する
        /// 引数：なし
        /// 戻値：自己のインスタンス
        /// </summary>
        public static DbMonitoringHistory Instance
        {
            get
            {
                // The first call creates the object; every later call returns that same object.
                if (instance == null)
                {
                    instance = new DbMonitoringHistory();
                }
                return instance;
            }
        }

        /// <summary>
        /// サービスログモニタリングデータの取得
        /// 
        /// 機能:サービスログモニタリングデータの取得を行う
        /// 引数:conn=DBオープン済みコネクション
        ///     startDate=検索開始指定日
        ///     endDate=検索終了指定日
        ///     dr=resultSet参照
        /// 戻値:true/false
        /// </summary>
        public bool ServiceLogDbGet( Npgsql.NpgsqlConnection conn, string startDate, string endDate, ref Npgsql.NpgsqlDataReader dr )
        {
            // Stays false when conn is null or any step below throws, and in both cases dr is left
            // as the caller passed it.
            bool res = false;
            if (conn != null) {

                try {
                    string sql_txt = DB_SVCLOGGET_SQL;

                    // 日付条件が指定されていれば、追加する
                    sql_txt = npgsqlcmd.Instance.CheckInputDataDirect( sql_txt, "state_update_datetime", startDate, endDate );

                    // SQLの実行
                    Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand( sql_txt, conn );
                    // The open reader goes back through the ref parameter; the caller must read
                    // and close it before the connection can run another command.
                    dr = cmd.ExecuteReader();

                    res = true;
                }
                catch {
                    // Any exception is discarded here, so a failure shows up only as a false
                    // return value.
                    ;
                }
            }
            return ( res );
        }
        /// <summary>
        /// サービスログデータの削除
        /// 
        /// 機能:サービスログデータの削除を行う
        /// 引数:conn=DBオープン済みコネクション
        /// 戻値:true/false
        /// </summary>
        public bool ServiceLogDelete(Npgsql.NpgsqlConnection conn)
        {
            // 削除処理
            Npgsql.NpgsqlCommand deleteCmd = new Npgsql.NpgsqlCommand("delete from monitoring_history", conn);
            // Removes every row of monitoring_history. Errors are not caught here, so they reach
            // the caller instead of producing a false result.
            deleteCmd.ExecuteNonQuery();

            // True is returned whenever ExecuteNonQuery did not throw, whatever the number of rows
            // deleted.
            return true;
        }
        /// <summary>
        /// 監視区分名取得
        /// 
        /// 機能:監視区分(サービス、FMノード、エラー)から呼称を取得する
        /// 引数:idiv=監視区分値(Int16 MONITORING_SERVICE等)
        /// 戻値:文語済み呼称文字列
        /// </summary>
        public string DivisionGet( Int16 idiv ) {
            string div_name = string.Empty;

            // For example, 1 gives "FM node" and 7 gives "7".
            switch (idiv) {
                case MONITORING_SERVICE:
                    div_name = "Service";
                    break;
                case MONITORING_FMNODE:
                    div_name = "FM node";
                    break;
                case MONITORING_ERROR:
                    div_name = "Error";
                    break;
                default:
                    // An unknown division is shown as its number, so the result is never empty.
                    div_name = idiv.ToString();
                    break;
            }
            return (div_name);
        }
        /// <summary>
        /// 監視区分別の状態値
        /// 
        /// 機能:監視区分ごと、かつその状態値ごとに、呼称に変換する
        ///      調査されていない状態については、そのままの状態値を返す
        ///      ※引数remarks(状態値と思われる)の値は、必ずしも正確とは限らない
        ///      　記録されていない場合もあるし、正しくない値もある
        /// 引数:idiv=監視区分値(Int16 MONITORING_SERVICE等)
        ///      remarks=状態値
        /// 戻値:変換済みの呼称文字列
        /// </summary>
        public string EventGet( Int16 idiv, string remarks ) {
            string event_name = string.Empty;

            // The same remarks value means different things depending on the division, so the
            // division is checked first and the remarks second.
            switch (idiv) {
                case MONITORING_SERVICE:
                    switch (remarks) {
                        case REMARKS_SERVICE_START:
                            event_name = "starting...";
                            break;
                        case REMARKS_SERVICE_RUN:
                            event_name = "Running";
                            break;
                        case REMARKS_SERVICE_END:
                            event_name = "terminating...";
                            break;
                        case REMARKS_SERVICE_NOT:
                            event_name = "Stopped";
                            break;
                        case REMARKS_SERVICE_MDBCHK:
                            event_name = "Face Database checking...";
                            break;
                        case REMARKS_SERVICE_MDBRCV:
                            event_name = "Face Database recoverying...";
                            break;
                        case REMARKS_SERVICE_MDBOK:
                            event_name = "Face Database is normal";
                            break;
                        default:
                            // Unknown service codes are returned as stored. A null remarks also
                            // ends up here and is returned as null.
                            event_name = remarks;
                            break;
                    }
                    break;
                case MONITORING_FMNODE:
                    switch (remarks) {
                        case REMARKS_FMNODE_OK:
                            event_name = "Available";
                            break;
                        case REMARKS_FMNODE_NG:
                            event_name = "Not Available";
                            break;
                        default:
                            event_name = remarks;
                            break;
                    }
                    break;
                case MONITORING_ERROR:
                    // For Error rows, remarks is not a code and is shown as it is.
                    event_name = remarks;
                    break;
                default:
                    event_name = remarks;
                    break;
            }

            return (event_name);
        }
        /// <summary>
        /// 監視履歴テストデータの登録
        /// 
        /// 機能:監視履歴テストデータの登録を行う
        /// 引数:conn=DBオープン済みコネクション
        /// 戻値:true/false
        /// </summary>
        public Boolean ServiceLogDbTestSet(Npgsql.NpgsqlConnection conn,
            long hisno, Int16 idiv, long aid, string svcname, string stsdate, string remarks, Int16 ntflag,
            string cuser, string cdate, string uuser, string udate)
        {
            Boolean res = false;

            // Builds a single INSERT statement for monitoring_history. The numbers are written
            // directly into the SQL text, while the three text fields are passed as bound
            // parameters.
            string sql = " INSERT INTO monitoring_history (history_number, history_division, alive_monitoring_info_id, service_name, ";
            sql += "state_update_datetime, remarks, notification_flag, ";
            sql += "create_user, create_datetime, update_user, update_datetime)  ";
            // hisno, idiv and aid are written as plain numbers. For example, hisno 12, idiv 0 and
            // aid 3 produce "VALUES(12, 0, 3, ".
            sql += "VALUES(" + hisno.ToString() + ", " + idiv.ToString() + ", " + aid.ToString() + ", ";
            // ntflag is placed in quotes, so the database receives it as a text literal such as
            // '1'.
            sql += "@svcname, CAST(@stsdate AS timestamp), @remarks, '" + ntflag.ToString() + "', ";
            // The create and update timestamps repeat the state time from @stsdate, and both user
            // columns are set to the literal system.
            sql += "'system', CAST(@stsdate AS timestamp), ";
            sql += "'system', CAST(@stsdate AS timestamp)) ";

            sql += ";";

            try {
                Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(sql, conn);
                // A null text argument is replaced with an empty string before it is bound.
                cmd.Parameters.AddWithValue("@svcname", svcname ?? string.Empty);
                cmd.Parameters.AddWithValue("@stsdate", stsdate ?? string.Empty);
                cmd.Parameters.AddWithValue("@remarks", remarks ?? string.Empty);
                cmd.ExecuteNonQuery();

                res = true;
            } catch(Exception ex) {
                // The error is shown in a dialog titled Warning instead of being thrown, and the
                // method then returns false.
                MessageBox.Show(ex.Message, "Warning");
            }
            return (res);
        }
    }
}
