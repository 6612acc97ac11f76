/*
 * Empties the regist_work table in the local MM database with TRUNCATE, through one lazily created
 * instance. DeleteDb connects through DbConnect, runs the statement, closes the connection in a
 * finally block, logs through LogWrite, and returns true only when the statement raised no
 * exception.
 */
using System;
using Npgsql;

using TELRARA900UtilityTool.Properties;           // アプリケーション固有の定義を参照できるようにする

namespace TELRARA900UtilityTool.Utility
{
    class DbRegistWork
    {
        #region 定義
        //*****************************************************************************
        // 定義
        //*****************************************************************************
        private const string DB_DELETE_SQL = "TRUNCATE regist_work";
        #endregion

        // シングルトン
        private static DbRegistWork instance;
        /// <summary>
        /// シングルトン
        /// </summary>
        /// 
        #region コンストラクタ
        // インスタンス
        public static DbRegistWork Instance
        {
            // Creates the object on first read and returns that same object on every later read.
            get
            {
                if (instance == null)
                {
                    instance = new DbRegistWork();
                }
                return instance;
            }
        }
        #endregion

        #region regist_work テーブル削除
        /// <summary>
        /// regist_work テーブル削除
        /// </summary>
        /// <param name="emsg"></param>
        /// <returns></returns>
        public bool DeleteDb(ref String emsg)
        {
            // emsg is written only on failure. After success it keeps whatever text the caller
            // passed in, so callers should rely on the return value.
            bool flg = false;
            logWrite(" -regist_work Delete start");
            NpgsqlConnection conn = null;
            if (DbConnect.Instance.ConnectPostgre("MM", ref conn) == true)
            {
                try
                {
                    //データベース削除
                    NpgsqlCommand cmd = new NpgsqlCommand(DB_DELETE_SQL, conn);
                    cmd.ExecuteNonQuery(); // 削除
                    flg = true;
                    logWrite(" -regist_work Delete success");
                }
                catch (Exception ex1)
                {
                    // The message puts the exception text on a new line after the fixed prefix.
                    emsg = "Failed: regist_work Delete !! " + Environment.NewLine + ex1.Message;
                    logWrite(" -regist_work Delete failed: " + ex1.Message);
                }
                finally
                {
                    // Releases the connection after both success and failure.
                    DbConnect.Instance.ClosePostgre(conn);
                }
            }
            else
            {
                emsg ="Failed: regist_work Connect !! ";
                logWrite(" -regist_work Delete failed: connect");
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
