/*
 * Reads and changes camera rows in camera_info and server_linked_camera_info. Most methods run on
 * a connection the caller opens and closes; DeleteDb opens its own through DbConnect. Readers
 * handed back through ref stay open, so the caller must read them and close them before running
 * another command on the same connection. Deletes are logical: they set delete_flg to 1 and stamp
 * update_datetime with the current local time converted by DtimeConvert, and most reads keep only
 * rows with delete_flg 0. Failures go to the console, a message box or the log, depending on the
 * method, and each method returns a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using Npgsql;

using TELRARA900UtilityTool.Properties;           // アプリケーション固有の定義を参照できるようにする

namespace TELRARA900UtilityTool.Utility
{
    class DbCameraInfo
    {
        #region 定義
        //*****************************************************************************
        // 定義
        //*****************************************************************************
        private const string DB_CAMERAIP_SQL = "SELECT camera_id, ip_address FROM camera_info WHERE delete_flg=0 ORDER BY camera_id ASC;";
        /// <summary>
        /// Unlike the query above, this one has no delete_flg filter, so logically deleted cameras
        /// are listed too. Both sort by camera_id, so repeated walks visit rows in the same order.
        /// </summary>
        private const string DB_CAMERAIP_FM_SQL = "SELECT camera_id, ip_address FROM camera_info ORDER BY camera_id ASC;";
        /// <summary>
        /// Both TRUNCATE statements are used only by DeleteDb; the second runs only for the BRK
        /// database.
        /// </summary>
        private const string DB_DELETE_CAM_SQL1 = "TRUNCATE camera_info";
        private const string DB_DELETE_CAM_SQL2 = "TRUNCATE server_linked_camera_info";
        #endregion

        // シングルトン
        private static DbCameraInfo instance;
        /// <summary>
        /// シングルトン
        /// </summary>
        /// 
        #region コンストラクタ
        // インスタンス
        public static DbCameraInfo Instance
        {
            // Creates the object on first read and returns that same object on every later read.
            get
            {
                if (instance == null)
                {
                    instance = new DbCameraInfo();
                }
                return instance;
            }
        }
        #endregion

        #region カメラIPアドレス取得
        /// <summary>
        /// Works as a row-by-row iterator. Pass dr as null the first time, and the query runs and
        /// its reader is stored in dr. Each later call with that same dr returns the next row.
        /// Example: cameras with ids 1, 2 and 5 give true/1, true/2, true/5, then false. The caller
        /// closes dr afterwards.
        /// </summary>
        public bool CameraIpAddressGet(bool bBroker, NpgsqlConnection conn, ref NpgsqlDataReader dr, ref Int64 camId, ref string camIpa)
        {
            bool bAns = false;

            // With no connection it returns false at once and leaves dr untouched.
            if (conn == null)
            {
                return bAns;
            }
            if (dr == null)
            {
                try
                {
                    string sql = DB_CAMERAIP_SQL;
                    // A true bBroker selects the query that skips deleted rows; false lists every
                    // row.
                    if (!bBroker)
                    {
                        sql = DB_CAMERAIP_FM_SQL;        // 削除フラグなし
                    }
                    NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                    dr = cmd.ExecuteReader();
                }
                catch (Exception)
                {
                    // Returns false with dr still null, so the next call tries the query again.
                    return bAns;
                }
            }
            try
            {
                if (dr.Read())
                {
                    // A NULL or mistyped column makes these getters throw. The empty catch then
                    // leaves the result false, and camId may already hold the new row's id if only
                    // the address read failed.
                    camId = dr.GetInt64(0);
                    camIpa = dr.GetString(1);
                    bAns = true;
                }
                else
                {
                    bAns = false;
                }
            }
            catch (Exception)
            {
            }

            return bAns;
        }
        #endregion

        #region 情報取得
        /// <summary>
        // 情報取得
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="dr"></param>
        /// <returns></returns>
        public bool cameraInfoGet(NpgsqlConnection conn, ref NpgsqlDataReader dr)
        {
            // True means only that the reader was created, not that any row exists. Rows come
            // ordered by guid with deleted cameras excluded, and the caller owns and closes the
            // reader.
            bool flg = false;

            string sql =
                "SELECT camera_id, guid, mac_address, ip_address, port, camera_user, camera_password " +
                "FROM camera_info " +
                "WHERE delete_flg = 0 " +
                "ORDER BY guid ASC"
                ;

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                dr = cmd.ExecuteReader();
                flg = true;
            }
            catch (Exception ex1)
            {
                Console.WriteLine(ex1.Message);
            }

            return flg;
        }
        #endregion
        #region カメラID取得
        /// <summary>
        // 情報取得
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="mac"></param>
        /// <param name="cid"></param>
        /// <returns></returns>
        public bool cameraInfoIdGetByMac(NpgsqlConnection conn, String mac, ref Int64 cid)
        {
            // Takes the camera_id of the first active row whose mac_address matches. A null mac is
            // bound as an empty string.
            bool flg = false;
            NpgsqlDataReader dr1 = null;               // close 
            string sql =
                "SELECT camera_id " +
                "FROM camera_info " +
                "WHERE delete_flg=0 " +
                "AND mac_address=@mac;"
                ;

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@mac", mac ?? string.Empty);
                dr1 = cmd.ExecuteReader();
                // The Read result is not checked. When no row matches, GetInt64 throws, the
                // message box shows the error, and false is returned with cid unchanged.
                dr1.Read();
                cid = dr1.GetInt64(0);
                flg = true;
            }
            catch (Exception ex1)
            {
                MessageBox.Show(ex1.Message);
            }
            finally
            {
                // Closes only the reader; the caller's connection stays open for further commands.
                if (dr1 != null)
                {
                    dr1.Close();
                }
            }

            return flg;
        }
        #endregion

        #region 情報取得
        /// <summary>
        // 情報取得
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="dr"></param>
        /// <returns></returns>
        public bool cameraInfoGetByCid(NpgsqlConnection conn, Int64 cid, ref NpgsqlDataReader dr)
        {
            // Filters on camera_info_id, with cid written into the SQL text. For example, cid 12
            // ends the statement with "AND camera_info_id=12;".
            bool flg = false;
            string sql =
                "SELECT camera_id, guid, mac_address, ip_address, port, camera_user, camera_password " +
                "FROM camera_info " +
                "WHERE delete_flg = 0 " +
                "AND camera_info_id=" + string.Format("{0}", cid )+ ";";

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                dr = cmd.ExecuteReader();
                flg = true;
            }
            catch (Exception ex1)
            {
                Console.WriteLine(ex1.Message);
            }

            return flg;
        }
        #endregion
        #region 更新
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="ipa"></param>
        /// <param name="port"></param>
        /// <param name="user"></param>
        /// <param name="pswd"></param>
        /// <param name="mac"></param>
        /// <param name="guid"></param>
        /// <param name="cid"></param>
        /// <returns></returns>
        public bool cameraInfoUpdate(NpgsqlConnection conn, string ipa, string port, string user, string pswd, string mac, string guid, Int64 cid)
        {
            // The converted time is quoted straight into the SQL, and cid is appended as text. The
            // six user-supplied values are bound as parameters, with null turned into an empty
            // string. update_user is always written as 'system'.
            DateTime dtime = DateTime.Now;      // DB入力時刻
            string datetime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dtime);

            // The WHERE clause has no delete_flg condition, so a logically deleted row is updated
            // as well.
            string sql =
                "UPDATE camera_info " +
                "SET guid = @guid, " +
                "mac_address = @mac, " +
                "ip_address = @ipa, " +
                "port = @port, " +
                "camera_user = @user, " +
                "camera_password = @pswd," +
                "update_user = 'system'," +
                "update_datetime = '" + datetime + "' " +  
                "where camera_info_id= " + Convert.ToString(cid) + ";";
            return cameraInfoUpdateCommon(conn, sql,
                new NpgsqlParameter("@guid", guid ?? string.Empty),
                new NpgsqlParameter("@mac", mac ?? string.Empty),
                new NpgsqlParameter("@ipa", ipa ?? string.Empty),
                new NpgsqlParameter("@port", port ?? string.Empty),
                new NpgsqlParameter("@user", user ?? string.Empty),
                new NpgsqlParameter("@pswd", pswd ?? string.Empty));
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="sql"></param>
        /// <param name="prms"></param>
        /// <returns></returns>
        private bool cameraInfoUpdateCommon(NpgsqlConnection conn, string sql, params NpgsqlParameter[] prms)
        {
            // Returns true whenever ExecuteNonQuery raises no exception, even if no row matched,
            // because the affected count is not examined. Failures appear in an error dialog.
            bool flgUpdate = false;

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                cmd.Parameters.AddRange(prms);
                cmd.ExecuteNonQuery();
                flgUpdate = true;
            }
            catch (Exception ex1)
            {
                MessageBox.Show("Database Update Error !!" + Environment.NewLine + ex1.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return flgUpdate;
        }
        #endregion
        #region 論理削除
        /// <summary>
        /// 論理削除
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="cid"></param>
        /// <returns></returns>
        public bool cameraInfoDelete(NpgsqlConnection conn, Int64 cid)
        {
            // Marks one camera as deleted. The extra "delete_flg = 0" leaves an already deleted
            // row untouched, so it keeps its earlier update_datetime. For example, cid 3 gives
            // "...WHERE camera_info_id=3 AND delete_flg = 0;".
            DateTime dtime = DateTime.Now;      // DB入力時刻
            string datetime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dtime);

            string sql = String.Empty;
            sql = "UPDATE  camera_info SET delete_flg = 1, update_datetime = '" + datetime + "' ";
            sql = sql + "WHERE camera_info_id=" + cid.ToString() + " AND delete_flg = 0";          // カメラID指定
            sql += ";";

            return cameraInfoDeleteCommon(conn, sql);
        }
        // 削除処理
        private bool cameraInfoDeleteCommon(NpgsqlConnection conn, string sql)
        {
            // True also when zero rows changed, since the affected count is ignored.
            bool flg = false;

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                cmd.ExecuteNonQuery();
                flg = true;
            }
            catch (Exception ex1)
            {
                MessageBox.Show("Database Delete Error !!" + Environment.NewLine + ex1.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return flg;
        }
        #endregion

        #region 論理削除
        /// <summary>
        /// 関連テーブルの論理削除
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="aid"></param>
        /// <returns></returns>
        public bool serverLinkedCameraInfoDelete(NpgsqlConnection conn, Int64 aid)
        {
            // Marks every active link row of one monitoring entry, so all cameras tied to that aid
            // are unlinked at once.
            DateTime dtime = DateTime.Now;      // DB入力時刻
            string datetime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dtime);

            string sql = String.Empty;
            sql = "UPDATE  server_linked_camera_info SET delete_flg = 1, update_datetime = '" + datetime + "' ";
            sql = sql + "WHERE alive_monitoring_info_id=" + aid.ToString() + " AND delete_flg = 0";          // カメラID指定
            sql += ";";

            return serverLinkedCameraInfoDeleteCommon(conn, sql);
        }
        /// <summary>
        /// カメラの論理削除
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="cid"></param>
        /// <returns></returns>
        public bool serverLinkedCameraInfoDeleteByCamera(NpgsqlConnection conn, Int64 cid)
        {
            // Marks the active link rows of one camera, across all monitoring entries that
            // reference it.
            DateTime dtime = DateTime.Now;      // DB入力時刻
            string datetime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dtime);

            string sql = String.Empty;
            sql = "UPDATE  server_linked_camera_info SET delete_flg = 1, update_datetime = '" + datetime + "' ";
            sql = sql + "WHERE camera_info_id=" + cid.ToString() + " AND delete_flg = 0";          // カメラID指定
            sql += ";";

            return serverLinkedCameraInfoDeleteCommon(conn, sql);
        }
        // 削除処理
        private bool serverLinkedCameraInfoDeleteCommon(NpgsqlConnection conn, string sql)
        {
            // The error dialog shows the failing SQL text above the exception message.
            bool flg = false;

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                cmd.ExecuteNonQuery();
                flg = true;
            }
            catch (Exception ex1)
            {
                MessageBox.Show(sql + Environment.NewLine + ex1.Message);
            }

            return flg;
        }
        #endregion
        #region 管理対象のカメラを取得
        /// <summary>
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="aid"></param>
        /// <param name="dr"></param>
        /// <returns></returns>
        public bool serverLinkeCameraInfoGet(NpgsqlConnection conn, Int64 aid, ref NpgsqlDataReader dr)
        {
            // Hands back an open reader of camera_info_id values for the active links of
            // monitoring entry aid. The caller reads it and closes it.
            bool flg = false;

            string sql =
                "SELECT camera_info_id from  server_linked_camera_info ";
            sql = sql + "WHERE alive_monitoring_info_id=" + aid.ToString() + " AND delete_flg = 0";          // カメラID指定
            sql += ";";

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                dr = cmd.ExecuteReader();
                flg = true;
            }
            catch (Exception ex1)
            {
                Console.WriteLine("serverLinkeCameraInfoGet: " + ex1.Message);
            }

            return flg;
        }
        #endregion

        #region カメラ情報テーブル削除
        /// <summary>
        /// カメラ情報テーブル削除
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public bool DeleteDb(string dbName)
        {
            // Chooses the host by database name as the other table deletions do, then empties
            // camera_info. For BRK it first empties server_linked_camera_info as well.
            bool flg = false;
            logWrite(" -camera_info Delete start");
            NpgsqlConnection conn = null;
            String ipa = Settings.Default.FACE_IP;
            if (dbName == "BRK")
            {
                ipa = Settings.Default.BROKER_IP;
            }
            if (DbConnect.Instance.ConnectPostgre(ipa, dbName, ref conn) == true)
            {
                try
                {
                    //////データベース削除////
                    if(dbName == "BRK")
                    {
                        // Runs before the camera_info TRUNCATE. If it throws, camera_info is left
                        // as it was and false is returned.
                        NpgsqlCommand cmd2 = new NpgsqlCommand(DB_DELETE_CAM_SQL2, conn);
                        cmd2.ExecuteNonQuery(); // 削除
                    }
                    NpgsqlCommand cmd = new NpgsqlCommand(DB_DELETE_CAM_SQL1, conn);
                    cmd.ExecuteNonQuery(); // 削除
                    logWrite(" -camera_info Delete success");
                    // Reached only after every TRUNCATE for this database succeeded.
                    flg = true;
                }
                catch (Exception ex1)
                {
                    logWrite(" -camera_info Delete failed: " +ex1.Message);
                }
                finally
                {
                    // Releases the connection after both success and failure.
                    DbConnect.Instance.ClosePostgre(conn);
                }
            }
            else
            {
                logWrite(" -camera_info Delete failed: connect");
            }

            return flg;
        }
        #endregion

        #region ログ書き込み関数
        /// <summary>
        /// ログ書き込み関数
        /// </summary>
        /// <param name="msg">メッセージ</param>
        private void logWrite(string msg)
        {
            LogWrite.Instance.LogWriteData(msg);
        }
        #endregion

    }
}
