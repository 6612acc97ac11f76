/*
 * Reads and rewrites rows of the parameter_info table, where each setting is addressed by a
 * key1/key2 pair and holds a text value. A single instance is created on first use and shared. The
 * MAC lookups run on a connection the caller has already opened and leaves open. The update
 * methods open their own connection to the server address the caller passes, rewrite a fixed set
 * of key pairs through one prepared command inside one transaction, and close the connection. The
 * broker update points every address at the broker, while the face-match update splits them
 * between broker and face-match server.
 */
using Npgsql;
using TELRARA900UtilityTool.Utility;
using CydeRio.Properties;

using System;

using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace CydeRio.Utilities.DataBaseUnit
{
    /// <summary>
    /// PARAMETER_INFO操作ユニット
    /// </summary>
    class DbParameterInfo
    {
        /// <summary>
        /// DB接続用文字列（Server=を除いた文字列）
        /// </summary>
        private const string OMM_CONNECT_SQL1 = "Server=";                                                           

        /// <summary>
        /// ローカルサーバIP
        /// </summary>
        private const string OMM_LOCAL_SERVER = "127.0.0.1";

        /// <summary>
        /// DB接続用文字列（OMM）
        /// </summary>
        private const string OMM_CONNECT_SQL2 = "Port=5432;User Id=OMM_USER;Password=OMM_USER_PASS;Database=OMM;";

        /// <summary>
        /// DB接続用文字列（BRK）
        /// </summary>
        private const string OMM_CONNECT_SQL3 = "Port=5432;User Id=BRK_USER;Password=BRK_USER_PASS;Database=BRK;";

        /// <summary>
        /// BRKPIPIMGSKJN サーバ用
        /// </summary>
        private const string BRK_MNG_PORT = "20001";

        /// <summary>
        /// BRKPIPIMGSKJN サーバ用
        /// </summary>
        private const string BRK_PORT = "80";

        /// <summary>
        /// 顔認証サーバ port
        /// </summary>
        private const string FACE_PORT = "80";
            

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目1 統括ブローカー情報
        /// </summary>
        private const string KEY1_BASIC_MESSAGE = "basic_Message";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目1 統括ブローカー情報
        /// </summary>
        private const string KEY1_IMAGE_PATH = "img_save_path";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目1 統括ブローカー情報
        /// </summary>
        private const string KEY1_RT_ALARM = "rt_alarm";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目1 統括ブローカー情報
        /// </summary>
        private const string KEY1_SERVER = "server";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目1 共通場所情報
        /// </summary>
        private const string KEY1_NODE = "node";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目1 統括ブローカー情報
        /// </summary>
        private const string KEY1_BROKER1 = "broker_1";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目1 サブブローカー情報
        /// </summary>
        private const string KEY1_BROKER2 = "broker_2";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目1 ペアＦＭ情報
        /// </summary>
        private const string KEY1_FM_NODE = "pair_fm_node";


        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目2 IP Address
        /// </summary>
        private const string KEY2_IP_ADR = "ip_address";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目2 Port
        /// </summary>
        private const string KEY2_PORT = "port";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目2 MAC Address
        /// </summary>
        private const string KEY2_MAC_ADR = "mac_address";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目2 URI
        /// </summary>
        private const string KEY2_URI = "URI";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目2 ID
        /// </summary>
        private const string KEY2_ID = "id";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目2 No
        /// </summary>
        private const string KEY2_NODE_NO = "no";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目2 Manager ip address
        /// </summary>
        private const string KEY2_MANAGE_IPA = "brokermanager_ip_address";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目2 Manager Port
        /// </summary>
        private const string KEY2_MANAGE_PORT = "brokermanager_port";

        /// <summary>
        /// DB全体共有の講堂パラメータを保存しているテーブルのキー項目2 Image path Port
        /// </summary>
        private const string KEY2_IMAGE_PATH = "img_save_path_uri";

        /// <summary>
        /// インスタンスマネージャー
        /// </summary>
        private static DbParameterInfo instance = null;

        /// <summary>
        /// インスタンスゲッター
        /// </summary>
        public static DbParameterInfo Instance
        {
            // The instance is created on the first access and the same object is returned after
            // that; the class has no instance fields, so callers share no state through it.
            get 
            {
                if (instance == null)
                {
                    instance = new DbParameterInfo();
                }
                return instance;
            }
        }

        /// <summary>
        /// MACアドレス取得（共通）
        /// </summary>
        /// <param name="conn">DBコネクション</param>
        /// <param name="sql">取得sql文</param>
        /// <param name="mac">MacAddress</param>
        /// <returns></returns>
        public bool macAddressGetCmn(NpgsqlConnection conn, string sql, ref string mac)
        {
            // Stays false unless a non-empty value is read, so false covers both a failed query
            // and a missing row.
            bool ret = false;

            NpgsqlDataReader dr = null;

            try
            {
                // The command runs on the caller's connection, which must already be open; this
                // method closes only the reader, never the connection.
                NpgsqlCommand comm = new NpgsqlCommand(sql, conn);

                dr = comm.ExecuteReader();
                // mac is cleared only after the query has started; if ExecuteReader throws, mac
                // keeps the caller's earlier value while the method returns false.
                mac = string.Empty;
                // Each row overwrites mac, so with several rows the last one wins; the callers'
                // queries use LIMIT 1, so at most one row arrives.
                while (dr.Read())
                {
                    // A NULL value cannot be cast to string and throws, which leads to the catch
                    // with mac still empty and a false result.
                    mac = (string)dr[0];
                }

                // An empty string stored in the table is treated the same as a missing row.
                if (mac != string.Empty)
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                // 0201
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Closing the reader in finally frees the connection for later commands even when
                // reading failed.
                if (dr != null) dr.Close();
            }

            return ret;
        }

        /// <summary>
        /// 本機器へのMAC
        /// アドレス取得
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="mac"></param>
        /// <returns></returns>
        public bool brokerMacGet(NpgsqlConnection conn, ref string mac)
        {
            // Reads the value stored under key1 "server" and key2 "mac_address"; both keys are
            // constants, so no caller text enters the SQL.
            string sql = "SELECT value FROM parameter_info WHERE Key1='" + KEY1_SERVER + "' AND Key2='" + KEY2_MAC_ADR + "' LIMIT 1;";

            return macAddressGetCmn(conn, sql, ref mac);
        }

        /// <summary>
        /// DBに登録されたMACアドレス取得
        /// </summary>
        /// <param name="conn">DBコネクション</param>
        /// <param name="mac">MacAddress</param>
        /// <returns></returns>
        public bool macAddressGetFromDb(NpgsqlConnection conn, ref string mac)
        {
            // Runs the same server/mac_address lookup through the shared reader helper.
            string sql = "SELECT value FROM parameter_info WHERE Key1='" + KEY1_SERVER + "' AND Key2='" + KEY2_MAC_ADR + "' LIMIT 1;";

            return macAddressGetCmn(conn, sql, ref mac);
        }


        /// <summary>
        /// ブローカー情報変更処理
        /// </summary>
        /// <param name="connIp">DB接続IPAddress</param>
        /// <param name="brokerIp">TabBrokerサーバIPアドレス入力値</param>
        /// <param name="brokerMac">TabBrokerサーバMACアドレス入力値</param>
        /// <param name="brokerId">TabBrokerサーバID入力値</param>
        /// <param name="nodeNo">TabBrokerサーバNo入力値</param>

        public bool parameterInfoUpdateForBroker(string connIp, string brokerIp,  string brokerMac, long brokerId, short nodeNo)
        {
            bool ret = false;

            // Supplies the manager port "20001" and the broker port "80" as defaults.
            ret = parameterInfoUpdateForBroker(connIp, brokerIp, brokerMac, brokerId, nodeNo, BRK_MNG_PORT, BRK_PORT);
                           
            return ret;
        }


        /// <summary>
        /// ブローカー情報変更処理
        /// </summary>
        /// <param name="connIp">DB接続IPAddress</param>
        /// <param name="brokerIp">TabBrokerサーバIPアドレス入力値</param>
        /// <param name="brokerMac">TabBrokerサーバMACアドレス入力値</param>
        /// <param name="brokerId">TabBrokerサーバID入力値</param>
        /// <param name="nodeNo">TabBrokerサーバNo入力値</param>
        public bool parameterInfoUpdateForBroker(string connIp, string brokerIp, string brokerMac, long brokerId, short nodeNo, string mgnPort, string port)
        {
            bool ret = false;

            // The string is "Server=" + connIp + ";", then the BRK database settings in
            // OMM_CONNECT_SQL3, then a TimeOut taken from the DBCONTO setting as an integer, so a
            // DBCONTO of 30 ends it with "TimeOut=30;".
            string connectSql = OMM_CONNECT_SQL1;                                            // DB接続用文字列
            connectSql = connectSql + connIp + ";" + OMM_CONNECT_SQL3;
            connectSql = connectSql + "TimeOut=" + Convert.ToInt32(Properties.Settings.Default.DBCONTO) + ";";

            // DB接続
            NpgsqlConnection conn = new NpgsqlConnection(connectSql);


            // PostgreSQL服Open
            try
            {
                // If opening fails, the user sees an error dialog built from dmsg0201 and the
                // exception text, titled with dmsg0040, and nothing is written.
                conn.Open();
            }
            catch (Exception ex)
            {
                // 0201
                MessageBox.Show(Properties.Resources.dmsg0201 + Environment.NewLine + ex.Message,
                                Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
                return ret;
            }


            // In this broker variant every IP-bearing key points at brokerIp, including
            // basic_message, rt_alarm and server. That is thirteen updates in all.
            try
            {
                // 現在日付を取得
                DateTime dt = DateTime.Now;
                // The current local time is converted to a UTC string and pasted into the SQL as a
                // literal, so every row in this batch gets the same update_datetime.
                string dbDtime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);
                // Only key1, key2 and value are bound parameters; the command is prepared once and
                // reused for every row by changing their values.
                string upSql = "UPDATE parameter_info SET value = :value, update_datetime = '" + dbDtime + "' WHERE key1 = :key1 AND key2 = :key2";

                NpgsqlCommand comm = new NpgsqlCommand(upSql, conn);
                comm.Parameters.Add(new NpgsqlParameter("key1", DbType.String));            // key1
                comm.Parameters.Add(new NpgsqlParameter("key2", DbType.String));			// key2
                comm.Parameters.Add(new NpgsqlParameter("value", DbType.String));			// vakse
                comm.Prepare();

                // トランザクション開始
                NpgsqlTransaction tran = conn.BeginTransaction();

                // broker_1 service
                comm.Parameters["key1"].Value = KEY1_BROKER1;                                       // broker_1
                // Everything from here to the commit runs inside the transaction; an exception at
                // any step jumps past the commit and the method returns false.
                comm.Parameters["key2"].Value = KEY2_MANAGE_IPA;	                    // manage ip
                comm.Parameters["value"].Value = brokerIp;
                comm.ExecuteNonQuery();                                                             // Transaction
                // key1 is not set again here; it still holds broker_1 from the step above, so this
                // row is broker_1/brokermanager_port.
                comm.Parameters["key2"].Value = KEY2_MANAGE_PORT;	                    // manage port
                comm.Parameters["value"].Value = mgnPort;
                comm.ExecuteNonQuery();                                                             // Transaction
                
                // broker_1 image path
                comm.Parameters["key1"].Value = KEY1_BROKER1;                                       // broker_1
                comm.Parameters["key2"].Value = KEY2_IMAGE_PATH;	                    // image path
                comm.Parameters["value"].Value = "http://" + brokerIp + ":" + port;
                comm.ExecuteNonQuery();                                                             // Transaction

                // broker_1 ip
                comm.Parameters["key1"].Value = KEY1_BROKER1;                                       // broker_1
                comm.Parameters["key2"].Value = KEY2_IP_ADR;	                        // ip
                comm.Parameters["value"].Value = brokerIp;
                comm.ExecuteNonQuery();                                                             // Transaction

                // broker_1 port
                comm.Parameters["key1"].Value = KEY1_BROKER1;                                       // broker_1
                comm.Parameters["key2"].Value = KEY2_PORT;	                            // port
                // port is stored as the same string that the image path above was built from.
                comm.Parameters["value"].Value = port;
                comm.ExecuteNonQuery();                                                             // Transaction

                // broker_1 mac
                comm.Parameters["key1"].Value = KEY1_BROKER1;                                       // broker_1
                comm.Parameters["key2"].Value = KEY2_MAC_ADR;	                        // mac
                comm.Parameters["value"].Value = brokerMac;
                comm.ExecuteNonQuery();                                                             // Transaction

                // basic_message ip
                comm.Parameters["key1"].Value = KEY1_BASIC_MESSAGE;                                 // basic_message
                comm.Parameters["key2"].Value = KEY2_IP_ADR;	                        // ip
                comm.Parameters["value"].Value = brokerIp;
                comm.ExecuteNonQuery();                                                             // Transaction

                // img_save_path ip
                comm.Parameters["key1"].Value = KEY1_IMAGE_PATH;                                      // img_save_path
                comm.Parameters["key2"].Value = KEY2_URI;	                             // uri
                // Built the same way as the broker_1 image path, so in this method both rows hold
                // the same URI text.
                string value = "http://" + brokerIp;
                value = value + ":" + port;
                comm.Parameters["value"].Value = value;
                comm.ExecuteNonQuery();                                                             // Transaction

                // rt_alarm ip
                comm.Parameters["key1"].Value = KEY1_RT_ALARM;                                      // rt_alarm
                comm.Parameters["key2"].Value = KEY2_IP_ADR;	                        // ip
                comm.Parameters["value"].Value = brokerIp;
                comm.ExecuteNonQuery();                                                             // Transaction

                // server ip
                comm.Parameters["key1"].Value = KEY1_SERVER;                                        // server
                comm.Parameters["key2"].Value = KEY2_IP_ADR;	                        // ip
                comm.Parameters["value"].Value = brokerIp;
                comm.ExecuteNonQuery();                                                             // Transaction

                // server mac
                comm.Parameters["key1"].Value = KEY1_SERVER;                                        // server
                comm.Parameters["key2"].Value = KEY2_MAC_ADR;	                        // mac
                comm.Parameters["value"].Value = brokerMac;
                comm.ExecuteNonQuery();                                                             // Transaction

                // server id
                comm.Parameters["key1"].Value = KEY1_SERVER;                                        // server
                comm.Parameters["key2"].Value = KEY2_ID;	                            // id
                // brokerId is stored as its decimal text, e.g. 1001 becomes "1001".
                comm.Parameters["value"].Value = brokerId.ToString();
                comm.ExecuteNonQuery();                                                             // Transaction

                // node no
                comm.Parameters["key1"].Value = KEY1_NODE;                                          // node
                comm.Parameters["key2"].Value = KEY2_NODE_NO;	                            //no
                // nodeNo is stored the same way, e.g. 3 becomes "3".
                comm.Parameters["value"].Value = nodeNo.ToString();
                comm.ExecuteNonQuery();                                                             // Transaction
                

                // トランザクションコミット
                tran.Commit();
                // An UPDATE that matches no row changes nothing and raises no error, and the row
                // counts are not checked, so true means no statement threw, not that every key
                // pair existed.
                ret = true;
            }
            catch (Exception ex)
            {
                // Update failures only reach the console, unlike open failures, which show a
                // dialog; the caller sees just the false result.
                Console.WriteLine(ex.Message);
            }

            // PostgreSQL服Close
            conn.Close();

            // The connection has been closed by now, whether or not the update block threw.
            return ret;
        }

        /// <summary>
        /// FM情報変更処理
        /// </summary>
        /// <param name="connIp">DB接続IPAddress</param>
        /// <param name="brokerIp">TabBrokerサーバIPアドレス入力値</param>
        /// <param name="brokerMac">TabBrokerサーバMACアドレス入力値</param>
        /// <param name="brokerId">TabBrokerサーバID入力値</param>
        /// <param name="faceIp">TabFaceMatchサーバIPアドレス入力値</param>
        /// <param name="faceMac">TabFaceMatchサーバMACアドレス入力値</param>
        /// <param name="faceId">TabFaceMatchサーバID入力値</param>
        /// <param name="emsg">エラーメッセージ</param>
        public bool parameterInfoUpdateForFaceMatch(string connIp, string brokerIp,  string brokerMac, long brokerId,
                                                    string faceIp, string faceMac, long faceId, short nodeno, ref string emsg)
        {
            bool ret = false;

            // Supplies the manager port "20001" and the face-match port "80"; emsg is passed
            // through and is set only when the connection cannot be opened.
            ret = parameterInfoUpdateFaceMatch(connIp, brokerIp, brokerMac, brokerId, faceIp, faceMac, faceId, nodeno, BRK_MNG_PORT, FACE_PORT, ref emsg);

            return ret;
        }

        /// <summary>
        /// FM情報変更処理
        /// </summary>
        /// <param name="connIp">DB接続IPAddress</param>
        /// <param name="brokerIp">TabBrokerサーバIPアドレス入力値</param>
        /// <param name="brokerMac">TabBrokerサーバMACアドレス入力値</param>
        /// <param name="brokerId">TabBrokerサーバID入力値</param>
        /// <param name="faceIp">TabFaceMatchサーバIPアドレス入力値</param>
        /// <param name="faceMac">TabFaceMatchサーバMACアドレス入力値</param>
        /// <param name="faceId">TabFaceMatchサーバID入力値</param>
        /// <param name="No">TabFaceMatchサーバNo入力値</param>
        /// <param name="emsg">エラーメッセージ</param>
        private bool parameterInfoUpdateFaceMatch(string connIp, string brokerIp, string brokerMac, long brokerId,
                                                  string faceIp, string faceMac, long faceId, short nodeNo, 
                                                  string mngPort, string port, ref string emsg)
        {
            bool ret = false;
            


            string connectSql = OMM_CONNECT_SQL1;                                               // DB接続用文字列
            // Unlike the broker update, this connects with the OMM database settings in
            // OMM_CONNECT_SQL2 and appends no TimeOut, so the driver's default connection timeout
            // applies.
            connectSql = connectSql + connIp + ";" + OMM_CONNECT_SQL2;

            // DB接続
            NpgsqlConnection conn = new NpgsqlConnection(connectSql);

            // PostgreSQL服Open
            try
            {
                // An open failure is reported through emsg as dmsg0201 plus the exception text,
                // with no dialog, and nothing is written.
                conn.Open();
            }
            catch (Exception ex)
            {
                // 0201
                emsg = Properties.Resources.dmsg0201 + Environment.NewLine + ex.Message;
                return ret;
            }

            // The shared update reports its own failures by dialog and leaves emsg untouched, so
            // false with an unchanged emsg means the update failed, not the open.
            ret = parameterInfoUpdateCommon(conn, brokerIp, brokerMac, brokerId, faceIp, faceMac, faceId, nodeNo, mngPort, port);
           
            // PostgreSQL服Close
            conn.Close();

            return ret;
        }


        /// <summary>
        /// ブローカー情報、FM情報を変更する共通処理
        /// </summary>
        /// <param name="connIp">DB接続IPAddress</param>
        /// <param name="brokerIp">TabBrokerサーバIPアドレス入力値</param>
        /// <param name="brokerMac">TabBrokerサーバMACアドレス入力値</param>
        /// <param name="brokerId">TabBrokerサーバID入力値</param>
        /// <param name="faceIp">TabFaceMatchサーバIPアドレス入力値</param>
        /// <param name="faceMac">TabFaceMatchサーバMACアドレス入力値</param>
        /// <param name="faceId">TabFaceMatchサーバID入力値</param>
        /// <param name="No">TabFaceMatchサーバNo入力値</param>
        /// <param name="emsg">エラーメッセージ</param>
        private bool parameterInfoUpdateCommon(NpgsqlConnection conn, string brokerIp, string brokerMac, long brokerId,
                                               string faceIp, string faceMac, long faceId, short nodeNo,
                                               string mngPort, string port)
        {
            // Uses the same prepared command and single transaction as the broker update, but
            // splits the addresses: broker_1 rows get brokerIp and brokerMac, while basic_message,
            // img_save_path, rt_alarm and the server rows get the face-match values.
            bool ret = false;
            
            try
            {
                // 現在日付を取得
                DateTime dt = DateTime.Now;
                string dbDtime = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);
                string upSql = "UPDATE parameter_info SET value = :value, update_datetime = '" + dbDtime + "' WHERE key1 = :key1 AND key2 = :key2";

                NpgsqlCommand comm = new NpgsqlCommand(upSql, conn);
                comm.Parameters.Add(new NpgsqlParameter("key1", DbType.String));            // key1
                comm.Parameters.Add(new NpgsqlParameter("key2", DbType.String));			// key2
                comm.Parameters.Add(new NpgsqlParameter("value", DbType.String));			// vakse
                comm.Prepare();

                // トランザクション開始
                NpgsqlTransaction tran = conn.BeginTransaction();

                // broker_1 service
                comm.Parameters["key1"].Value = KEY1_BROKER1;                                       // broker_1
                comm.Parameters["key2"].Value = KEY2_MANAGE_IPA;	                    // manage ip
                comm.Parameters["value"].Value = brokerIp;
                comm.ExecuteNonQuery();                                                             // Transaction
                // key1 still holds broker_1 from the previous step.
                comm.Parameters["key2"].Value = KEY2_MANAGE_PORT;	                    // manage port
                comm.Parameters["value"].Value = mngPort;
                comm.ExecuteNonQuery();                                                             // Transaction

                // broker_1 image path
                comm.Parameters["key1"].Value = KEY1_BROKER1;                                       // broker_1
                comm.Parameters["key2"].Value = KEY2_IMAGE_PATH;	                    // image path
                comm.Parameters["value"].Value = "http://" + brokerIp + ":" + port;
                comm.ExecuteNonQuery();                                                             // Transaction


                // broker_1 ip
                comm.Parameters["key1"].Value = KEY1_BROKER1;                                       // broker_1
                comm.Parameters["key2"].Value = KEY2_IP_ADR;	                        // ip
                comm.Parameters["value"].Value = brokerIp;
                comm.ExecuteNonQuery();                                                             // Transaction

                // broker_1 port
                comm.Parameters["key1"].Value = KEY1_BROKER1;                                       // broker_1
                comm.Parameters["key2"].Value = KEY2_PORT;	                            // port
                comm.Parameters["value"].Value = port;
                comm.ExecuteNonQuery();                                                             // Transaction

                // broker_1 mac
                comm.Parameters["key1"].Value = KEY1_BROKER1;                                       // broker_1
                comm.Parameters["key2"].Value = KEY2_MAC_ADR;	                        // mac
                comm.Parameters["value"].Value = brokerMac;
                comm.ExecuteNonQuery();                                                             // Transaction

                // basic_message ip
                comm.Parameters["key1"].Value = KEY1_BASIC_MESSAGE;                                 // basic_message
                comm.Parameters["key2"].Value = KEY2_IP_ADR;	                        // ip
                // From here on, the face-match server's address is written where the broker update
                // writes the broker's.
                comm.Parameters["value"].Value = faceIp;
                comm.ExecuteNonQuery();                                                             // Transaction

                // img_save_path ip
                comm.Parameters["key1"].Value = KEY1_IMAGE_PATH;                                      // img_save_path
                comm.Parameters["key2"].Value = KEY2_URI;	                             // uri
                string value = "http://" + faceIp;
                value = value + ":" + port;
                comm.Parameters["value"].Value = value;
                comm.ExecuteNonQuery();                                                             // Transaction

                // rt_alarm ip
                comm.Parameters["key1"].Value = KEY1_RT_ALARM;                                      // rt_alarm
                comm.Parameters["key2"].Value = KEY2_IP_ADR;	                        // ip
                comm.Parameters["value"].Value = faceIp;
                comm.ExecuteNonQuery();                                                             // Transaction

                // server ip
                comm.Parameters["key1"].Value = KEY1_SERVER;                                        // server
                comm.Parameters["key2"].Value = KEY2_IP_ADR;	                        // ip
                comm.Parameters["value"].Value = faceIp;
                comm.ExecuteNonQuery();                                                             // Transaction

                // server mac
                if (Utility.Instance.macAddressCheck(faceMac, string.Empty, false))
                {
                    // The server MAC row is written only when Utility.Instance.macAddressCheck
                    // returns true for faceMac; otherwise the stored MAC stays unchanged and
                    // twelve rows are updated instead of thirteen.
                    comm.Parameters["key1"].Value = KEY1_SERVER;                                        // server
                    comm.Parameters["key2"].Value = KEY2_MAC_ADR;	                        // mac
                    comm.Parameters["value"].Value = faceMac;
                    comm.ExecuteNonQuery();                                                             // Transaction
                }

                // server id
                comm.Parameters["key1"].Value = KEY1_SERVER;                                        // server
                comm.Parameters["key2"].Value = KEY2_ID;	                            // id
                // The server id row takes faceId as decimal text.
                comm.Parameters["value"].Value = faceId.ToString();
                comm.ExecuteNonQuery();                                                             // Transaction

                // node no
                comm.Parameters["key1"].Value = KEY1_NODE;                                          // node
                comm.Parameters["key2"].Value = KEY2_NODE_NO;                                       //no
                comm.Parameters["value"].Value = nodeNo.ToString();
                comm.ExecuteNonQuery();                                                             // Transaction

                // トランザクションコミット
                tran.Commit();
                // As in the broker update, row counts are not checked, so true only means that no
                // statement threw.
                ret = true;
            }
            catch (Exception ex)
            {
                // 0203
                MessageBox.Show(Properties.Resources.dmsg0203 + Environment.NewLine + ex.Message,
                                Properties.Resources.dmsg0040, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // A failure before the commit was shown to the user as a dialog with dmsg0203 and the
            // exception text, and the result stays false.
            return ret;
        }
    }
}
