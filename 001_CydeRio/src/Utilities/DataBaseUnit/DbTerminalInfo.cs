/*
 * Reads, soft-deletes, inserts and updates rows of the terminal_info table for a connection the
 * caller opens and closes. Caller text is put into the SQL as quoted literals after sqlEscape
 * doubles its single quotes. Insert and update take the first three and the seventh to ninth
 * characters of the screen type, with "000" between them, to choose which columns a kind of
 * terminal uses. Failures come back as false with a message in emsg, never as an exception or a
 * dialog.
 */
using Npgsql;
using TELRARA900UtilityTool.Utility;
using CydeRio.Properties;

using System;

using System.Windows;
using System.Windows.Controls;

namespace CydeRio.Utilities.DataBaseUnit
{
    /// <summary>
    /// TERMINAL_INFO操作ユニット
    /// </summary>
    class DbTerminalInfo
    {
        /// <summary>
        /// These indexes follow the column order of the SELECT in terminalInfoGet: mac_address 0,
        /// remarks 1, host 2, port 3, rt_alarm_notification_division 4, type 5, seq 6, so changing
        /// that SELECT means changing them too.
        /// </summary>
        public const int DB_TERM_MAC = 0;
        public const int DB_TERM_REMARKS = 1;
        public const int DB_TERM_HOST = 2;
        public const int DB_TERM_PORT = 3;
        public const int DB_TERM_DIVI = 4;
        public const int DB_TERM_TYPE = 5;              // 画面上の端末の種別 13桁
        public const int DB_TERM_SEQ = 6;

        // 機種
        const string ASM970 = "970";
        const string ASC970 = "970";
        const string ASM200 = "200";
        const string GSC = "000";                       // デスクは'000'、センターも'000'

        // ファームバージョン
        const string NOVERSION = "000";                 // 固定３桁
        const string ASM970V10 = "100";                 // ASM970
        const string ASM970V11 = "110";                 // ASM970
        const string ASC970V10 = "100";                 // ASM970となってるが、ASC970
        const string ASC970V11 = "110";                 // ASM970となってるが、ASC970
        const string ASM200V2 = "220";                  // ASM200
        const string ASM200V3 = "320";                  // ASM200
        const string GSCV052 = "052";

        const string DESK = "000";                      // デスク端末（システム卓）
        const string CENTER = "001";                    // オペレーションセンター（総合卓）
        const string P2P = "002";                       // ＰＰＩＰ装置

        /// <summary>
        /// Each value has the shape that insert and update build as dbType (a three-digit model,
        /// "000", then three more characters), and matching one of them selects the columns
        /// written; TERM_ASM200 has no case of its own, so it takes the default path.
        /// </summary>
        const string TERM_ASM970 = "970000000";
        const string TERM_ASC970 = "970000001";
        const string TERM_ASM200 = "200000002";
        const string TERM_GSCDESK = "000000000";
        const string TERM_GSCCENTER = "000000001";
        
        public const int ITERM_ASM200 = 2;
        public const int ITERM_ASC970 = 1;
        public const int ITERM_ASM970 = 0;

        /// <summary>
        /// インスタンスマネージャー
        /// </summary>
        private static DbTerminalInfo instance = null;

        /// <summary>
        /// インスタンスゲッター
        /// </summary>
        public static DbTerminalInfo Instance
        {
            // The instance is created on the first access and reused after that; it holds no state
            // of its own.
            get 
            {
                if (instance == null)
                {
                    instance = new DbTerminalInfo();
                }
                return instance;
            }
        }

