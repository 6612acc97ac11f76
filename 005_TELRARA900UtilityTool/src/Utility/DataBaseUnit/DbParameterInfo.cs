/*
 * Reads values from the parameter_info table, where each row is found by a key1/key2 pair, in a
 * PostgreSQL database through Npgsql. One lazily created instance serves every lookup. The MAC
 * lookups run on a connection the caller has already opened and leave it open, closing only their
 * own reader. serverIpAddressGet opens its own connection to the local OMM database, runs three
 * lookups one after another on it, and closes it before returning. Each method reports success
 * through a bool, hands values back through ref strings, and writes errors to the console instead
 * of throwing.
 */
using System;
using System.Text;
using System.Data;
using Npgsql;

namespace TELRARA900UtilityTool.Utility.DataBaseUnit
{
    /// <summary>
    /// Keeps no per-instance state, so the single instance only groups these lookups; the key
    /// constants below are not read by the shown methods, whose SQL spells the keys out.
    /// </summary>
    class DbParameterInfo
    {
        #region 定義
        //*****************************************************************************
        // 定義
        //*****************************************************************************
        // 基本管理テーブル情報
        private const string OMM_CONNECT_SQL1 = "Server=";// OMMデータベース接続用文字１
        /// <summary>
        /// Put between OMM_CONNECT_SQL1 and OMM_CONNECT_SQL2 to form the server part of the
        /// connection string that serverIpAddressGet builds.
        /// </summary>
        private const string OMM_LOCAL_SERVER = "127.0.0.1";  // OMMデータベース接続用文字２
        private const string OMM_CONNECT_SQL2 = "Port=5432;" +                  // OMMデータベース接続用文字２
                                                "User Id=OMM_USER;Password=OMM_USER_PASS;" +
                                                "Database=OMM;";
        private const string OMM_CONNECT_SQL3 = "Port=5432;" +                  // BRKデータベース接続用文字
                                                "User Id=BRK_USER;Password=BRK_USER_PASS;" +
                                                "Database=BRK;";

        private const string BRK_MNG_PORT = "20001";                    // ブローカマネージャポート

        private const string BRK_PORT = "80";             // ブローカポート
        private const string FACE_PORT = "80";              // 顔ミドルポート

        private const string KEY1_BASIC_MESSAGE = "basic_Message";            // 基本管理テーブル
        private const string KEY1_IMAGE_PATH = "img_save_path";               // 画像保管先パス

        private const string KEY1_RT_ALARM = "rt_alarm";                       // リアルタイムアラーム

        private const string KEY1_SERVER = "server";                          // 基本管理テーブル
        private const string KEY1_NODE = "node";                              // ノード
        private const string KEY1_BROKER1 = "broker_1";                      // ブローカIPアドレス
        private const string KEY1_BROKER2 = "broker_2";                      // ブローカIPアドレス
        private const string KEY1_FM_NODE = "pair_fm_node";                  // ペアFMノード

        private const string KEY2_IP_ADR = "ip_address";
        private const string KEY2_PORT = "port";
        private const string KEY2_MAC_ADR = "mac_address";
        private const string KEY2_URI = "URI";
        private const string KEY2_ID = "id";
        private const string KEY2_NODE_NO = "no";                                           // ノード番号
        private const string KEY2_MANAGE_IPA = "brokermanager_ip_address";                 // ブローカマネージャ
        private const string KEY2_MANAGE_PORT = "brokermanager_port";                       // ブローカマネージャ

        private const string KEY2_IMAGE_PATH = "img_save_path_uri";                         // 画像保管先パス
        #endregion

        // シングルトン
        private static DbParameterInfo instance;
        /// <summary>
        /// シングルトン
        /// </summary>
        /// 
        #region コンストラクタ
        // インスタンス
        public static DbParameterInfo Instance
        {
            // Creates the object on first read and returns that same object on every later read.
            get
            {
                if (instance == null)
                {
                    instance = new DbParameterInfo();
                }
                return instance;
            }
        }
        #endregion

        #region MAC アドレス取得
        /// <summary>
        /// MACアドレス取得
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="mac"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool macAddressGetCmn(NpgsqlConnection conn, string sql, ref string mac)
        {
            // Runs the caller's query on the caller's open connection and keeps column 0 of the
            // last row read, so a query returning several rows yields the final one. The result is
            // true only when that value is non-empty.
            bool flg = false;
            NpgsqlDataReader macdr = null;               // close 

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                // If the command itself throws, mac is never reset, so the caller's string comes
                // back unchanged along with false.
                macdr = cmd.ExecuteReader();

                // Reset before reading so that zero rows leave an empty string, which then yields
                // false.
                mac = string.Empty;
                while (macdr.Read())                // fetch対応必要
                {
                    // A NULL value makes this cast throw. The catch then leaves flg false, and mac
                    // stays empty unless an earlier row had already been read.
                    mac = (string)macdr[0];
                }
                if (mac != string.Empty)
                {
                    flg = true;
                }
            }
            catch (Exception ex1)
            {
                Console.WriteLine(ex1.Message);
            }
            finally
            {
                // Only the reader is closed here; the connection belongs to the caller, who can
                // run further commands on it afterwards.
                if (macdr != null) macdr.Close();
            }

