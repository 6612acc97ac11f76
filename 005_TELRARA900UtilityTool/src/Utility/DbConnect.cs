/*
 * Builds Npgsql connection strings for the OMM, MM and BRK databases and opens connections,
 * through one lazily created instance. The overloads all lead to the four-argument ConnectPostgre:
 * the name-only form uses the local host, and the host-and-name form takes its connect timeout
 * from the DBCONTO setting. The command timeout always comes from DBCMDTO. Callers pass the opened
 * connection on to their commands and end it with ClosePostgre.
 */
using System;
using Npgsql;

using TELRARA900UtilityTool.Properties;           // アプリケーション固有の定義を参照できるようにする

namespace TELRARA900UtilityTool.Utility
{
    class DbConnect
    {
        #region 定義
        //*****************************************************************************
        // 定義
        //*****************************************************************************

        private const string DB_CONNECT_SERVER = "Server=";
        private const string DB_LOCAL_SERVER = "127.0.0.1";
        private const string DB_CONNECT_PORT = "Port=";
        private const string DB_LOCAL_PORT = "5432";
        private const string BRK_CONNECT_SQL = "User Id=BRK_USER;Password=BRK_USER_PASS;Database=BRK;CommandTimeOut=";
        private const string MM_CONNECT_SQL = "User Id=MM_USER;Password=MM_USER_PASS;Database=MM;CommandTimeOut=";
        private const string OMM_CONNECT_SQL = "User Id=OMM_USER;Password=OMM_USER_PASS;Database=OMM;CommandTimeOut=";

        #endregion
        /// <summary>
        /// Holds the host from the most recent ConnectPostgre call. Because the instance is shared,
        /// every caller overwrites it; it is only used to build the next connection string.
        /// </summary>
        private string strServerIpAddress = DB_LOCAL_SERVER;

        // シングルトン
        private static DbConnect instance;
        /// <summary>
        /// シングルトン
        /// </summary>
        /// 
        #region コンストラクタ
        // インスタンス
        public static DbConnect Instance
        {
            // Creates the object on first read and returns that same object on every later read.
            get
            {
                if (instance == null)
                {
                    instance = new DbConnect();
                }
                return instance;
            }
        }

        #endregion

        #region PostgreSQL接続
        /// <summary>
        /// PostgreSQL接続
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        ///
        public bool ConnectPostgre(string ipa, string dbname, ref NpgsqlConnection conn)
        {
            // Uses the connect timeout from application settings.
            return ConnectPostgre(ipa, dbname, Settings.Default.DBCONTO, ref conn);
        }

        public bool ConnectPostgre(String ipa, string dbname, string tout, ref NpgsqlConnection conn)
        {
            // Only the exact, case-sensitive names OMM, MM and BRK are accepted. Any other name
            // returns false before conn is assigned.
            bool flg = false;
            strServerIpAddress = ipa;

            // 接続用文字列
            string connstring = DB_CONNECT_SERVER + strServerIpAddress + ";Port=5432;";

            // 引数DB名の判定
            if (dbname == "OMM")
            {
                // OMM DB接続用文字列
                connstring += OMM_CONNECT_SQL + Settings.Default.DBCMDTO + ";TimeOut=" + tout + ";";
            }
            else if (dbname == "MM")
            {
                // MM DB接続用文字列
                connstring += MM_CONNECT_SQL + Settings.Default.DBCMDTO + ";TimeOut=" + tout + ";";
            }
            else if (dbname == "BRK")
            {
                // BRK DB接続用文字列
                connstring += BRK_CONNECT_SQL + Settings.Default.DBCMDTO + ";TimeOut=" + tout + ";";
            }
            else
            {
                // DBがない
                return flg;
            }

            // The full string has the shape "Server=<ipa>;Port=5432;<user
            // part>;Database=MM;CommandTimeOut=<DBCMDTO>;TimeOut=<tout>;". For example, tout "5"
            // gives a 5-second connect timeout.
            try
            {
                // conn is assigned before Open. If Open fails, the caller therefore holds an
                // unopened connection object, false is returned, and the exception is discarded.
                conn = new NpgsqlConnection(connstring);
                conn.Open();
                flg = true;
            }
            catch (Exception)
            {
            }

            return flg;
        }
        public bool ConnectPostgre(string dbname, ref NpgsqlConnection conn)
        {
            // Shorthand for the local host with the default timeout.
            return ConnectPostgre(DB_LOCAL_SERVER, dbname, ref conn);
        }

        #endregion

        #region PostgreSQL切断
        /// <summary>
        /// PostgreSQL切断
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public bool ClosePostgre(NpgsqlConnection conn)
        {
            bool flg = false;

            try
            {
                // Every exception is swallowed, including the one raised when conn is null, so
                // closing never throws to the caller.
                conn.Close();
            }
            catch (Exception)
            {
            }

            return flg;
        }
        #endregion


    }
}
