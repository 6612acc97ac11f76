/*
 * Empties the PostgreSQL table tmp_receive_info over one connection that DbConnect opens for the
 * "OMM" target and that is closed again whenever the connect succeeded. Callers reach DeleteDb
 * through the lazily created Instance and get back a bool and an error text in emsg, while each
 * step is written to the shared log.
 */
using System;
using Npgsql;

namespace TELRARA900UtilityTool.Utility
{
    class DbTmpReceiveInfo
    {
        static DbTmpReceiveInfo instance;
        public static DbTmpReceiveInfo Instance 
        {
            get
            {
                if (instance == null)
                {
                    instance = new DbTmpReceiveInfo();
                }
                return instance;
            }
        }
        #region define
        private const string DB_DELETE_SQL = "TRUNCATE tmp_receive_info";
        #endregion 

        #region public
        /// <summary>
        /// Returns true only when TRUNCATE ran. A failed connect or a failing command returns false
        /// with emsg set, and emsg is cleared first so a success leaves it empty.
        /// </summary>
        public bool DeleteDb(ref string emsg)
        {
            bool bRet = false;
            emsg = string.Empty;
            
            logWrite(" -tmp_receive_info Delete start");

            NpgsqlConnection Connection = null;

            if (DbConnect.Instance.ConnectPostgre("OMM", ref Connection))
            {
                try
                {
                    NpgsqlCommand Cmd = new NpgsqlCommand(DB_DELETE_SQL, Connection);
                    Cmd.ExecuteNonQuery();

                    bRet = true;
                    logWrite(" -tmp_receive_info Delete success");
                }
                catch (Exception err)
                {
                    emsg = ("Failed: tmp_receive_info Delete !! " + Environment.NewLine + err.Message);
                    logWrite(" -tmp_receive_info Delete failed: " + err.Message);
                }
                finally
                {
                    // Runs after success or failure, so the connection is released even when
                    // ExecuteNonQuery throws.
                    DbConnect.Instance.ClosePostgre(Connection);
                }

                return bRet;
            }
            else
            {
                emsg = ("Failed: tmp_receive_info Connect !! ");
                logWrite(" -tmp_receive_info Delete failed: connect");
                return bRet;
            }
        }
        #endregion 

        #region private
        private void logWrite(string msg)
        {
            LogWrite.Instance.LogWriteData(msg);    
        }
        #endregion 
    }
}
