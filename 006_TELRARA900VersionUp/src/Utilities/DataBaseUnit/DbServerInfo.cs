/*
 * Reads and writes node rows of the alive_monitoring_info table and rewrites address rows of
 * parameter_info over Npgsql, through one shared instance that is created on first use. The read
 * methods take a connection that the caller has already opened, and they either hand back a live
 * reader or close their own reader before returning. The insert, update and soft-delete methods
 * build a connection string from a broker IP, open and close their own connection, and show a
 * message box if anything fails. The parameter_info update opens a connection to one of two
 * databases, chosen by which public entry point is called, and a common routine then rewrites
 * thirteen key pairs in one transaction. Each database method reports its outcome as a bool.
 */
using System;
using System.Data;
using System.Windows;
using TELRARA900UtilityTool.Utility;
using TELRARA900VersionUp.Properties;
using Npgsql;

namespace TELRARA900VersionUp.Utilities.DataBaseUnit
{
    /// <summary>
    /// Holds no per-instance state: apart from the cached instance, every member works only on the
    /// connection or IP passed in, plus the constants below.
    /// </summary>
    class DbServerInfo
    {
        #region 定数定義

        const string OMM_CONNECT_SQL1 = @"Server=";
        const string OMM_LOCAL_SERVER = "127.0.0.1";
        /// <summary>
        /// Settings for the OMM database, used only by parameterInfoUpdateFaceMatch.
        /// </summary>
        const string OMM_CONNECT_SQL2 = @"Port=5432;User Id=OMM_USER;Password=OMM_USER_PASS;Database=OMM;";
        /// <summary>
        /// Settings for the BRK database, used by the three alive_monitoring_info write methods and
        /// by parameterInfoUpdateBroker.
        /// </summary>
        const string OMM_CONNECT_SQL3 = @"Port=5432;User Id=BRK_USER;Password=BRK_USER_PASS;Database=BRK;";

        #endregion

        #region テーブル用定義

        // 基本メッセージテーブルキー用
        const string KEY1_BASIC_MESSAGE = "basic_Message";
        /// <summary>
        /// Shared key2 that appears under four key1 values: broker_1, basic_Message, rt_alarm and
        /// server.
        /// </summary>
        const string KEY2_IP_ADR = "ip_address";
        // 画像情報仕様位置指標テーブルキー用
        const string KEY1_IMAGE_PATH = "img_save_path";
        /// <summary>
        /// Under broker_1 this row receives the port argument, not mngPort.
        /// </summary>
        const string KEY2_PORT = "port";
        /// <summary>
        /// Written under both broker_1 (brokerMac) and server (faceMac).
        /// </summary>
        const string KEY2_MAC_ADR = "mac_address";
        const string KEY2_URI = "URI";
        // リアルタイム集計テーブルキー用
        const string KEY1_RT_ALARM = "rt_alarm";
        // サーバー情報テーブルキー用
        const string KEY1_SERVER = "server";
        /// <summary>
        /// Under server this row receives the alive monitoring id, passed in as text.
        /// </summary>
        const string KEY2_ID = "id";
        // ブローカテーブルキー用
        const string KEY1_NODE = "node";
        const string KEY2_NODE_NO = "no";
        const string KEY1_BROKER1 = "broker_1";
        const string KEY1_BROKER2 = "broker_2";
        /// <summary>
        /// Receives the same brokerIp that is also written to broker_1/ip_address.
        /// </summary>
        const string KEY2_MANAGE_IPA = "brokermanager_ip_address";
        const string KEY2_MANAGE_PORT = "brokermanager_port";
        /// <summary>
        /// Its value is a URI built from brokerIp and port rather than a plain path.
        /// </summary>
        const string KEY2_IMAGE_PATH = "img_save_path_uri";
        const string KEY1_FM_NODE = "pair_fm_node";

        #endregion

        // 実体
        private static DbServerInfo instance;

        /// <summary>
        /// シングルトン
        /// </summary>
        public static DbServerInfo Instance
        {
            get
            {
                // The first access creates the object, and every later access returns that same
                // object.
                if (instance == null)
                {
                    instance = new DbServerInfo();
                }
                return instance;
            }
        }

