/*
 * Maintains camera_info rows on a connection the caller supplies and keeps open. It offers
 * inserting a camera, updating its connection fields, and reading every live camera together with
 * the server it is linked to. Errors never throw: each method returns false and stores the
 * exception message in emsg, which is left untouched on success. The insert runs three statements
 * on that one connection without its own transaction: insert, look up the new row by MAC address,
 * then copy its generated id into camera_id.
 */
using Npgsql;
using System;
using TELRARA900UtilityTool.Utility;

namespace CydeRio.Utilities.DataBaseUnit
{
    class DbCameraInfo
    {
        private static DbCameraInfo instance = null;

        public static DbCameraInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DbCameraInfo();
                }
                return instance;
            }
        }

        /// <summary>
        /// dummyId is only a placeholder camera_id. On success it is replaced by the row's own
        /// camera_info_id, which is also returned in camId. If any step fails, camId keeps the
        /// caller's value.
        /// </summary>
        public bool cameraInfoInsert(NpgsqlConnection conn,
                                            long dummyId,
                                            string guid,
                                            string camMac,
                                            string camIp,
                                            string camPort,
                                            string camUser,
                                            string camPswd,
                                            ref long camId,
                                            ref string emsg)
        {
            bool isSuccess = false;

            try
            {
                // sqlタイムポイント
                DateTime dt = System.DateTime.Now;
                // DB登録情報時刻変換
                string convUtcTime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

                string strSql = "INSERT INTO camera_info (camera_id, guid, mac_address, ip_address, port, camera_user, camera_password, delete_flg, create_user, create_datetime, update_user, update_datetime) ";
                strSql += "VALUES( ";
                strSql += "'" + dummyId + "',"
                        + "@guid,"
                        + "@mac,"
                        + "@ip,"
                        + "@port,"
                        + "@user,"
                        + "@pswd,"
                        + 0 + ","
                        +"'system',"
                        + "'" + convUtcTime + "',"
                        + "'system',"
                        + "'" + convUtcTime + "');";
                // insert実施
                NpgsqlCommand com = new NpgsqlCommand(strSql, conn);
                // Null arguments are stored as empty strings, here and in the update below.
                com.Parameters.AddWithValue("@guid", guid ?? string.Empty);
                com.Parameters.AddWithValue("@mac", camMac ?? string.Empty);
                com.Parameters.AddWithValue("@ip", camIp ?? string.Empty);
                com.Parameters.AddWithValue("@port", camPort ?? string.Empty);
                com.Parameters.AddWithValue("@user", camUser ?? string.Empty);
                com.Parameters.AddWithValue("@pswd", camPswd ?? string.Empty);
                com.ExecuteNonQuery();

                // 該当レコードを検索
                string sql = "SELECT camera_info_id FROM camera_info WHERE mac_address = @mac AND delete_flg = 0 ORDER BY create_datetime DESC Limit 1;";
                // Picks the newest live row with this MAC by create_datetime, taken as the row
                // just inserted. If nothing is found the loop never runs and false is returned,
                // but the inserted row stays with its placeholder id.
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@mac", camMac ?? string.Empty);
                NpgsqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // 取得したIDを設定
                    camId = (long)dr.GetValue(0);

                    // 取得したIDでカメラIDを更新
                    string updateSql = "UPDATE camera_info SET camera_id = '" + camId 
                                            + "' WHERE camera_info_id= '" + camId + "';";

                    // The reader must be closed before the UPDATE can run on the same connection,
                    // and the break stops Read from being called on the closed reader. Example:
                    // new camera_info_id 42 gives camera_id '42'.
                    dr.Close();
                    NpgsqlCommand upCmd = new NpgsqlCommand(updateSql, conn);
                    upCmd.ExecuteNonQuery();
                    isSuccess = true;
                    break;
                }
            }
            catch (Exception ex)
            {
                emsg = ex.Message;
            }

            return isSuccess;
        }

        /// <summary>
        /// Updates only the live row whose camera_info_id is camId, leaving camera_id as it is. An
        /// unknown or deleted id changes nothing yet still returns true, because the affected-row
        /// count is not checked.
        /// </summary>
        public bool cameraInfoUpdate(NpgsqlConnection conn,
                                            long camId,
                                            string guid,
                                            string camMac,
                                            string camIp,
                                            string camPort,
                                            string camUser,
                                            string camPswd,
                                            ref string emsg)
        {
            bool isSuccess = false;
            try
            {
                // sqlタイムポイント
                DateTime dt = System.DateTime.Now;
                // DB登録情報時刻変換
                string convUtcTime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

                string strSql = "UPDATE camera_info SET guid=@guid, "
                                                        + "mac_address=@mac,"
                                                        + "ip_address=@ip, "
                                                        + "port=@port, "
                                                        + "camera_user=@user, "
                                                        + "camera_password=@pswd, "
                                                        + "update_user='system', "
                                                        + "update_datetime='" + convUtcTime + "' ";
                strSql += "WHERE camera_info_id=" + camId.ToString()
                            + " AND delete_flg=0;";

                // update実施
                NpgsqlCommand com = new NpgsqlCommand(strSql, conn);
                com.Parameters.AddWithValue("@guid", guid ?? string.Empty);
                com.Parameters.AddWithValue("@mac", camMac ?? string.Empty);
                com.Parameters.AddWithValue("@ip", camIp ?? string.Empty);
                com.Parameters.AddWithValue("@port", camPort ?? string.Empty);
                com.Parameters.AddWithValue("@user", camUser ?? string.Empty);
                com.Parameters.AddWithValue("@pswd", camPswd ?? string.Empty);
                com.ExecuteNonQuery();

                isSuccess = true;
            }
            catch (Exception ex)
            {
                emsg = ex.Message;
            }

            return isSuccess;
        }

        /// <summary>
        /// Reads the non-deleted cameras, each with the alive_monitoring_info_id of the server it is
        /// linked to in server_linked_camera_info (-1 when none), ordered by GUID. Callers read the
        /// columns by position in the order listed here and close the reader.
        /// </summary>
        public bool cameraInfoGet(NpgsqlConnection conn, ref NpgsqlDataReader dr, ref string emsg)
        {
            bool ret = false;
            // MAX reduces several live links to one server id; for example, links to servers 3 and
            // 7 give 7. COALESCE turns "no live link" into -1.
            string sql = "SELECT c.camera_info_id, c.guid, c.mac_address, c.ip_address, c.port, c.camera_user, c.camera_password, "
                       + "COALESCE((SELECT MAX(s.alive_monitoring_info_id) FROM server_linked_camera_info s "
                       + "WHERE s.camera_info_id = c.camera_info_id AND s.delete_flg = 0), -1) "
                       + "FROM camera_info c WHERE c.delete_flg = 0 ORDER BY c.guid ASC;";
            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                dr = cmd.ExecuteReader();
                ret = true;
            }
            catch (Exception ex)
            {
                // The table-name prefix tells this failure apart in a combined message.
                emsg = "camera_info: " + ex.Message;
            }
            return ret;
        }
    }
}
