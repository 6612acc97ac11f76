/*
 * Reads and updates the mddb_info table. The two getters run on the caller's connection and hand
 * back an open reader of config_file_path and mddb_path; the V3 form keeps only rows whose
 * mddb_kind equals the MDDB_KIND setting. UpdateTopmemID opens its own local MM connection through
 * DbConnect, writes to_data_id_mem and closes the connection in a finally block. One lazily
 * created instance exposes these, and every step is logged through LogWrite.
 */
using System;
using Npgsql;
using TELRARA900UtilityTool.Properties;           // アプリケーション固有の定義を参照できるようにする

namespace TELRARA900UtilityTool.Utility
{
    class DbMddbInfo
    {
        #region 定義
        //*****************************************************************************
        // 定義
        //*****************************************************************************
        private const string DB_CONFIGFILE_SQL  = "SELECT config_file_path,mddb_path FROM mddb_info;";
        private const string DB_CONFIGFILE_V3_SQL = "SELECT config_file_path,mddb_path FROM mddb_info where mddb_kind=";
        private const string DB_TOPIDMEMUP_SQL = "UPDATE mddb_info SET to_data_id_mem =";
        #endregion
        public static DbMddbInfo Instance
        {
            // Creates the object on first read and returns that same object on every later read.
            get
            {
                if (instance == null)
                {
                    instance = new DbMddbInfo();
                }
                return instance;
            }
        }
        private static DbMddbInfo instance;

        public bool ConfigFilePathGetV3(NpgsqlConnection conn, ref NpgsqlDataReader dr)
        {
            bool flg = false;

            // Becomes "SELECT config_file_path,mddb_path FROM mddb_info where
            // mddb_kind=@mddb_kind", with the kind bound as a parameter.
            string sql = DB_CONFIGFILE_V3_SQL + "@mddb_kind";

            logWrite(" -config_file_path Get Start(V3)");

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                // A null setting is bound as an empty string.
                cmd.Parameters.AddWithValue("@mddb_kind", Settings.Default.MDDB_KIND ?? string.Empty);
                dr = cmd.ExecuteReader();
                logWrite(" -config_file_path Get success(V3)");
                // True means only that the reader was created. The caller reads the rows and
                // closes dr before using the connection again.
                flg = true;
            }
            catch (Exception ex1)
            {
                logWrite(" -config_file_path Get failed(V3): " + sql + " ... "+ ex1.Message);
            }

            return flg;
        }

        /// <summary>
        /// Returns every row, whatever its kind.
        /// </summary>
        public bool ConfigFilePathGet(NpgsqlConnection conn, ref NpgsqlDataReader dr)
        {
            bool flg = false;

            logWrite(" -config_file_path Get Start");
            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(DB_CONFIGFILE_SQL, conn);
                dr = cmd.ExecuteReader();
                logWrite(" -config_file_path Get success");
                flg = true;
            }
            catch (Exception ex1)
            {
                logWrite(" -config_file_path Get failed: " + DB_CONFIGFILE_SQL + " ... " + ex1.Message);
            }

            return flg;
        }

        /// <summary>
        /// Sets to_data_id_mem on every row whose config_file_path equals cfgname; both values are
        /// bound as parameters. It returns nothing, so a connect failure or a match of zero rows
        /// shows only in the log and console.
        /// </summary>
        public void UpdateTopmemID(string cfgname, string topmemid)
        {
            logWrite(" -Update 'Top Memory ID' Start");
            NpgsqlConnection conn = null;
            if (DbConnect.Instance.ConnectPostgre("MM", ref conn) == true)
            {
                //データベース更新
                try
                {
                    string sql = DB_TOPIDMEMUP_SQL + "@topmemid" +
                                        " where config_file_path= @cfgname" +
                                        ";";
                    NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                    cmd.Parameters.AddWithValue("@topmemid", topmemid ?? string.Empty);
                    cmd.Parameters.AddWithValue("@cfgname", cfgname ?? string.Empty);
                    // The affected count is only printed to the console and does not decide
                    // success.
                    int nCount = cmd.ExecuteNonQuery();
                    Console.WriteLine("It was changed {0} lines in table camera_info", nCount);
                    logWrite(" -Update 'Top Memory ID' Success: " + topmemid);
                }
                catch (Exception ex1)
                {
                    logWrite(" -Update 'Top Memory ID' failed: " + ex1.Message);
                }
                finally
                {
                    // Releases the connection after both success and failure.
                    DbConnect.Instance.ClosePostgre(conn);
                }
            }
        }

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
