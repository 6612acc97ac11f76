/*
 * Empties the terminal_info table with TRUNCATE in the named database on the local host, through
 * one lazily created instance. DeleteDb connects through DbConnect, runs the statement, closes the
 * connection in a finally block, logs its start and result through LogWrite, and returns true only
 * when the statement raised no exception.
 */
using System;
using Npgsql;


namespace TELRARA900UtilityTool.Utility.DataBaseUnit
{
    class DbTerminalInfo
    {

        #region 定義
        //*****************************************************************************
        // 定義
        //*****************************************************************************
        private const string DB_DELETE_SQL = "TRUNCATE terminal_info";
        #endregion

        // シングルトン
        private static DbTerminalInfo instance;
        /// <summary>
        /// シングルトン
        /// </summary>
        /// 
        #region コンストラクタ
        // インスタンス
        public static DbTerminalInfo Instance
        {
            // Creates the object on first read and returns that same object on every later read.
            get
            {
                if (instance == null)
                {
                    instance = new DbTerminalInfo();
                }
                return instance;
            }
        }
        #endregion

        #region 端末情報テーブル削除
        /// <summary>
        /// 端末情報テーブル削除
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool DeleteDb(string dbName)
        {
            bool flg = false;
            logWrite(" -terminal_info Delete start");
            NpgsqlConnection conn = null;
            // Unlike the matching-info deletion, this always targets the local host whatever
            // database name is given. Names other than OMM, MM and BRK fail here.
            if (DbConnect.Instance.ConnectPostgre(dbName, ref conn) == true)
            {
                try
                {
                    //データベース削除
                    NpgsqlCommand cmd = new NpgsqlCommand(DB_DELETE_SQL, conn);
                    cmd.ExecuteNonQuery(); // 削除
                    // Success means only that TRUNCATE raised no exception; an already empty table
                    // also returns true.
                    flg = true;
                    logWrite(" -terminal_info Delete success");
                }
                catch (Exception ex1)
                {
                    logWrite(" -terminal_info Delete failed: " + ex1.Message);
                }
                finally
                {
                    // Closes after both outcomes so the connection is not left open.
                    DbConnect.Instance.ClosePostgre(conn);
                }
            }
            else
            {
                logWrite(" -terminal_info Delete failed: connect");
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
