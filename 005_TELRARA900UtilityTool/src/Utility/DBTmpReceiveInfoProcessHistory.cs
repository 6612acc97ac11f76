/*
 * Empties the PostgreSQL table tmp_receive_info_process_history. It connects through DbConnect to
 * "OMM", runs TRUNCATE and closes the connection in finally, then reports through a bool and the
 * emsg text while logging each step.
 */
using System;
using Npgsql;

namespace TELRARA900UtilityTool.Utility
{
    class DbTmpReceiveInfoProcessHistory
    {
        static DbTmpReceiveInfoProcessHistory instance;
        public static DbTmpReceiveInfoProcessHistory Instance 
        {
            get
            {
                if (instance == null)
                {
                    instance = new DbTmpReceiveInfoProcessHistory();
                }
                return instance;
            }
        }
        #region define
        private const string DB_DELETE_SQL = "TRUNCATE tmp_receive_info_process_history";
        #endregion 

        #region public
        /// <summary>
        /// emsg is written only on the failure paths, so on success it keeps whatever text the
        /// caller passed in.
        /// </summary>
        public bool DeleteDb(ref string emsg)
        {
            bool bRet = false;

            logWrite(" -tmp_receive_info_process_history Delete start");

            NpgsqlConnection Connection = null;

            // A failed connect skips both the command and ClosePostgre and returns false with a
            // connect message.
            if (DbConnect.Instance.ConnectPostgre("OMM", ref Connection))
            {
                try
                {
                    NpgsqlCommand Cmd = new NpgsqlCommand(DB_DELETE_SQL, Connection);
                    // TRUNCATE removes every row at once and returns no row count, so success is
                    // judged only by the absence of an exception.
                    Cmd.ExecuteNonQuery();

                    bRet = true;
                    logWrite(" -tmp_receive_info_process_history Delete success");
                }
                catch (Exception err)
                {
                    emsg = ("Failed: tmp_receive_info_process_history Delete !! " + Environment.NewLine + err.Message);
                    logWrite(" -tmp_receive_info_process_history Delete failed: " + err.Message);
                }
                finally
                {
                    DbConnect.Instance.ClosePostgre(Connection);
                }

                return bRet;
            }
            else
            {
                emsg = ("Failed: tmp_receive_info_process_history Connect !! ");
                logWrite(" -tmp_receive_info_process_history Delete failed: connect");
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
