/*
 * Reads and writes alive_monitoring_info rows. Each row describes one monitored node by address,
 * port, node type, node numbers and server state, and a row counts as live only while delete_flg
 * is 0. The two read methods run on a connection the caller has already opened: one hands back a
 * reader and the other returns a matching id. The insert, update and delete methods each open
 * their own connection to the BRK database on the host given in brkIp and close it before
 * returning. Every write stamps a UTC time converted by DtimeConvert. Failures never throw: they
 * return false and write to the console or show an error message box.
 */
using Npgsql;
using System;
using System.Windows;
using CydeRio.Properties;
using TELRARA900UtilityTool.Utility;

namespace CydeRio.Utilities.DataBaseUnit
{
    class DbAliveMonitoringInfo
    {
        private const string OMM_CONNECT_SQL1 = "Server=";
        private const string OMM_LOCAL_SERVER = "127.0.0.1";
        private const string OMM_CONNECT_SQL2 = "Port=5432;User Id=OMM_USER;Password=OMM_USER_PASS;Database=OMM;";
        private const string OMM_CONNECT_SQL3 = "Port=5432;User Id=BRK_USER;Password=BRK_USER_PASS;Database=BRK;";

        private static DbAliveMonitoringInfo instance = null;
        /// <summary>
        /// Created on first access and reused afterwards. The class has no instance fields, so
        /// callers share only its behaviour, not any state.
        /// </summary>
        public static DbAliveMonitoringInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DbAliveMonitoringInfo();
                }
                return instance;
            }
        }


        /// <summary>
        /// alive_monitoring_info一時情報取得共通処理
        /// </summary>
        /// <param name="conn">コネクションオブジェクト</param>
        /// <param name="sql">検索条件付きSQL</param>
        /// <param name="dr">検索結果データリーダーオブジェクト</param>
        /// <returns>true(成功)/false(エラー)</returns>
        private bool aliveMonitoringInfoGetCmn(NpgsqlConnection conn, string sql, ref NpgsqlDataReader dr)
        {
            bool ret = false;
            try
            {
                // On success the reader is left open for the caller, who must close it before
                // running another command on conn, because a connection serves one reader at a
                // time. On an exception, dr keeps whatever value the caller passed in.
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                dr = cmd.ExecuteReader();
                ret = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return ret;
        }
        /// <summary>
        /// Returns the live rows ordered by node_type. Callers read the columns by position: 0
        /// alive_monitoring_info_id, 1 ip_address, 2 port, 3 node_type, 4 node_no, 5 node_br_no, 6
        /// server_state.
        /// </summary>
        public bool aliveMonitoringInfoGet(NpgsqlConnection conn, ref NpgsqlDataReader dr)
        {
            bool ret = false;
            string sql = "SELECT alive_monitoring_info_id, ip_address, port, node_type, node_no, node_br_no, server_state FROM alive_monitoring_info WHERE delete_flg=0 ORDER BY node_type ASC;";
            if (aliveMonitoringInfoGetCmn(conn, sql, ref dr))
            {
                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// Finds the id of the live node whose address and node type match. Addresses are compared
        /// with ipV4AddressSameCheck in C# rather than by SQL equality, so sameness is whatever
        /// that helper decides. If several rows match, the last row read wins, and the query has no
        /// ORDER BY. A cast failure, for example node_type not being a smallint, is caught and
        /// gives false.
        /// </summary>
        public bool serverIdGet(NpgsqlConnection conn, string ipa, short type, ref Int64 aid)
        {
            bool ret = false;
            NpgsqlDataReader dr = null;
            // -1 is the "not found" sentinel, so a stale id from the caller never survives a miss
            // or an error.
            aid = -1;
            try
            {
                string sql = "SELECT alive_monitoring_info_id, ip_address, node_type FROM alive_monitoring_info WHERE "
                        + "delete_flg=0";
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    string curIpa = (string)dr[1];
                    short curType = (short)dr[2];
                    bool ident = Utility.Instance.ipV4AddressSameCheck(curIpa, ipa);
                    if (ident && type == curType)
                    {
                        aid = (Int64)dr[0];
                    }
                }
                // Success means at least one row matched, not merely that the query ran.
                if (aid != -1)
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                if (dr != null)
                {
                    dr.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Inserts a new live node: redun goes into server_state, unavailable_flg and delete_flg
        /// are 0, and the last-communication, create and update times all get the same UTC stamp,
        /// with 'system' as the user. The method then reads back the new row's id into aliveid.
        /// </summary>
        public bool aliveMonitoringInfoSet(string brkIp, ref Int64 aliveid, string ipa, string port, short type, short no, short brno, short redun)
        {
            bool ret = false;
            aliveid = -1;
            string conArgs = OMM_CONNECT_SQL1;
            conArgs += brkIp + ";Port=5432;User Id=BRK_USER;Password=BRK_USER_PASS;Database=BRK;";
            // sqlタイムポイント
            DateTime dt = System.DateTime.Now;
            // DB登録情報時刻変換
            string convUtcTime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);
            //閉塞装置情報テーブル登録
            string strSql = string.Empty;
            strSql = "INSERT INTO alive_monitoring_info (ip_address, port, node_type, node_no, node_br_no, server_state, unavailable_flg, last_communication_datetime,"
                    + " delete_flg, create_user, create_datetime, update_user, update_datetime) ";
            strSql += "VALUES( "
            + "@ipa, @port, "
            + type + ", " + no + ", " + brno + ", " + redun + ", " + 0 + ", "
            + "'" + convUtcTime + "', "
            + 0 + ", "
            + "'system', " + "'" + convUtcTime + "', "
            + "'system', " + "'" + convUtcTime + "') "
            + ";";
            string sqlSelect = string.Empty;
            // The read-back matches ip_address as exact text plus node_type. Ascending order
            // combined with the loop below keeps the largest id. Example: if rows 5 and 9 already
            // match and the insert creates 12, aliveid ends as 12.
            sqlSelect = "SELECT alive_monitoring_info_id FROM alive_monitoring_info WHERE ip_address="
                            + "@ipa"
                            + " AND node_type=" + type.ToString()
                            + " AND delete_flg = 0 ORDER BY alive_monitoring_info_id ASC;";
            NpgsqlConnection conn = new NpgsqlConnection(conArgs);
            try
            {
                conn.Open();
                NpgsqlCommand commit = new NpgsqlCommand(strSql, conn);
                // A null address or port is stored as an empty string.
                commit.Parameters.AddWithValue("@ipa", ipa ?? string.Empty);
                commit.Parameters.AddWithValue("@port", port ?? string.Empty);
                commit.ExecuteNonQuery();
                NpgsqlCommand cmd = new NpgsqlCommand(sqlSelect, conn);
                cmd.Parameters.AddWithValue("@ipa", ipa ?? string.Empty);
                NpgsqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    aliveid = dr.GetInt64(0);
                }
                // True even when the read-back found nothing, in which case aliveid stays -1.
                ret = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.dmsg0202 + Environment.NewLine + ex.Message,
                    Resources.dmsg0040,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            finally
            {
                // Runs on success and failure alike, including when Open itself threw.
                conn.Close();
            }
            return ret;
        }
        /// <summary>
        /// Accepts only type 0. Any other type returns false without touching the database.
        /// Otherwise it writes node_no 1, node_br_no 0 and server_state 0.
        /// </summary>
        public bool aliveMonitoringInfoUpdate(string brkIp, Int64 aliveid
            , string ipa, string port, short type)
        {
            if (type != 0)
            {
                return false;
            }
            return this.aliveMonitoringInfoUpdate(brkIp, aliveid
                    , ipa, port, type, 1, 0, 0);
        }
        /// <summary>
        /// Writes node_br_no 0 and server_state 0, with no restriction on type.
        /// </summary>
        public bool aliveMonitoringInfoUpdate(string brkIp, Int64 aliveid
            , string ipa, string port, short type, short no)
        {
            return this.aliveMonitoringInfoUpdate(brkIp, aliveid
                    , ipa, port, type, no, 0, 0);
        }
        /// <summary>
        /// Overwrites address, port, type, both numbers, server_state and update_datetime of the
        /// row with aliveid. It does not filter on delete_flg and leaves update_user unchanged. The
        /// affected-row count is not checked, so an unknown id still returns true.
        /// </summary>
        public bool aliveMonitoringInfoUpdate(string brkIp, Int64 aliveid
                , string ipa, string port, short type, short no, short brno, short redun)
        {
            bool ret = false;
            string conArgs = OMM_CONNECT_SQL1;
            conArgs += brkIp + ";Port=5432;User Id=BRK_USER;Password=BRK_USER_PASS;Database=BRK;";
            // sqlタイムポイント
            DateTime dt = System.DateTime.Now;
            // DB更新情報時刻変換
            string convUtcTime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

            //閉塞装置情報テーブル更新
            string strSql = string.Empty;
            strSql = "UPDATE  alive_monitoring_info SET "
                    + "ip_address = @ipa"
                    + ", port = @port"
                    + ", node_type = " + type
                    + ", node_no = " + no
                    + ", node_br_no = " + brno
                    + ", server_state = " + redun
                    + ", update_datetime = " + "'" + convUtcTime + "' "
                    ;

            strSql += "WHERE alive_monitoring_info_id=" + aliveid;
            strSql += ";";

            NpgsqlConnection conn = new NpgsqlConnection(conArgs);
            try
            {
                conn.Open();

                NpgsqlCommand cmd = new NpgsqlCommand(strSql, conn);
                cmd.Parameters.AddWithValue("@ipa", ipa ?? string.Empty);
                cmd.Parameters.AddWithValue("@port", port ?? string.Empty);
                cmd.ExecuteNonQuery();
                ret = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.dmsg0202 + Environment.NewLine + ex.Message,
                    Resources.dmsg0040,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            finally
            {
                conn.Close();
            }
            return ret;
        }
        /// <summary>
        /// Soft delete: sets delete_flg to 1 and refreshes update_datetime, so readers filtering on
        /// delete_flg=0 stop seeing the row while it stays in the table. An unknown id still
        /// returns true, and the error box uses dmsg0204 instead of dmsg0202.
        /// </summary>
        public bool aliveMonitoringInfoDelete(string brkIp, Int64 aliveid)
        {
            bool ret = false;
            string conArgs = OMM_CONNECT_SQL1;
            conArgs += brkIp + ";Port=5432;User Id=BRK_USER;Password=BRK_USER_PASS;Database=BRK;";
            // sqlタイムポイント
            DateTime dt = System.DateTime.Now;
            // DB更新情報時刻変換
            string convUtcTime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

            //閉塞装置情報テーブル削除
            string strSql = string.Empty;
            strSql = "UPDATE  alive_monitoring_info SET "
                                        + "delete_flg = 1"
                                        + ", update_datetime = " + "'" + convUtcTime + "' "
                                        ;
            strSql += "WHERE alive_monitoring_info_id=" + aliveid;
            strSql += ";";

            NpgsqlConnection conn = new NpgsqlConnection(conArgs);
            try
            {
                conn.Open();

                NpgsqlCommand cmd = new NpgsqlCommand(strSql, conn);
                cmd.ExecuteNonQuery();
                ret = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.dmsg0204 + Environment.NewLine + ex.Message,
                    Resources.dmsg0040,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            finally
            {
                conn.Close();
            }

            return ret;
        }
    }
}
