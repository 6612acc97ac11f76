/*
 * Builds an Npgsql connection string for one of three named databases (OMM, MM or BRK) on a given
 * host at port 5432, opens the connection, and hands it to the caller, who owns it until
 * ClosePostgre. The command timeout comes from the DBCMDTO setting. The short-time variant also
 * sets a connect timeout from DBCONTO. One shared instance serves all callers, and its only field
 * is overwritten by each connect call.
 */
using System;
using System.Diagnostics;
using Npgsql;

namespace CydeRio.Utilities.DataBaseUnit
{
    class DbConnect
    {
        private const string DB_CONNECT_SERVER = "Server=";
        private const string DB_LOCAL_SERVER = "127.0.0.1";
        /// <summary>
        /// Holds the host of the most recent connect call. Each ConnectPostgre assigns it before
        /// building the string.
        /// </summary>
        private string strServerIpAddress = DB_LOCAL_SERVER;
        private const string DB_CONNECT_PORT = "Port=";
        private const string DB_LOCAL_PORT = "5432";
        private const string BRK_CONNECT_SQL = "User Id=BRK_USER;Password=BRK_USER_PASS;"
                                                + "Database=BRK;CommandTimeOut=";
        private const string MM_CONNECT_SQL = "User Id=MM_USER;Password=MM_USER_PASS;"
                                                + "Database=MM;CommandTimeOut=";
        private const string OMM_CONNECT_SQL = "User Id=OMM_USER;Password=OMM_USER_PASS;"
                                                + "Database=OMM;CommandTimeOut=";
        private const string CONNECT_TIMEOUT_SQL = "TimeOut=";

        private static DbConnect instance = null;
        public static DbConnect Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DbConnect();
                }
                return instance;
            }
        }

        /// <summary>
        /// dbname must equal "OMM", "MM" or "BRK" exactly, with matching case. Any other value
        /// returns false before any connect attempt and leaves conn unchanged. Example: host h with
        /// "BRK" gives "Server=h;Port=5432;" followed by the BRK user, database and
        /// CommandTimeOut=DBCMDTO.
        /// </summary>
        public bool ConnectPostgre(string dbIpa, string dbname, ref NpgsqlConnection conn)
        {
            bool ret = false;
            string conArgs = "";
            strServerIpAddress = dbIpa;

            conArgs = DB_CONNECT_SERVER + strServerIpAddress + ";Port=5432;";

            if (dbname == "OMM")
            {
                conArgs += OMM_CONNECT_SQL + Properties.Settings.Default.DBCMDTO + ";";
            }
            else if (dbname == "MM")
            {
                conArgs += MM_CONNECT_SQL + Properties.Settings.Default.DBCMDTO + ";";
            }
            else if (dbname == "BRK")
            {
                conArgs += BRK_CONNECT_SQL + Properties.Settings.Default.DBCMDTO + ";";
            }
            else
            {
                return ret;
            }

            try
            {
                // conn is assigned before Open, so after a failed Open the caller holds an
                // unopened connection object while the method returns false. The error goes only
                // to debug output.
                conn = new NpgsqlConnection(conArgs);
                conn.Open();
                ret = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("-- ConnectPostgre: " + ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// With shortTime false this is the plain overload. With true, it appends TimeOut=DBCONTO,
        /// which limits how long Npgsql waits to establish the connection.
        /// </summary>
        public bool ConnectPostgre(string dbIpa, string dbname, ref NpgsqlConnection conn,
                                        bool shortTime)
        {
            if (!shortTime)
            {
                return ConnectPostgre(dbIpa, dbname, ref conn);
            }
            bool ret = false;
            string conArgs = "";
            strServerIpAddress = dbIpa;

            conArgs = DB_CONNECT_SERVER + strServerIpAddress + ";Port=5432;";

            if (dbname == "OMM")
            {
                conArgs += OMM_CONNECT_SQL + Properties.Settings.Default.DBCMDTO
                            + ";" + CONNECT_TIMEOUT_SQL + Properties.Settings.Default.DBCONTO + ";";
            }
            else if (dbname == "MM")
            {
                conArgs += MM_CONNECT_SQL + Properties.Settings.Default.DBCMDTO
                            + ";" + CONNECT_TIMEOUT_SQL + Properties.Settings.Default.DBCONTO + ";";
            }
            else if (dbname == "BRK")
            {
                conArgs += BRK_CONNECT_SQL + Properties.Settings.Default.DBCMDTO
                            + ";" + CONNECT_TIMEOUT_SQL + Properties.Settings.Default.DBCONTO + ";";
            }
            else
            {
                return ret;
            }

            try
            {
                conn = new NpgsqlConnection(conArgs);
                conn.Open();
                ret = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("-- ConnectPostgre: " + ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// 指定したDBと切断を行います。
        /// </summary>
        /// <param name="conn">接続済の接続オブジェクト</param>
        /// <returns>実行結果</returns>
        public bool ClosePostgre(NpgsqlConnection conn)
        {
            bool ret = false;

            try
            {
                // Any exception, including the NullReferenceException from a null conn, is caught
                // and reported only as false.
                conn.Close();
                ret = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("-- ClosePostgre: " + ex.Message);
            }

            return ret;
        }
    }
}
