/*
 * Maintains server_linked_camera_info, the rows tying a camera_info_id to an
 * alive_monitoring_info_id, on a connection the caller supplies and keeps open. The methods add a
 * live link, soft-delete links, or repoint them to another server. Each one stamps a UTC time from
 * DtimeConvert with 'system' as the user. Errors return false with the message in emsg. The delete
 * and update methods select rows by camera alone.
 */
using Npgsql;
using System;
using TELRARA900UtilityTool.Utility;

namespace CydeRio.Utilities.DataBaseUnit
{
    class DbCameraInfoLink
    {
        private static DbCameraInfoLink instance = null;

        public static DbCameraInfoLink Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DbCameraInfoLink();
                }
                return instance;
            }
        }

        /// <summary>
        /// Does not check for an existing live link, so a second insert for the same camera leaves
        /// two live links. cameraInfoGet then reports the larger server id.
        /// </summary>
        public bool cameraInfoLinkInsert(NpgsqlConnection conn,
                                            Int64 aid,
                                            Int64 cid,
                                            ref string emsg)
        {
            bool isSuccess = false;

            try
            {
                // sqlタイムポイント
                DateTime dt = System.DateTime.Now;
                // DB登録情報時刻変換
                string convUtcTime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

                string strSql = " INSERT INTO server_linked_camera_info (alive_monitoring_info_id, camera_info_id, delete_flg, ";
                strSql += "create_user, create_datetime, update_user, update_datetime)  ";
                strSql += "VALUES(" + Convert.ToString(aid) + ", " + Convert.ToString(cid) + ", "
                    + 0 + ", "
                    + "'system', " + "'" + convUtcTime + "', "
                    + "'system', " + "'" + convUtcTime + "') "
                    + ";";

                // insert実施
                NpgsqlCommand com = new NpgsqlCommand(strSql, conn);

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
        /// Rows are chosen by camera only, so every live link of cid is marked deleted whatever
        /// server it points to. The true result does not tell whether any row changed.
        /// </summary>
        public bool cameraInfoLinkDelete(NpgsqlConnection conn,
                                            Int64 aid,
                                            Int64 cid,
                                            ref string emsg)
        {
            bool isSuccess = false;

            try
            {
                // sqlタイムポイント
                DateTime dt = System.DateTime.Now;
                // DB登録情報時刻変換
                string convUtcTime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

                string strSql = "UPDATE  server_linked_camera_info SET delete_flg=1, update_user='system', ";
                strSql += "update_datetime='" + convUtcTime + "' ";
                strSql += " WHERE camera_info_id = " + cid.ToString()
                    + " AND delete_flg = 0;";

                // delete実施
                NpgsqlCommand com = new NpgsqlCommand(strSql, conn);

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
        /// Moves every live link of camera cid to server aid. A camera with no live link is left
        /// without one and the method still returns true, because no row is created here.
        /// </summary>
        public bool cameraInfoLinkUpdate(NpgsqlConnection conn,
            Int64 aid, Int64 cid, ref string emsg)
        {
            bool isSuccess = false;

            try {
                // sqlタイムポイント
                DateTime dt = System.DateTime.Now;
                // DB登録情報時刻変換
                string convUtcTime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

                string strSql = "UPDATE  server_linked_camera_info SET alive_monitoring_info_id=" + aid.ToString() + ", update_user='system', ";
                strSql += "update_datetime='" + convUtcTime + "' ";
                strSql += " WHERE camera_info_id = " + cid.ToString()
                    + " AND delete_flg = 0;";

                // update実施
                NpgsqlCommand com = new NpgsqlCommand(strSql, conn);

                com.ExecuteNonQuery();

                isSuccess = true;
            } catch(Exception ex)
            {
                emsg = ex.Message;
            }

            return isSuccess;
        }
    }
}