        /// <summary>
        /// SQL文字列リテラル用に単一引用符をエスケープする。
        /// </summary>
        /// <param name="value">対象文字列</param>
        private static string sqlEscape(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, e.g.
            // O'Neil becomes O''Neil; null stays null, and a null joined into the SQL string
            // becomes empty text, giving ''.
            return (value == null) ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 端末の種類と情報を取得する。
        /// </summary>
        /// <param name="conn">DB接続</param>
        /// <param name="da">Dataアダプタ</param>
        /// <param name="emsg">エラー時のメッセージ</param>
        public bool terminalInfoGet(NpgsqlConnection conn, ref NpgsqlDataReader dr, ref string emsg)
        {
            bool ret = false;
            string sql = "SELECT mac_address, remarks, host, port, rt_alarm_notification_division, type, seq";
            sql += " FROM terminal_info";
            sql += " WHERE delete_flg=0";
            // Only rows with delete_flg 0 are returned, highest seq first.
            sql += " ORDER BY seq DESC";

            try
            {
                // The reader is handed back open through dr; the caller must read and close it,
                // and the connection cannot run another command until then.
                NpgsqlCommand comm = new NpgsqlCommand(sql, conn);
                // データ取得
                dr = comm.ExecuteReader();
                ret = true;
            }
            catch (Exception ex)
            {
                // On failure dr keeps whatever value the caller passed in, and the method returns
                // false.
                emsg = "terminal_info: " + ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// 端末の種類を取得して、該当する一覧から登録データを削除する。
        /// </summary>
        /// <param name="conn">DB接続</param>
        /// <param name="type">画面上の端末の種別 13桁</param>
        /// <param name="mac">変更端末の分別が605CまたはGSCの場合に使用するMACアドレス</param>
        /// <param name="emsg">エラー時のメッセージ</param>
        public bool terminalInfoDelete(NpgsqlConnection conn, string type, string mac, ref string emsg)
        {
            DateTime dt = DateTime.Now;
            string dbDtime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);
            string sql = string.Empty;
            mac = sqlEscape(mac);
            type = sqlEscape(type);

            // This is a soft delete: the row is kept, flagged with delete_flg 1 and given a fresh
            // UTC update time, and the delete_flg = 0 condition leaves rows that are already
            // deleted alone.
            sql = "UPDATE  terminal_info SET delete_flg = 1, update_datetime = '" + dbDtime + "'";
            sql = sql + " WHERE mac_address = '" + mac + "'";
            // Every active row with this MAC and type is flagged; if none match, the statement
            // still succeeds and the method returns true.
            sql = sql + " AND type = '" + type + "' AND delete_flg = 0";

            sql += ";";

            return (terminalInfoDeleteCommon(conn, sql, ref emsg));
        }

        /// <summary>
        /// 端末の種類を取得して、該当する一覧から登録データを削除する。
        /// </summary>
        /// <param name="conn">DB接続</param>
        /// <param name="type">画面上の端末の種別 13桁</param>
        /// <param name="ip">削除端末のIpAddress</param>
        /// <param name="emsg">エラー時のメッセージ</param>
        public bool terminalInfoDeleteByIp(NpgsqlConnection conn, string type, string ip, ref string emsg)
        {
            DateTime dt = DateTime.Now;
            string dbDtime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);
            string sql = string.Empty;
            ip = sqlEscape(ip);
            type = sqlEscape(type);
            
            sql = "UPDATE  terminal_info SET delete_flg = 1, update_datetime = '" + dbDtime + "' ";
            // The same soft delete, but rows are matched by host instead of mac_address.
            sql = sql + "WHERE host = '" + ip + "'";
            sql = sql + " AND type = '" + type + "' AND delete_flg = 0";

            sql += ";";

            return (terminalInfoDeleteCommon(conn, sql, ref emsg));
        }

        /// <summary>
        /// 端末の種類情報を削除処理共通部
        /// </summary>
        /// <param name="conn">DB接続</param>
        /// <param name="sql">削除SQL文</param>
        /// <param name="emsg">エラー時のメッセージ</param>
        private bool terminalInfoDeleteCommon(NpgsqlConnection conn, string sql, ref string emsg)
        {
            bool ret = false;
            try
            {
                NpgsqlCommand comm = new NpgsqlCommand(sql, conn);
                comm.ExecuteNonQuery();
                ret = true;
            }
            catch (Exception ex)
            {
                // emsg gets the bare exception text here, without the resource message that insert
                // and update put in front.
                emsg = ex.Message;
            }
            return ret;
        }

        /// <summary>
        /// 端末情報の追加登録する。
        /// </summary>
        /// <param name="conn">DB接続</param>
        /// <param name="type">画面上の端末の種別 13桁</param>
        /// <param name="mac">MACアドレス</param>
        /// <param name="remarks">備考</param>
        /// <param name="host">IpAddress</param>
        /// <param name="port">ポート番号</param>
        /// <param name="division">アラーム表示区分</param>
        /// <param name="nflag">通知処理実施 true:する , false:しない</param>
        /// <param name="emsg">エラー時のメッセージ</param>
        public bool terminalInfoInsert(NpgsqlConnection conn, string type, string mac,
                                        string remarks, string host, string port,
                                        string division, string nflag, ref string emsg)
        {
            bool ret = false;
            string sql = string.Empty;

            try
            {
                // type 種別16桁 3,3,3,7桁
                // 種別を画面の種別用と比較する種別を挿入
                string dbType = type.Substring(0, 3) + GSC + type.Substring(6, 3); // 機種+連番56桁+バージョン

                // Escaping comes after dbType is built, so the switch sees the raw type while the
                // SQL gets the escaped one, and the full type, not dbType, is stored.
                type = sqlEscape(type);
                mac = sqlEscape(mac);
                remarks = sqlEscape(remarks);
                host = sqlEscape(host);
                port = sqlEscape(port);
                division = sqlEscape(division);
                nflag = sqlEscape(nflag);

                // 現在日付を取得
                DateTime dt = DateTime.Now;
                // One UTC stamp fills both create_datetime and update_datetime, and both user
                // columns are 'system'.
                string dbDtime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

                string path = null;
                string query = null;

                // SQLを機種により切り替える
                switch (dbType)
                {
                    // GSC center rows store host, port, and the path and query from the settings,
                    // but no MAC address.
                    case TERM_GSCCENTER:
                        path = Settings.Default.GENETEC_TERMINAL_PATH;
                        query = Settings.Default.GENETEC_TERMINAL_QUERY;
                        sql = "INSERT INTO terminal_info ( remarks, delete_flg, create_user, create_datetime, update_user, update_datetime, ";
                        sql = sql + "host, port, path, query, rt_alarm_notification_division, notification_flag ,type) VALUES ('" + remarks + "', 0, 'system', '" + dbDtime + "', 'system', '" + dbDtime + "', '" + host + "', '" + port + "', '" + path + "', '" + query + "', '" + division + "', '" + nflag + "', '" + type + "' );";
                       break;
                    case TERM_GSCDESK:
                        path = Settings.Default.GENETEC_TERMINAL_PATH;
                        query = Settings.Default.GENETEC_TERMINAL_QUERY;
                        // GSC desk rows store the MAC address but no host, port, path or query.
                        sql = "INSERT INTO terminal_info ( mac_address, remarks, delete_flg, create_user, create_datetime, update_user, update_datetime, ";
                        sql = sql + "rt_alarm_notification_division, notification_flag ,type) VALUES ('" + mac + "', '" + remarks + "', 0, 'system', '" + dbDtime + "', 'system', '" + dbDtime + "', '" + division + "', '" + nflag + "', '" + type + "' );";
                        break;
                    case TERM_ASM970:
                        // ASM970 stores only the MAC address, ASC970 below stores only host and
                        // port, and any other dbType stores MAC, host and port.
                        sql = "INSERT INTO terminal_info ( mac_address, remarks, delete_flg, create_user, create_datetime, update_user, update_datetime, ";
                        sql = sql + "rt_alarm_notification_division, notification_flag ,type) VALUES ('" + mac + "', '" + remarks + "', 0, 'system', '" + dbDtime + "', 'system', '" + dbDtime + "', '" + division + "', '" + nflag + "', '" + type + "' );";
                        break;
                    case TERM_ASC970:
                        sql = "INSERT INTO terminal_info ( remarks, delete_flg, create_user, create_datetime, update_user, update_datetime, ";
                        sql = sql + "host, port, rt_alarm_notification_division, notification_flag ,type) VALUES ('" + remarks + "', 0, 'system', '" + dbDtime + "', 'system', '" + dbDtime + "', '" + host + "', '" + port + "', '" + division + "', '" + nflag + "', '" + type + "' );";
                        break;
                    default:
                        sql = "INSERT INTO terminal_info ( mac_address, remarks, delete_flg, create_user, create_datetime, update_user, update_datetime, ";
                        sql = sql + "host, port, rt_alarm_notification_division, notification_flag ,type) VALUES ('" + mac + "', '" + remarks + "', 0, 'system', '" + dbDtime + "', 'system', '" + dbDtime + "', '" + host + "', '" + port + "', '" + division + "', '" + nflag + "', '" + type + "' );";
                        break;
                }

                // One statement inserts one row with delete_flg 0, so the new terminal shows up in
                // terminalInfoGet.
                NpgsqlCommand comm = new NpgsqlCommand(sql, conn);
                comm.ExecuteNonQuery();
                ret = true;
            }
            catch (Exception ex)
            {
                // 0202
                emsg = Properties.Resources.dmsg0202 + Environment.NewLine + ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// 端末情報の更新処理
        /// </summary>
        /// <param name="conn">DB接続</param>
        /// <param name="type">画面上の端末の種別 13桁</param>
        /// <param name="mac">MACアドレス</param>
        /// <param name="remarks">備考</param>
        /// <param name="host">IpAddress</param>
        /// <param name="port">ポート番号</param>
        /// <param name="division">アラーム表示区分</param>
        /// <param name="nflag">通知処理実施 true:する , false:しない</param>
        /// <param name="seq">No</param>
        /// <param name="emsg">エラー時のメッセージ</param>
        public bool terminalInfoUpdate(NpgsqlConnection conn, string type,
                                string mac, string remarks,
                                string host, string port, string division,
                                string nflag, int seq, ref string emsg)
        {
            bool ret = false;
            string sql = string.Empty;
            
            try
            {
                // typeは16桁 3,3,3,7桁
                // 種別を画面の種別用と比較する種別を挿入
                string dbType = type.Substring(0, 3) + GSC + type.Substring(6, 3); // 機種+連番56桁+バージョン
                // seq is an int, so its text goes into the SQL unquoted and needs no escaping.
                string Seq = seq.ToString();

                type = sqlEscape(type);
                mac = sqlEscape(mac);
                remarks = sqlEscape(remarks);
                host = sqlEscape(host);
                port = sqlEscape(port);
                division = sqlEscape(division);
                nflag = sqlEscape(nflag);

                // 現在日付を取得
                DateTime dt = DateTime.Now;
                string dbDtime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

                string path = null;
                string query = null;

                // The insert leaves unused columns out, but the update writes every column and
                // sets the unused ones to empty strings: center clears mac, desk and ASM970 clear
                // host and port, ASC970 clears mac, and any other type keeps all three.
                switch (dbType)
                {
                    case TERM_GSCCENTER:
                        path = Settings.Default.GENETEC_TERMINAL_PATH;
                        query = Settings.Default.GENETEC_TERMINAL_QUERY;
                        mac = string.Empty;
                        break;
                    case TERM_GSCDESK:
                        path = Settings.Default.GENETEC_TERMINAL_PATH;
                        query = Settings.Default.GENETEC_TERMINAL_QUERY;
                        host = string.Empty;
                        port = string.Empty;
                        break;
                    case TERM_ASM970:
                        host = string.Empty;
                        port = string.Empty;
                        break;
                    case TERM_ASC970:
                        mac = string.Empty;
                        break;
                }

                // path and query are set only for the two GSC kinds; every other kind writes SQL
                // NULL into both columns.
                if(path == null || query == null) 
                {
                    sql = "UPDATE  terminal_info SET mac_address='" + mac + "', remarks='" + remarks + "', update_user='system', update_datetime='" + dbDtime + "', host='" + host + "', port='" + port + "', path=null, query=null, rt_alarm_notification_division='" + division + "', notification_flag='" + nflag + "', type='" + type + "' ";
                }
                else 
                {
                    sql = "UPDATE  terminal_info SET mac_address='" + mac + "', remarks='" + remarks + "', update_user='system', update_datetime='" + dbDtime + "', host='" + host + "', port='" + port + "', path='" + path + "', query='" + query + "', rt_alarm_notification_division='" + division + "', notification_flag='" + nflag + "', type='" + type + "' ";
                }
                // Only the active row with this seq changes; a deleted or missing seq matches
                // nothing, and the method still returns true.
                sql = sql + " WHERE seq = " + Seq + " AND delete_flg = 0;";

                NpgsqlCommand comm = new NpgsqlCommand(sql, conn);
                comm.ExecuteNonQuery();
                ret = true;
            }
            catch (Exception ex)
            {
                // 0203
                emsg = Properties.Resources.dmsg0203 + Environment.NewLine + ex.Message;
            }

            return ret;
        }
    }
}