            return flg;
        }
        /// <summary>
        /// Sends the same server/mac_address query as macAddressGetFromDb. LIMIT 1 means at most
        /// one row reaches the shared reader loop.
        /// </summary>
        public bool brokerMacGet(NpgsqlConnection conn, ref string mac)
        {
            string sql = "SELECT value FROM parameter_info WHERE Key1='server' AND Key2='mac_address' LIMIT 1;";
            return macAddressGetCmn(conn, sql, ref mac);
        }
        public bool macAddressGetFromDb(NpgsqlConnection conn, ref string mac)
        {
            string sql = "SELECT value FROM parameter_info WHERE Key1='server' AND Key2='mac_address' LIMIT 1;";
            return macAddressGetCmn(conn, sql, ref mac);
        }
        #endregion

        #region サーバIPアドレス取得 
        /// <summary>
        /// ブローカIPアドレス取得
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool serverIpAddressGet(ref string brkIp, ref string faceIp, ref string brkMac)
        {
            // Each flag records whether its lookup returned at least one row. The method succeeds
            // only when all three did.
            bool flg = false;
            bool flgb = false; bool flgf = false;             bool flgbm = false;

            // Gives the server part, then the OMM port, user and database part, then the Npgsql
            // connection timeout of 6 seconds, all in one string.
            string connstring = OMM_CONNECT_SQL1 + OMM_LOCAL_SERVER + ";" + OMM_CONNECT_SQL2 + "TimeOut=6";

            NpgsqlConnection conn = new NpgsqlConnection(connstring);
            try
            {
                conn.Open();
            }
            catch (Exception ex1)
            {
                Console.WriteLine("serverIpAddressGet: " + ex1.Message);
                // An open failure returns false before any ref output is touched, so the caller
                // keeps its original values.
                return flg;
            }

            // These fill brkIp, faceIp and brkMac in that order. None has LIMIT, so if a key pair
            // matches several rows, the last row read wins.
            string sql1 = "SELECT value FROM parameter_info WHERE (key1 = 'broker_1' AND key2 = 'ip_address')";
            string sql2 = "SELECT value FROM parameter_info WHERE (key1 = 'server' AND key2 = 'ip_address')";
            string sql3 = "SELECT value FROM parameter_info WHERE (key1 = 'broker_1' AND key2 = 'mac_address')";
            NpgsqlCommand cmd1;
            NpgsqlDataReader dr1;               // 次のクエリ前にclose
            NpgsqlCommand cmd2;
            NpgsqlDataReader dr2;               // 次のクエリ前にclose
            NpgsqlCommand cmd3;
            NpgsqlDataReader dr3;               // close 不要
            try
            {
                cmd1 = new NpgsqlCommand(sql1, conn);
                dr1 = cmd1.ExecuteReader();

                brkIp = string.Empty;
                while (dr1.Read())        // fetch対応
                {
                    brkIp = dr1.GetString(0);
                    flgb = true;
                }
                // Npgsql runs one reader at a time per connection, so each reader is closed before
                // the next command executes.
                dr1.Close();

                cmd2 = new NpgsqlCommand(sql2, conn);
                dr2 = cmd2.ExecuteReader();

                faceIp = string.Empty;
                while (dr2.Read())        // fetch対応
                {
                    faceIp = dr2.GetString(0);
                    flgf = true;
                }
                dr2.Close();
                cmd3 = new NpgsqlCommand(sql3, conn);
                dr3 = cmd3.ExecuteReader();

                brkMac = string.Empty;
                while (dr3.Read())
                {
                    brkMac = dr3.GetString(0);
                    flgbm = true;
                }


                // Equivalent to requiring flgb, flgf and flgbm all to be true.
                if (flgb == true)
                {
                    if (flgf == true)
                    {
                        if (flgbm == true)
                        {
                            flg = true;
                        }
                    }
                }
            }
            catch (Exception ex1)
            {
                // Only the two IP outputs are cleared here; brkMac keeps whatever was assigned
                // before the exception.
                Console.WriteLine("serverIpAddressGet: " + ex1.Message);
                brkIp = string.Empty;
                faceIp = string.Empty;
            }
            finally
            {
                // Reached on every path after a successful open, so the connection and the
                // still-open third reader are released whether the lookups succeeded or failed.
                conn.Close();
            }

            return flg;
        }
        #endregion

    }

}
