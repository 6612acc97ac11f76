/*
 * Empties the rt_alarm_history table in the local OMM database with TRUNCATE, through one lazily
 * created instance. DeleteDb gets an opened connection from DbConnect, runs the statement, closes
 * the connection in a finally block, and writes its start and outcome through LogWrite. It returns
 * true only when the statement ran without an exception.
 */
using System;
using Npgsql;


namespace TELRARA900UtilityTool.Utility.DataBaseUnit
{
    class DbRtAlarmHistory
    {
        #region 定義
        //*****************************************************************************
        // 定義
        //*****************************************************************************
        private const string DB_DELETE_SQL = "TRUNCATE rt_alarm_history";
        #endregion

        // シングルトン
        private static DbRtAlarmHistory instance;
        /// <summary>
        /// シングルトン
        /// </summary>
        /// 
        #region コンストラクタ
        // インスタンス
        public static DbRtAlarmHistory Instance
        {
            // Creates the object on first read and returns that same object on every later read.
            get
            {
                if (instance == null)
                {
                    instance = new DbRtAlarmHistory();
                }
                return instance;
            }
        }
        #endregion

        #region リアルタイムアラーム履歴テーブル削除
        /// <summary>
        /// リアルタイムアラーム履歴テーブル削除
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool DeleteDb()
        {
            bool flg = false;
            logWrite(" -rt_alarm_history Delete start");
            NpgsqlConnection conn = null;
            // The single-name overload connects to the local host. If the connect fails, no
            // statement runs and only the failure is logged.
            if (DbConnect.Instance.ConnectPostgre("OMM", ref conn) == true)
            {
                try
                {
                    //データベース削除
                    NpgsqlCommand cmd = new NpgsqlCommand(DB_DELETE_SQL, conn);
                    cmd.ExecuteNonQuery(); // 削除
                    // Set only after ExecuteNonQuery returns; TRUNCATE reports no row count, so
                    // success means only that no exception was raised.
                    flg = true;
                    logWrite(" -rt_alarm_history Delete success");
                }
                catch (Exception ex1)
                {
                    logWrite(" -rt_alarm_history Delete failed: " + ex1.Message);
                }
                finally
                {
                    // In finally so that the connection is released after both success and
                    // failure.
                    DbConnect.Instance.ClosePostgre(conn);
                }
            }
            else
            {
                logWrite(" -rt_alarm_history Delete failed: connect");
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
