/*
 * Empties the rt_alarm_matching_info table with TRUNCATE in a database named by the caller. The
 * host depends on that name: BRK goes to the broker address from application settings, and every
 * other name goes to the face address. One lazily created instance exposes DeleteDb, which
 * connects through DbConnect, runs the statement, closes the connection in a finally block, and
 * logs each step through LogWrite.
 */
using System;
using Npgsql;

using TELRARA900UtilityTool.Properties;           // アプリケーション固有の定義を参照できるようにする

namespace TELRARA900UtilityTool.Utility.DataBaseUnit
{
    class DbRtAlarmMatchingInfo
    {
         #region 定義
        //*****************************************************************************
        // 定義
        //*****************************************************************************
        private const string DB_DELETE_SQL = "TRUNCATE rt_alarm_matching_info";
        #endregion

        // シングルトン
        private static DbRtAlarmMatchingInfo instance;
        /// <summary>
        /// シングルトン
        /// </summary>
        /// 
        #region コンストラクタ
        // インスタンス
        public static DbRtAlarmMatchingInfo Instance
        {
            // Creates the object on first read and returns that same object on every later read.
            get
            {
                if (instance == null)
                {
                    instance = new DbRtAlarmMatchingInfo();
                }
                return instance;
            }
        }
        #endregion

        #region リアルタイムアラームマッチング情報テーブル削除
        /// <summary>
        /// リアルタイムアラームマッチング情報テーブル削除
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool DeleteDb(string dbName)
        {
            bool flg = false;
            logWrite(" -rt_alarm_matching_info Delete start");
            NpgsqlConnection conn = null;
            // For example, DeleteDb("MM") connects to the MM database on the FACE_IP host, while
            // DeleteDb("BRK") switches to BROKER_IP. DbConnect accepts only OMM, MM and BRK, so
            // any other name fails at connect and is logged as a connect failure.
            String ipa = Settings.Default.FACE_IP;
            if (dbName == "BRK")
            {
                ipa = Settings.Default.BROKER_IP;
            }
            if (DbConnect.Instance.ConnectPostgre(ipa, dbName, ref conn) == true)
            {
                try
                {
                    //データベース削除
                    NpgsqlCommand cmd = new NpgsqlCommand(DB_DELETE_SQL, conn);
                    cmd.ExecuteNonQuery(); // 削除
                    // Reached only when TRUNCATE raised no exception; an already empty table also
                    // counts as success.
                    flg = true;
                    logWrite(" -rt_alarm_matching_info Delete success");
                }
                catch (Exception ex1)
                {
                    logWrite(" -rt_alarm_matching_info Delete failed: " + ex1.Message);
                }
                finally
                {
                    // Runs after both success and failure, so the connection never stays open past
                    // this call.
                    DbConnect.Instance.ClosePostgre(conn);
                }
            }
            else
            {
                logWrite(" -rt_alarm_matching_info Delete failed: connect");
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
