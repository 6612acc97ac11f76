/*
 * Removes rows from face_md_data_related_info in the local MM database. DeleteDbByID turns two
 * detect_id values into their mddb_id values and deletes the rows outside that mddb_id range.
 * DeleteDb removes every row. Each method opens its own connection through DbConnect, closes it in
 * a finally block and logs through LogWrite. One lazily created instance exposes them.
 */
using System;
using System.Text;
using System.Data;
using Npgsql;
using TELRARA900UtilityTool.Properties;           // アプリケーション固有の定義を参照できるようにする

namespace TELRARA900UtilityTool.Utility
{
    class DbFaceMdData
    {
        #region 定義
        //*****************************************************************************
        // 定義
        //*****************************************************************************
        private const string DB_MDDBID_SQL = "SELECT mddb_id FROM face_md_data_related_info ";
        /// <summary>
        /// Used alone, this DELETE has no WHERE clause and removes every row; DeleteDbByID adds the
        /// two range fragments below.
        /// </summary>
        private const string DB_DELETE_SQL = "DELETE FROM face_md_data_related_info ";
        private const string DB_SELDETID_EQU = " WHERE detect_id = ";
        private const string DB_SELMDDBID_LT = " WHERE mddb_id < ";
        private const string DB_SELMDDBID_GT = " OR mddb_id > ";

        private const string DB_ALLDELETE_SQL = "TRUNCATE face_md_data_related_info";
        #endregion
        public static DbFaceMdData Instance
        {
            // Creates the object on first read and returns that same object on every later read.
            get
            {
                if (instance == null)
                {
                    instance = new DbFaceMdData();
                }
                return instance;
            }
        }
        private static DbFaceMdData instance;

        /// <summary>
        /// 局所削除
        /// </summary>
        /// <param name="topId"></param>
        /// <param name="lastId"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool DeleteDbByID(string topId, string lastId)
        {
            // Keeps only the rows whose mddb_id lies from the top id's value through the last id's
            // value, inclusive. For example, if top maps to 100 and last to 250, rows 100 to 250
            // stay and all others are deleted.
            bool flg = false;
            logWrite(" -face_md_data_relate_info Delete start");
            NpgsqlConnection conn = null;
            if (DbConnect.Instance.ConnectPostgre("MM", ref conn) == true)
            {
                //***MDDB ID取得***
                String mddbID_Top = string.Empty;
                String mddbID_Last = string.Empty;
                try
                {
                    //先頭IDからMDDB IDを取得
                    string select_mddb_id_sql = DB_MDDBID_SQL + DB_SELDETID_EQU + "@detect_id;";

                    NpgsqlCommand sel_cmd = new NpgsqlCommand(select_mddb_id_sql, conn);
                    // A null id is bound as an empty string.
                    sel_cmd.Parameters.AddWithValue("@detect_id", topId ?? string.Empty);
                    NpgsqlDataReader dr = sel_cmd.ExecuteReader();
                    // The Read result is not checked. An unknown detect_id makes GetString throw,
                    // the catch logs the failure, nothing is deleted, and false is returned.
                    dr.Read();
                    mddbID_Top = dr.GetString(0);     // MDDB ID

                    logWrite("      MDDB ID Top [" + mddbID_Top + "]");
                    // Closed before the second lookup because the connection runs one reader at a
                    // time.
                    dr.Close();

                    //翌款IDからMDDB IDを取得
                    select_mddb_id_sql = DB_MDDBID_SQL + DB_SELDETID_EQU + "@detect_id;";
                    sel_cmd = new NpgsqlCommand(select_mddb_id_sql, conn);
                    sel_cmd.Parameters.AddWithValue("@detect_id", lastId ?? string.Empty);
                    dr = sel_cmd.ExecuteReader();
                    dr.Read();
                    mddbID_Last = dr.GetString(0);     // MDDB ID
                    logWrite(" -            Last[" + mddbID_Last + "]");
                    dr.Close();

                    // The statement becomes "DELETE FROM ... WHERE mddb_id < @mddb_top OR mddb_id
                    // > @mddb_last;". If the top value is greater than the last value, every row
                    // satisfies one side, so every row is deleted.
                    string delete_sql = DB_DELETE_SQL + DB_SELMDDBID_LT + "@mddb_top" + DB_SELMDDBID_GT + "@mddb_last;";

                    NpgsqlCommand cmd = new NpgsqlCommand(delete_sql, conn);
                    cmd.Parameters.AddWithValue("@mddb_top", mddbID_Top);
                    cmd.Parameters.AddWithValue("@mddb_last", mddbID_Last);
                    int nDelcount = cmd.ExecuteNonQuery(); // 削除

                    // A delete of zero rows is logged differently but still counts as success.
                    if (nDelcount != 0)
                    {
                        logWrite(" -face_md_data_related_info Delete success");
                    }
                    else
                    {
                        logWrite(" -face_md_data_related_info Non Delete");
                    }
                    flg = true;
                }
                catch (Exception ex1)
                {
                    logWrite(" -face_md_data_relate_info Delete failed");
                    // Logs whichever MDDB ids were found before the failure; an id not yet read
                    // appears as empty.
                    logWrite("      MDDB ID top(" + mddbID_Top + ") --> last(" + mddbID_Last + ") :" + ex1.Message);
                }
                finally
                {
                    DbConnect.Instance.ClosePostgre(conn);
                }
            }
            else
            {
                logWrite(" -regist_work Delete failed: connect");
            }

            return flg;
        }

        #region 全削除
        /// <summary>
        /// 全削除
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool DeleteDb(ref String emsg)
        {
            // emsg is cleared on success and set on either kind of failure, so the caller always
            // gets a current message.
            bool flg = false;
            logWrite(" -face_md_data_related_info All Delete start");
            NpgsqlConnection conn = null;
            if (DbConnect.Instance.ConnectPostgre("MM", ref conn) == true)
            {
                try
                {
                    //データベース削除
                    NpgsqlCommand cmd = new NpgsqlCommand(DB_DELETE_SQL, conn);
                    cmd.ExecuteNonQuery(); // 削除
                    flg = true;
                    emsg = String.Empty;
                    logWrite(" -face_md_data_related_info All Delete success");
                }
                catch (Exception ex1)
                {
                    emsg = "Failed: Delete face_md_data_related_info " + ex1.Message; 
                    logWrite(" -face_md_data_related_info All Delete failed: " + ex1.Message);
                }
                finally
                {
                    // Releases the connection after both success and failure.
                    DbConnect.Instance.ClosePostgre(conn);
                }
            }
            else
            {
                emsg = "Failed: Connect face_md_data_related_info";
                logWrite(" -face_md_data_related_info Delete failed: connect");
            }

            return flg;
        }
        #endregion

        /// <summary>
        /// ログ書き込み関数
        /// </summary>
        /// <param name="msg">メッセージ</param>
        private void logWrite(string msg)
        {
            LogWrite.Instance.LogWriteData(msg);
        }
    }
}
