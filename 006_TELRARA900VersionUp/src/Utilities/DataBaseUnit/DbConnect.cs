/*
 * Builds a Npgsql connection string for one of three named PostgreSQL databases (OMM, MM or BRK)
 * on port 5432 of a caller-given host, opens it and hands the open connection back through a ref
 * parameter. Callers reach the shared object through Instance, call ConnectPostgre, work with the
 * connection, then pass it to ClosePostgre. The four-argument overload adds a connect timeout from
 * settings when shortTime is true; otherwise it defers to the three-argument form.
 */
using Npgsql;

namespace TELRARA900VersionUp.Utilities.DataBaseUnit
{
    class DbConnect
    {
        /// <summary>
        /// Overwritten with dbIpa by each ConnectPostgre call, so it holds the last host requested
        /// through the shared instance.
        /// </summary>
        private string strServerIpAddress = "127.0.0.1";	// ローカルホスト

        private const string DB_CONNECT_SERVER = "Server=";
        private const string DB_LOCAL_SERVER = "127.0.0.1";
        private const string DB_CONNECT_PORT = "Port=";
        private const string DB_LOCAL_PORT = "5432";
        /// <summary>
        /// Each fragment ends with CommandTimeOut= so ConnectPostgre can append the DBCMDTO setting
        /// and a closing semicolon.
        /// </summary>
        private const string BRK_CONNECT_SQL = "User Id=BRK_USER;" + "Password=BRK_PASSWORD_PLACEHOLDER;" + "Database=BRK;" + "CommandTimeOut=";
        private const string MM_CONNECT_SQL = "User Id=MM_USER;" + "Password=MM_PASSWORD_PLACEHOLDER;" + "Database=MM;" + "CommandTimeOut=";
        private const string OMM_CONNECT_SQL = "User Id=OMM_USER;" + "Password=OMM_PASSWORD_PLACEHOLDER;" + "Database=OMM;" + "CommandTimeOut=";
        private const string CONNECT_TIMEOUT_SQL = "TimeOut=";

        /// <summary>
        /// Created on the first read of Instance and reused for every later read.
        /// </summary>
        static DbConnect instance;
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

        public bool ConnectPostgre(string dbIpa, string dbname, ref NpgsqlConnection conn)
        {
            bool ret = false;

            strServerIpAddress = dbIpa;
            string cstr = DB_CONNECT_SERVER + strServerIpAddress + ";" + "Port=" + "5432" + ";";

            // The name match is exact and case-sensitive, so "mm" falls to the unsupported branch
            // and returns false with conn untouched.
            if ("OMM" == dbname) {
                cstr = cstr + OMM_CONNECT_SQL + TELRARA900VersionUp.Properties.Settings.Default.DBCMDTO + ";";
            }
            else if ("MM" == dbname) {
                cstr = cstr + MM_CONNECT_SQL + TELRARA900VersionUp.Properties.Settings.Default.DBCMDTO + ";";
            }
            else if ("BRK" == dbname) {
                cstr = cstr + BRK_CONNECT_SQL + TELRARA900VersionUp.Properties.Settings.Default.DBCMDTO + ";";
            }
            else { // 対象外のDB
                return ret;
            }
            // Any exception from construction or Open is caught, so the caller sees only false;
            // conn may then hold the connection object that failed to open.
            try
            {
                conn = new NpgsqlConnection(cstr);
                conn.Open();
                ret = true;
            }
            catch (System.Exception ex)
            {
                string err = "-- ConnectPostgre: " + cstr + ex.Message;
            }

            return ret;
        }
        /// <summary>
        /// With shortTime true, TimeOut= is set to DBCONTO, the connect timeout. This bounds how
        /// long Open waits for an unreachable host.
        /// </summary>
        public bool ConnectPostgre(string dbIpa, string dbname, ref NpgsqlConnection conn, bool shortTime)
        {
            if (!shortTime)
            {
                return ConnectPostgre(dbIpa, dbname, ref conn);
            }

            bool ret = false;

            strServerIpAddress = dbIpa;
            string cstr = DB_CONNECT_SERVER + strServerIpAddress + ";" + "Port=" + "5432" + ";";

            if ("OMM" == dbname)
            {
                cstr = cstr + OMM_CONNECT_SQL + TELRARA900VersionUp.Properties.Settings.Default.DBCMDTO + ";" + "TimeOut=" + TELRARA900VersionUp.Properties.Settings.Default.DBCONTO + ";";
            }
            else if ("MM" == dbname)
            {
                cstr = cstr + MM_CONNECT_SQL + TELRARA900VersionUp.Properties.Settings.Default.DBCMDTO + ";" + "TimeOut=" + TELRARA900VersionUp.Properties.Settings.Default.DBCONTO + ";";
            }
            else if ("BRK" == dbname)
            {
                cstr = cstr + BRK_CONNECT_SQL + TELRARA900VersionUp.Properties.Settings.Default.DBCMDTO + ";" + "TimeOut=" + TELRARA900VersionUp.Properties.Settings.Default.DBCONTO + ";";
            }
            else
            { // 対象外のDB
                return ret;
            }
            try
            {
                conn = new NpgsqlConnection(cstr);
                conn.Open();
                ret = true;
            }
            catch (System.Exception ex)
            {
                string err = "-- ConnectPostgre: " + cstr + ex.Message;
            }

            return ret;
        }
        /// <summary>
        /// An exception from Close, including the NullReferenceException from a null conn, is
        /// caught here rather than passed to the caller.
        /// </summary>
        public bool ClosePostgre(NpgsqlConnection conn)
        {
            bool ret = false;

            try
            {
                conn.Close();
            }
            catch (System.Exception ex)
            {
                string err = "-- ClosePostgre: " + ex.Message;
            }

            return ret;
        }
    }
}