        /// <summary>
        /// 死活監視情報取得共通
        /// </summary>
        /// <param name="conn">コネクション情報</param>
        /// <param name="sql">実行するSQL</param>
        /// <param name="dr">データリーダー</param>
        /// <returns>false：異常終了。</returns>
        private bool aliveMonitoringInfoGetCmn(NpgsqlConnection conn, string sql, ref NpgsqlDataReader dr)
        {
            // On success dr holds an open reader that the caller reads and closes. On failure the
            // exception is discarded, dr keeps whatever the caller passed in, and false is
            // returned.
            bool ret = false;

            try
            {
                // まずは一行読み込み
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                dr = cmd.ExecuteReader();
                ret = true;
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// 死活監視情報取得
        /// </summary>
        /// <param name="conn">コネクション情報</param>
        /// <param name="dr">データリーダー</param>
        /// <returns>false：異常終了。</returns>
        public bool aliveMonitoringInfoGet(NpgsqlConnection conn, ref NpgsqlDataReader dr)
        {
            bool ret = false;

            // SQL生成
            string szSQL = "";
            // Column order fixes the reader indexes: 0 is the id, 1 the IP, 2 the port, and so on
            // up to 6 for server_state. Soft-deleted rows are left out.
            szSQL = "SELECT alive_monitoring_info_id, ip_address, port, node_type, node_no, node_br_no, server_state";
            szSQL = szSQL + " FROM alive_monitoring_info";
            szSQL = szSQL + " WHERE delete_flg=0";
            szSQL = szSQL + " ORDER BY node_type ASC;";

            // The reader is not read here; it goes back to the caller still positioned before the
            // first row.
            if (this.aliveMonitoringInfoGetCmn(conn, szSQL, ref dr))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// サーバID取得
        /// </summary>
        /// <param name="conn">コネクション情報</param>
        /// <param name="ipa">IPaドレス</param>
        /// <param name="type">サーバ種別</param>
        /// <param name="aid">サーバID</param>
        /// <returns>false：存在しないIP</returns>
        public bool serverIdGet(NpgsqlConnection conn, string ipa, short type, ref long aid)
        {
            bool ret = false;
            NpgsqlDataReader dr = null;
            // -1 marks "no match". A stored id of -1 would look the same as finding nothing.
            aid = -1;

            // SQL生成
            string szSQL = "";
            szSQL = "SELECT alive_monitoring_info_id, ip_address, node_type";
            szSQL = szSQL + " FROM alive_monitoring_info";
            szSQL = szSQL + " WHERE delete_flg=0";
            szSQL = szSQL + " AND node_type=" + string.Format("{0}",type) + ";";

            try
            {
                // まずは一行読み込み
                NpgsqlCommand cmd = new NpgsqlCommand(@"SELECT alive_monitoring_info_id, ip_address, node_type " +
                                                        @"FROM alive_monitoring_info " +
                                                        @"WHERE delete_flg=0", conn);
                // The query returns every undeleted row, whatever its node type; the IP and type
                // are matched in the loop below rather than in SQL.
                dr = cmd.ExecuteReader();

                // A later match overwrites an earlier one, so the last matching row read wins. For
                // example, rows (5, ip, 2) and (9, ip, 2) with type 2 leave aid at 9 if row 9 is
                // read second.
                while (dr.Read())
                {
                    // 自IPv4と一致しているかチェックする（分かり辛いかなあ・・・）
                    string ip;
                    // These casts require ip_address to come back as text and node_type as a
                    // 16-bit integer. Any other type, or a NULL, throws, and the catch below
                    // leaves ret false.
                    ip = (string)dr[1];
                    short t;
                    t = (short)dr[2];
                    // Both the address comparison (done by the utility routine) and the node type
                    // must match.
                    if (Utility.Instance.ipV4AddressSameCheck(ip, ipa) && type == t)
                    {
                        // IP設定値と自己IPが一致するかチェックする
                        aid = (long)dr[0];
                    }
                }

                // Success means some row matched. Because aid was reset to -1 above, a caller's
                // earlier value never leaks through.
                if (aid != -1)
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                // とりあえずConsoleにメッセージだけ
                System.Console.WriteLine(e.Message);
            }

            // The reader is closed before returning, so the caller's connection is free for the
            // next command.
            if (dr != null)
            {
                dr.Close();
            }
            return ret;
        }

        /// <summary>
        /// 死活管理情報登録
        /// </summary>
        /// <param name="brkIp">ブローカ IPアドレス</param>
        /// <param name="aliveid">死活ID</param>
        /// <param name="ipa">IPアドレス</param>
        /// <param name="port">ポート</param>
        /// <param name="type">ノード種別</param>
        /// <param name="no">ノード号機</param>
        /// <param name="brno">ブローカ号機</param>
        /// <param name="redun">冗長構成</param>
        /// <returns>更新成功：true</returns>
        public bool aliveMonitoringInfoSet(string brkIp, ref long aliveid,string ipa, string port, short type, short no, short brno, short redun)
        {
            bool ret = false;
            // Stays -1 if the follow-up SELECT returns no row, yet ret can still become true.
            aliveid = -1;

            // Writes go to the BRK database on the broker host given by brkIp.
            string szConnectSQL = OMM_CONNECT_SQL1 + brkIp + ";" + OMM_CONNECT_SQL3;

            // 更新時刻取得
            DateTime dtime = DateTime.Now;
            // One timestamp is used for last_communication_datetime, create_datetime and
            // update_datetime, so all three are equal for a new row.
            string time = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dtime);

            // SQL生成
            string szSQL = "";
            szSQL = "INSERT INTO alive_monitoring_info (ip_address, port, node_type, node_no, node_br_no, server_state, " +
                    "unavailable_flg, last_communication_datetime, delete_flg, " +
                    "create_user, create_datetime, update_user, update_datetime) ";

            // Only ip and port are bound parameters. type, no, brno and redun are written into the
            // SQL as numbers; redun is stored in server_state and unavailable_flg is set to 0.
            szSQL = szSQL + "VALUES( :ipa, :port, " + type + ", " + no + ", " + brno + ", " + redun + ", " + 0 + ", ";
            // last_communication_datetime gets the current time and delete_flg starts at 0.
            szSQL = szSQL + "'" + time + "', " + 0 + ", ";
            szSQL = szSQL + "'system', '" + time + "', ";
            szSQL = szSQL + "'system', '" + time + "') ";
            szSQL = szSQL + ";";

            // 追加した死活ＩＤの抽出
            string sql2 = "SELECT alive_monitoring_info_id FROM alive_monitoring_info WHERE ip_address=:ipa AND node_type=" + type.ToString() + " AND delete_flg = 0 ORDER BY alive_monitoring_info_id ASC;";

            NpgsqlConnection conn = new NpgsqlConnection(szConnectSQL);
            try
            {
                conn.Open();

                NpgsqlCommand cmd = new NpgsqlCommand(szSQL, conn);
                cmd.Parameters.Add(new NpgsqlParameter("ipa", System.Data.DbType.String));
                cmd.Parameters.Add(new NpgsqlParameter("port", System.Data.DbType.String));
                // A null IP or port is stored as an empty string, not as NULL.
                cmd.Parameters["ipa"].Value = ipa ?? string.Empty;
                cmd.Parameters["port"].Value = port ?? string.Empty;

                int count = cmd.ExecuteNonQuery();

                // The second command runs on the same connection after the insert, so it sees the
                // new row.
                NpgsqlCommand comd = new NpgsqlCommand(sql2, conn);
                comd.Parameters.Add(new NpgsqlParameter("ipa", System.Data.DbType.String));
                comd.Parameters["ipa"].Value = ipa ?? string.Empty;
                NpgsqlDataReader dr = comd.ExecuteReader();
                // Rows come in ascending id order and the loop keeps the last one, so the highest
                // id wins. For example, an older undeleted row with id 4 and the new row with id
                // 12 yield 12.
                while (dr.Read())
                {
                    aliveid = dr.GetInt64(0);
                }
                // True once both commands ran, even if no id was found.
                ret = true;
            }
            catch (Exception ex)
            {
                // Any failure in opening, inserting or selecting is shown to the user with
                // resource dmsg0202, and false is returned.
                System.Windows.MessageBox.Show(Properties.Resources.dmsg0202 + Environment.NewLine + ex.Message, Properties.Resources.dmsg0040, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            finally
            {
                // Runs on both paths; closing the connection also ends the reader opened above.
                conn.Close();
            }

            return ret;
        }

        /// <summary>
        /// 死活管理情報更新
        /// </summary>
        /// <param name="brkIp">ブローカ IPアドレス</param>
        /// <param name="aliveid">死活ID</param>
        /// <param name="ipa">IPアドレス</param>
        /// <param name="port">ポート</param>
        /// <param name="type">ノード種別</param>
        /// <param name="no">ノード号機</param>
        /// <param name="brno">ブローカ号機</param>
        /// <param name="redun">冗長構成</param>
        /// <returns>更新成功：true</returns>
        public bool aliveMonitoringInfoUpdate(string brkIp, long aliveid, string ipa, string port, short type, short no, short brno,short redun)
        {
            bool ret = false;

            string szConnectSQL = OMM_CONNECT_SQL1 + brkIp + ";" + OMM_CONNECT_SQL3;

            // 更新時刻取得
            DateTime dtime = DateTime.Now;
            string time = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dtime);

            // SQL生成
            string szSQL = "";
            // Overwrites the address, port, node fields and server_state (from redun) together
            // with update_datetime. update_user and last_communication_datetime are left
            // unchanged.
            szSQL = "UPDATE  alive_monitoring_info SET ip_address = :ipa, port = :port, node_type = " + type +
                ", node_no = " + no + ", node_br_no = " + brno + ", server_state = " + redun + ", " +
                "update_datetime = '" + time + "' ";
            // aliveid is written into the SQL as a number. An id with no row updates nothing, and
            // the method still returns true.
            szSQL = szSQL + "WHERE alive_monitoring_info_id=" + aliveid;
            szSQL = szSQL + ";";

            NpgsqlConnection conn = new NpgsqlConnection(szConnectSQL);
            try
            {
                conn.Open();

                NpgsqlCommand cmd = new NpgsqlCommand(szSQL, conn);
                cmd.Parameters.Add(new NpgsqlParameter("ipa", System.Data.DbType.String));
                cmd.Parameters.Add(new NpgsqlParameter("port", System.Data.DbType.String));
                cmd.Parameters["ipa"].Value = ipa ?? string.Empty;
                cmd.Parameters["port"].Value = port ?? string.Empty;

                int count = cmd.ExecuteNonQuery();
                ret = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(Properties.Resources.dmsg0202 + Environment.NewLine + ex.Message, Properties.Resources.dmsg0040, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            finally
            {
                conn.Close();
            }

            return ret;
        }

        /// <summary>
        /// 死活管理情報削除
        /// </summary>
        /// <param name="brkIp">ブローカ IPアドレス</param>
        /// <param name="aliveid">死活ID</param>
        /// <returns>削除成功：true</returns>
        public bool aliveMonitoringInfoDelete(string brkIp, long aliveid)
        {
            bool ret = false;

            string szConnectSQL = OMM_CONNECT_SQL1 + brkIp + ";" + OMM_CONNECT_SQL3;

            // 更新時刻取得
            DateTime dtime = DateTime.Now;
            string time = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dtime);

            // SQL生成
            string szSQL = "";
            // Soft delete: the row stays in the table, but delete_flg = 1 removes it from the
            // queries in aliveMonitoringInfoGet and serverIdGet.
            szSQL = "UPDATE  alive_monitoring_info SET delete_flg = 1, update_datetime = '" + time + "' ";
            szSQL = szSQL + "WHERE alive_monitoring_info_id=" + aliveid;
            szSQL = szSQL + ";";

            NpgsqlConnection conn = new NpgsqlConnection(szConnectSQL);
            try
            {
                conn.Open();

                NpgsqlCommand cmd = new NpgsqlCommand(szSQL, conn);

                int count = cmd.ExecuteNonQuery();
                // True even when no row had that id, because the affected count is not checked.
                ret = true;
            }
            catch (Exception ex)
            {
                // The delete failure uses resource dmsg0204, while insert and update use dmsg0202.
                System.Windows.MessageBox.Show(Properties.Resources.dmsg0204 + Environment.NewLine + ex.Message, Properties.Resources.dmsg0040, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            finally
            {
                conn.Close();
            }

            return ret;
        }

        /// <summary>
        /// MACアドレス取得共通
        /// </summary>
        /// <param name="conn">コネクション情報</param>
        /// <param name="sql">実行するSQL</param>
        /// <param name="mac">MACアドレス</param>
        /// <returns>MACアドレス取得成功：true</returns>
        public bool macAddressGetCmn(NpgsqlConnection conn, string sql, ref string mac)
        {
            bool ret = false;
            NpgsqlDataReader dr = null;

            try
            {
                // まずは一行読み込み
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                dr = cmd.ExecuteReader();

                // mac is cleared only after the reader opens. If ExecuteReader throws, the
                // caller's previous value is kept.
                mac = string.Empty;
                while (dr.Read())
                {
                    // The last row read wins. A NULL value fails this cast and lands in the catch
                    // with mac already empty.
                    mac = (string)dr[0];
                }

                // An empty stored value counts as failure, the same as no row at all.
                if (mac != string.Empty)
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                // とりあえずConsoleにメッセージだけ
                System.Console.WriteLine(e.Message);
            }

            // This reader is closed here, and the connection stays with the caller.
            if (dr != null)
            {
                dr.Close();
            }
            return ret;
        }

        /// <summary>
        /// ブローカのMACアドレス取得
        /// </summary>
        /// <param name="conn">コネクション情報</param>
        /// <param name="mac">MACアドレス</param>
        /// <returns>MACアドレス取得成功：true</returns>
        public bool brokerMacGet(NpgsqlConnection conn, ref string mac)
        {
            // SQL生成
            string szSQL = null;
            // Reads the server/mac_address row, the same row macAddressGetFromDb reads. Which
            // value comes back depends on the database conn points at.
            szSQL = @"SELECT value FROM parameter_info " +
                    @"WHERE Key1='server' AND Key2='mac_address' " +
                    @" LIMIT 1;";

            return this.macAddressGetCmn(conn, szSQL, ref mac);
        }

        /// <summary>
        /// 顔照合サーバのMACアドレス取得
        /// </summary>
        /// <param name="conn">コネクション情報</param>
        /// <param name="mac">MACアドレス</param>
        /// <returns>MACアドレス取得成功：true</returns>
        public bool macAddressGetFromDb(NpgsqlConnection conn, ref string mac)
        {
            // SQL生成
            string szSQL = null;
            szSQL = @"SELECT value FROM parameter_info " +
                    @"WHERE Key1='server' AND Key2='mac_address' " +
                    @" LIMIT 1;";

            // Same SQL as brokerMacGet, so the two calls give the same result on the same
            // connection.
            return this.macAddressGetCmn(conn, szSQL, ref mac);
        }

        /// <summary>
        /// パラメータ情報更新(ブローカサーバ用)
        /// </summary>
        /// <param name="connIp">接続IP</param>
        /// <param name="brokerIp">ブローカ IPアドレス</param>
        /// <param name="brokerMac">ブローカ MACアドレス</param>
        /// <param name="faceIp">顔照合サーバ IPアドレス</param>
        /// <param name="faceMac">顔照合サーバ MACアドレス</param>
        /// <param name="aliveId">死活ID</param>
        /// <param name="nodeno">ブローカノード号機</param>
        /// <param name="mngPort">ブローカマネージャポート</param>
        /// <param name="port">ポート</param>
        /// <returns>ブローカサーバ パラメータ情報更新成功：true</returns>
        public bool parameterInfoUpdateForBroker(string connIp
                                                , string brokerIp
                                                , string brokerMac
                                                , string faceIp
                                                , string faceMac
                                                , string aliveId
                                                , string nodeno
                                                , string mngPort
                                                , string port)
        {
            // Routes to the BRK database via parameterInfoUpdateBroker. The OMM entry point below
            // takes the same arguments.
            bool ret = false;

            // ブローカ・顔照合サーバ共通
            ret = parameterInfoUpdateBroker(connIp
                                    , brokerIp
                                    , brokerMac
                                    , faceIp
                                    , faceMac
                                    , aliveId
                                    , nodeno
                                    , mngPort
                                    , port);

            return ret;
        }

        /// <summary>
        /// パラメータ情報更新(顔照合サーバ用)
        /// </summary>
        /// <param name="connIp">接続IP</param>
        /// <param name="brokerIp">ブローカ IPアドレス</param>
        /// <param name="brokerMac">ブローカ MACアドレス</param>
        /// <param name="faceIp">顔照合サーバ IPアドレス</param>
        /// <param name="faceMac">顔照合サーバ MACアドレス</param>
        /// <param name="aliveId">死活ID</param>
        /// <param name="nodeno">ブローカノード号機</param>
        /// <param name="mngPort">ブローカマネージャポート</param>
        /// <param name="port">ポート</param>
        /// <returns>顔照合サーバ パラメータ情報更新成功：true</returns>
        public bool parameterInfoUpdateForFaceMatch(string connIp
                                                , string brokerIp
                                                , string brokerMac
                                                , string faceIp
                                                , string faceMac
                                                , string aliveId
                                                , string nodeno
                                                , string mngPort
                                                , string port)
        {
            // Routes to the OMM database via parameterInfoUpdateFaceMatch; the values written are
            // identical to the broker path.
            bool ret = false;

            // ブローカ・顔照合サーバ共通
            ret = parameterInfoUpdateFaceMatch(connIp
                                    , brokerIp
                                    , brokerMac
                                    , faceIp
                                    , faceMac
                                    , aliveId
                                    , nodeno
                                    , mngPort
                                    , port);

            return ret;
        }

        /// <summary>
        /// Opens its own connection to the OMM database at connIp and hands it to
        /// parameterInfoUpdateCommon. If the open fails it shows dmsg0201 and returns false before
        /// any update runs.
        /// </summary>
        private bool parameterInfoUpdateFaceMatch(string connIp
                                                , string brokerIp
                                                , string brokerMac
                                                , string faceIp
                                                , string faceMac
                                                , string aliveId
                                                , string nodeNo
                                                , string mngPort
                                                , string port)
        {
            bool ret = false;

            // 実験系
            string szConnectSQL1 = OMM_CONNECT_SQL1 + connIp + ";" + OMM_CONNECT_SQL2;

            NpgsqlConnection conn1 = new NpgsqlConnection(szConnectSQL1);
            try
            {
                conn1.Open();

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(Properties.Resources.dmsg0201 + Environment.NewLine + ex.Message, Properties.Resources.dmsg0040, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return ret;
            }

            ret = this.parameterInfoUpdateCommon(conn1
                                    , brokerIp
                                    , brokerMac
                                    , faceIp
                                    , faceMac
                                    , aliveId
                                    , nodeNo
                                    , mngPort
                                    , port);

            // Closed after the common routine returns, whichever result it gives, because that
            // routine catches its own exceptions.
            conn1.Close();

            return ret; 
        }

        /// <summary>
        /// Same flow as parameterInfoUpdateFaceMatch, but it opens the BRK database, so the same
        /// thirteen keys are written there instead.
        /// </summary>
        private bool parameterInfoUpdateBroker(string connIp
                                                , string brokerIp
                                                , string brokerMac
                                                , string faceIp
                                                , string faceMac
                                                , string aliveId
                                                , string nodeNo
                                                , string mngPort
                                                , string port)
        {
            bool ret = false;

            // 業務系
            string szConnectSQL2 = OMM_CONNECT_SQL1 + connIp + ";" + OMM_CONNECT_SQL3;

            NpgsqlConnection conn2 = new NpgsqlConnection(szConnectSQL2);
            try
            {
                conn2.Open();

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(Properties.Resources.dmsg0201 + Environment.NewLine + ex.Message, Properties.Resources.dmsg0040, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return ret;
            }

            ret = this.parameterInfoUpdateCommon(conn2
                                    , brokerIp
                                    , brokerMac
                                    , faceIp
                                    , faceMac
                                    , aliveId
                                    , nodeNo
                                    , mngPort
                                    , port);

            conn2.Close();

            return ret;
        }

        /// <summary>
        /// Runs one prepared UPDATE thirteen times on the caller's open connection, changing key1,
        /// key2 and value between runs. Every row touched gets the same update_datetime, and the
        /// caller closes the connection.
        /// </summary>
        private bool parameterInfoUpdateCommon(NpgsqlConnection conn
                                                , string brokerIp
                                                , string brokerMac
                                                , string faceIp
                                                , string faceMac
                                                , string aliveId
                                                , string nodeNo
                                                , string mngPort
                                                , string port)
        {
            bool ret = false;

            try 
            {
                DateTime dtime = DateTime.Now;
                string time = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dtime);
                // value, key1 and key2 are bound parameters; only the timestamp is written into
                // the SQL text.
                string sql = @"UPDATE parameter_info SET value = :value, update_datetime = '" + time + "' where key1 = :key1 and key2 = :key2";

                NpgsqlCommand command = new NpgsqlCommand(sql, conn);
                // Add the parameters.
                command.Parameters.Add(new NpgsqlParameter("key1", System.Data.DbType.String));
                command.Parameters.Add(new NpgsqlParameter("key2", System.Data.DbType.String));
                command.Parameters.Add(new NpgsqlParameter("value", System.Data.DbType.String));
                // Prepare the command.
                command.Prepare();

                // The transaction starts after Prepare, and all thirteen executions run before
                // Commit. If one throws, Commit is not reached and the catch reports dmsg0203.
                NpgsqlTransaction trn = conn.BeginTransaction();

                // ブローカサーバ
                command.Parameters["key1"].Value = KEY1_BROKER1;

                // key1 stays broker_1 for the next six executions; only key2 and value change.
                command.Parameters["key2"].Value = KEY2_MANAGE_IPA;
                command.Parameters["value"].Value = brokerIp;
                // A key pair with no matching row updates zero rows. The count is never checked,
                // so that still counts as success.
                int count = command.ExecuteNonQuery();

                command.Parameters["key2"].Value = KEY2_MANAGE_PORT;
                command.Parameters["value"].Value = mngPort;
                count = command.ExecuteNonQuery();

                command.Parameters["key2"].Value = KEY2_IMAGE_PATH;
                command.Parameters["value"].Value = "http://" + brokerIp + ":" + port;
                count = command.ExecuteNonQuery();

                command.Parameters["key2"].Value = KEY2_IP_ADR;
                command.Parameters["value"].Value = brokerIp;
                count = command.ExecuteNonQuery();

                command.Parameters["key2"].Value = KEY2_PORT;
                command.Parameters["value"].Value = port;
                count = command.ExecuteNonQuery();

                command.Parameters["key2"].Value = KEY2_MAC_ADR;
                command.Parameters["value"].Value = brokerMac;
                count = command.ExecuteNonQuery();

                // 基本メッセージ
                command.Parameters["key1"].Value = KEY1_BASIC_MESSAGE;

                command.Parameters["key2"].Value = KEY2_IP_ADR;

                command.Parameters["value"].Value = faceIp;
                count = command.ExecuteNonQuery();

                // 画像情報仕様位置指標テーブル
                command.Parameters["key1"].Value = KEY1_IMAGE_PATH;
                command.Parameters["key2"].Value = KEY2_URI;
                string uri = "http://" + faceIp + ":" + port;

                command.Parameters["value"].Value = uri;
                count = command.ExecuteNonQuery();

                // リアルタイム集計テーブル
                command.Parameters["key1"].Value = KEY1_RT_ALARM;

                command.Parameters["key2"].Value = KEY2_IP_ADR;
                // rt_alarm/ip_address gets faceIp, the same value as basic_Message/ip_address
                // above.
                command.Parameters["value"].Value = faceIp;
                count = command.ExecuteNonQuery();

                // サーバー情報テーブル
                command.Parameters["key1"].Value = KEY1_SERVER;
                command.Parameters["key2"].Value = KEY2_IP_ADR;
                command.Parameters["value"].Value = faceIp;
                // The server rows hold the face matching server's IP, MAC and alive id, taken from
                // faceIp, faceMac and aliveId.
                count = command.ExecuteNonQuery();

                command.Parameters["key2"].Value = KEY2_MAC_ADR;
                command.Parameters["value"].Value = faceMac;
                count = command.ExecuteNonQuery();

                command.Parameters["key2"].Value = KEY2_ID;
                command.Parameters["value"].Value = aliveId;
                count = command.ExecuteNonQuery();

                // ブローカ管理テーブル
                command.Parameters["key1"].Value = KEY1_NODE;
                command.Parameters["key2"].Value = KEY2_NODE_NO;
                command.Parameters["value"].Value = nodeNo;
                // node/no takes nodeNo as text.
                count = command.ExecuteNonQuery();

                // Commit makes all thirteen updates visible together.
                trn.Commit();

                // Set only after Commit returns, so true means every execution and the commit
                // completed without an exception.
                ret = true;
            }
            catch (Exception ex)
            {
                // Any failure from Prepare through Commit ends up here, and the method returns
                // false.
                System.Windows.MessageBox.Show(Properties.Resources.dmsg0203 + Environment.NewLine + ex.Message, Properties.Resources.dmsg0040, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }

            return ret;
        }
    }
}
