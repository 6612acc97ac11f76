/*
 * Reads and writes the alive_monitoring_info and parameter_info tables of the BRK and OMM
 * PostgreSQL databases through Npgsql. Methods that take an NpgsqlConnection run on the caller's
 * open connection and leave closing it, and any reader they return, to the caller. Methods that
 * take an IP address build their own connection string from the constants, open it, and close it
 * before returning. alive_monitoring_info rows are soft-deleted by setting delete_flg to 1, so
 * every read of that table filters on delete_flg=0. Reading methods write errors to the console,
 * writing methods show a WPF message box, and all of them return false on failure.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using Npgsql;

namespace TELRARA900UtilityTool.Utility
{
    /*
     * @file    UtilityDbSvrInfo.cs
     * @brief   データベースサーバー情報クラス
     * @note    ユーティリティツールのみで使用するための簡素化した汎用クラスのため、元ソースが分からない場合は触らないこと
    */
    class DbServerInfo
    {
        #region 定数定義
        /// <summary>
        /// A connection string is OMM_CONNECT_SQL1, the host address, a semicolon and one suffix:
        /// OMM_CONNECT_SQL2 selects the OMM database and OMM_CONNECT_SQL3 the BRK database, both on
        /// port 5432.
        /// </summary>
        private const string OMM_CONNECT_SQL1 = "Server=";
        private const string OMM_LOCAL_SERVER = "127.0.0.1";
        private const string OMM_CONNECT_SQL2 = "Port=5432;User Id=OMM_USER;Password=OMM_USER_PASS;Database=OMM;";
        private const string OMM_CONNECT_SQL3 = "Port=5432;User Id=BRK_USER;Password=BRK_USER_PASS;Database=BRK;";
        #endregion

        #region DBキー定義
        /// <summary>
        /// key1 and key2 values that together pick one parameter_info row;
        /// parameterInfoUpdateCommon pairs them, for example broker_1 with ip_address.
        /// </summary>
        private const string KEY1_BASIC_MESSAGE                 = "basic_Message";
        private const string KEY1_IMAGE_PATH                    = "img_save_path";
        private const string KEY1_RT_ALARM                      = "rt_alarm";
        private const string KEY1_SERVER                        = "server";
        private const string KEY1_NODE                          = "node";
        private const string KEY1_BROKER1                       = "broker_1";
        private const string KEY1_BROKER2                       = "broker_2";
        private const string KEY1_FM_NODE                       = "pair_fm_node";
        private const string KEY2_IP_ADR                        = "ip_address";
        private const string KEY2_PORT                          = "port";
        private const string KEY2_MAC_ADR                       = "mac_address";
        private const string KEY2_URI                           = "URI";
        private const string KEY2_ID                            = "id";
        private const string KEY2_NODE_NO                       = "no";
        private const string KEY2_MANAGE_IPA                    = "brokermanager_ip_address";
        private const string KEY2_MANAGE_PORT                   = "brokermanager_port";
        private const string KEY2_IMAGE_PATH                    = "img_save_path_uri";
        #endregion

        #region インスタンスパターン
        /// <summary>
        /// Created on the first read of Instance and reused afterwards; the class keeps no other
        /// state.
        /// </summary>
        static DbServerInfo instance;
        public static DbServerInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DbServerInfo();
                }
                return instance;
            }
        }
        #endregion


        #region 異常通知サーバ情報テーブルアクセスメソッド
        /// <summary>
        /// Runs sql on the caller's open connection and passes the open reader back through dr; the
        /// caller reads it and closes it. If execution throws, the message goes to the console, dr
        /// keeps whatever the caller passed in, and the method returns false.
        /// </summary>
        private bool aliveMonitoringInfoGetCmn(NpgsqlConnection conn, string sql, ref NpgsqlDataReader dr)
        {
            bool ret = false;

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                dr = cmd.ExecuteReader();
                ret = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("alive_monitoring_info: " + ex.Message);
            }
            return ret;
        }
        public bool aliveMonitoringInfoGet(NpgsqlConnection conn, ref NpgsqlDataReader dr)
        {
            bool ret = false;

            // Reader columns 0 to 6 follow this select list, and rows arrive sorted by node_type.
            string sql = "SELECT alive_monitoring_info_id, ip_address, port, node_type, node_no, node_br_no, server_state FROM alive_monitoring_info "
                        + "WHERE delete_flg=0 ORDER BY node_type ASC;";

            if(aliveMonitoringInfoGetCmn(conn, sql, ref dr))
            {
                ret = true;
            }

            return ret;
        }
        public bool serverIdGet(NpgsqlConnection conn, string ipa, short type, ref long aid)
        {
            bool ret = false;
            NpgsqlDataReader dr = null;

            // -1 means not found, and it stays -1 unless some row matches.
            aid = -1;

            string sql2 = "SELECT alive_monitoring_info_id, ip_address, node_type FROM alive_monitoring_info "
                        + "WHERE delete_flg=0";

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql2, conn);

                dr = cmd.ExecuteReader();

                // Scans every non-deleted row and matches in code: the address through
                // Utility.Instance.ipV4AddressSameCheck, the type by equality. If several rows
                // match, the last one read wins, and without ORDER BY the order of rows is not
                // fixed.
                while (dr.Read())
                {
                    // The casts expect text, smallint and bigint columns. A NULL or another type
                    // throws InvalidCastException, which is caught below and returns false.
                    string tmpIpa = (string)dr[1];
                    short tmpType = (short)dr[2];
                    if(Utility.Instance.ipV4AddressSameCheck(tmpIpa, ipa) == true && type == tmpType)
                    {
                        aid = (long)dr[0];
                    }

                }
                if (aid != -1)
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Closes the reader on every path, so the caller's connection can run its next
                // command.
                if (dr != null) dr.Close();
            }
            return ret;
        }

        //  ビーアイデータベース：異常通知サーバテーブル設定処理
        public bool aliveMonitoringInfoSet(string brkIp, ref long aliveid, string ipa, string port, short type, short no, short brno, short redun)
        {
            bool ret = false;

            // aliveid stays -1 if opening, the insert or the select fails, or if the select finds
            // no row.
            aliveid = -1;

            //  接続文字列の差し替え
            string tmpConnectDb = OMM_CONNECT_SQL1;
            // Connects to the BRK database on brkIp.
            tmpConnectDb += brkIp + ";" + OMM_CONNECT_SQL3;

            //  変更日時を取得する。
            DateTime dt = System.DateTime.Now;
            //  UTCに変換する
            string updDt = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

            string tmpQuery = string.Empty;
            //  insert文作成（指定VALUE）
            tmpQuery  = "INSERT INTO alive_monitoring_info (ip_address, port, node_type, node_no, node_br_no, server_state, unavailable_flg, last_communication_datetime, delete_flg, create_user, create_datetime, update_user, update_datetime) ";
            tmpQuery += "VALUES( :ipa, :port, ";
            // Numeric arguments go straight into the SQL text, while ip_address and port go
            // through the :ipa and :port parameters. server_state takes redun, and unavailable_flg
            // starts at 0.
            tmpQuery += type + ", " + no + ", " + brno + ", " + redun + ", " + 0 + ", ";
            // The same UTC timestamp fills last_communication_datetime, create_datetime and
            // update_datetime, and both user columns are set to 'system'.
            tmpQuery += "'" + updDt + "', ";
            tmpQuery += 0 + ", "; //delete_flg
            tmpQuery += "'system', '" + updDt + "', ";
            tmpQuery += "'system', '" + updDt + "') ";
            tmpQuery += ";";

            string selQuery;
            // The insert does not return the new id, so it is read back by address and node type.
            selQuery = "SELECT alive_monitoring_info_id FROM alive_monitoring_info WHERE ip_address=:ipa AND node_type=" + type.ToString() 
                        + " AND delete_flg = 0 ORDER BY alive_monitoring_info_id ASC;";

            //  接続処理
            NpgsqlConnection connBrkLoc = new NpgsqlConnection(tmpConnectDb);

            try
            {
                connBrkLoc.Open();

                //  指定データの修正を実行
                NpgsqlCommand execInsertData = new NpgsqlCommand(tmpQuery, connBrkLoc);
                execInsertData.Parameters.AddWithValue("ipa", ipa ?? string.Empty);
                execInsertData.Parameters.AddWithValue("port", port ?? string.Empty);
                execInsertData.ExecuteNonQuery();

                NpgsqlCommand selAlive = new NpgsqlCommand(selQuery, connBrkLoc);
                selAlive.Parameters.AddWithValue("ipa", ipa ?? string.Empty);
                NpgsqlDataReader selResult = selAlive.ExecuteReader();

                // Rows come in ascending id order and each one overwrites aliveid, so aliveid ends
                // as the largest matching id.
                while (selResult.Read())
                {
                    //  ID情報を取得。
                    aliveid = selResult.GetInt64(0);
                }
                // ret is true even when the select found no row, in which case aliveid is still
                // -1.
                ret = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Datavase Read Error !!" + System.Environment.NewLine + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Runs on every path, including after the error dialog.
                connBrkLoc.Close();
            }
            return ret;
        }

        //  ビーアイデータベース：異常通知サーバテーブル更新処理
        public bool aliveMonitoringInfoUpdate(string brkIp, long aliveid, string ipa, string port, short type, short no, short brno, short redun)
        {
            bool ret = false;

            //  接続文字列の差し替え
            string tmpConnectDb = OMM_CONNECT_SQL1;
            tmpConnectDb += brkIp + ";" + OMM_CONNECT_SQL3;

            //  変更日時を取得する。
            DateTime dt = System.DateTime.Now;
            //  UTCに変換する
            string updDt = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

            string tmpQuery = string.Empty;
            //  update文作成（指定VALUE）
            tmpQuery  = "UPDATE  alive_monitoring_info SET ip_address = :ipa, port = :port, node_type = " + type + ", node_no = " + no + ", node_br_no = " + brno + ", server_state = " + redun + ", update_datetime = '" + updDt + "' ";
            // Matches by id only: create fields and update_user keep their values, and delete_flg
            // is not checked, so a soft-deleted row is updated as well.
            tmpQuery += "WHERE alive_monitoring_info_id=" + aliveid;
            tmpQuery += ";";

            //  接続処理
            NpgsqlConnection connBrkLoc = new NpgsqlConnection(tmpConnectDb);

            try
            {
                connBrkLoc.Open();

                //  指定データの修正を実行
                NpgsqlCommand execInsertData = new NpgsqlCommand(tmpQuery, connBrkLoc);
                execInsertData.Parameters.AddWithValue("ipa", ipa ?? string.Empty);
                execInsertData.Parameters.AddWithValue("port", port ?? string.Empty);
                execInsertData.ExecuteNonQuery();
                // True as soon as the statement runs, even when no row has aliveid.
                ret = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Database Update Error !!" + System.Environment.NewLine + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                connBrkLoc.Close();
            }
            return ret;
        }

        //  ビーアイデータベース：異常通知サーバテーブル削除処理
        public bool aliveMonitoringInfoDelete(string brkIp, long aliveid)
        {
            bool ret = false;

            //  接続文字列の差し替え
            string tmpConnectDb = OMM_CONNECT_SQL1;
            tmpConnectDb += brkIp + ";" + OMM_CONNECT_SQL3;

            //  変更日時を取得する。
            DateTime dt = System.DateTime.Now;
            //  UTCに変換する
            string updDt = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

            string tmpQuery = string.Empty;
            //  update文作成（指定VALUE）
            tmpQuery  = "UPDATE  alive_monitoring_info SET delete_flg = 1" + ", update_datetime = '" + updDt + "' ";
            // Soft delete: the row stays in the table with delete_flg 1, which hides it from the
            // reads that filter on delete_flg=0. Returns true even when no row has aliveid.
            tmpQuery += "WHERE alive_monitoring_info_id=" + aliveid;
            tmpQuery += ";";

            //  接続処理
            NpgsqlConnection connBrkLoc = new NpgsqlConnection(tmpConnectDb);

            try
            {
                connBrkLoc.Open();

                //  指定データの修正を実行
                NpgsqlCommand execInsertData = new NpgsqlCommand(tmpQuery, connBrkLoc);
                execInsertData.ExecuteNonQuery();
                ret = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Database Update Error !!" + System.Environment.NewLine + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                connBrkLoc.Close();
            }
            return ret;
        }
        #endregion

        #region MACアドレス取得
        /// <summary>
        /// Runs sql on the caller's connection and stores column 0 of the last row read in mac;
        /// returns true only for a non-empty value. mac is cleared only after the query has
        /// started, so if execution throws, mac keeps the caller's value.
        /// </summary>
        public bool macAddressGetCmn(NpgsqlConnection conn, string sql, ref string mac)
        {
            bool ret = false;

            NpgsqlDataReader dr = null;

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);

                dr = cmd.ExecuteReader();

                mac = string.Empty;

                while (dr.Read())
                {
                    mac = (string)dr[0];
                }
                if (mac != string.Empty)
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                if (dr != null) dr.Close();
            }
            return ret;
        }
        //  ブローカーMAC先取得
        public bool brokerMacGet(NpgsqlConnection conn, ref string mac)
        {
            // Reads the server/mac_address entry of whichever database conn is open on; LIMIT 1
            // means the loop reads at most one row.
            string sql = "SELECT value FROM parameter_info WHERE Key1='server' AND Key2='mac_address' LIMIT 1;";

            return macAddressGetCmn(conn, sql, ref mac);
        }
        //  自身がブローカーの場合、こちらを使用する（パブリックIP対応）
        //  簡易ユーティリティでは使用しない
       public bool macAddressGetFromDb(NpgsqlConnection conn, ref string mac)
        {
            // Runs the same query as brokerMacGet, so both give the same result on the same
            // connection.
            string sql = "SELECT value FROM parameter_info WHERE Key1='server' AND Key2='mac_address' LIMIT 1;";
            return  macAddressGetCmn(conn, sql, ref mac);
        }
        #endregion
        #region パラメータ情報処理
        /*
         *  ブローカー情報登録（更新のみ行う）
         */
        public bool parameterInfoUpdateForBroker(string connIp, string brokerIp, string brokerMac, string faceIp, string faceMac, string aliveId, string nodeno, string mngPort, string port)
        {
            // Writes all thirteen keys into the BRK database on connIp.
            bool ret = false;

            //  判定条件がない為、対象データの有無関わらずBroker/FMのパラメータテーブルを更新する
            //  ブローカーIPを指定
            ret = parameterInfoUpdateBroker(connIp, brokerIp, brokerMac, faceIp, faceMac, aliveId, nodeno, mngPort, port);

            return ret;
        }
        /*
         *  FaceMatch情報登録（更新のみ行う）
         */
        public bool parameterInfoUpdateForFaceMatch(string connIp, string brokerIp, string brokerMac, string faceIp, string faceMac , string aliveId, string nodeno, string mngPort, string port)
        {
            // Writes the same values as parameterInfoUpdateForBroker, but into the OMM database on
            // connIp.
            bool ret = false;

            //  対象データの有無関わらず、更新処理を行う
            //  FMサーバのIPを指定
            ret = parameterInfoUpdateFaceMatch(connIp, brokerIp, brokerMac, faceIp, faceMac, aliveId, nodeno, mngPort, port);

            return ret;
        }


        //  ビーアイデータベース：パラメータ情報テーブル(ブローカー情報)更新処理
        private bool parameterInfoUpdateFaceMatch(string connIp, string brokerIp, string brokerMac, string faceIp, string faceMac, string aliveId, string nodeNo, string mngPort, string port)
        {
            bool ret = false;

            //  接続文字列の差し替え
            string tmpConnectDb = OMM_CONNECT_SQL1;
            // OMM_CONNECT_SQL2 selects the OMM database on connIp.
            tmpConnectDb += connIp + ";" + OMM_CONNECT_SQL2;

            //  接続処理
            NpgsqlConnection connOmm = new NpgsqlConnection(tmpConnectDb);

            try
            {
                connOmm.Open();
            }
            catch (Exception ee)
            {
                System.Windows.MessageBox.Show("Database Connect Error !!" + System.Environment.NewLine + ee.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                // If the open fails, the error is shown and the method returns false before any
                // update is tried.
                return ret;
            }

            //  共通処理
            ret = parameterInfoUpdateCommon(connOmm, brokerIp, brokerMac, faceIp, faceMac, aliveId, nodeNo, mngPort, port);

            connOmm.Close();

            return ret;
        }
        //  ビーアイデータベース：パラメータ情報テーブル(ブローカー情報)更新処理
        private bool parameterInfoUpdateBroker(string connIp, string brokerIp, string brokerMac, string faceIp, string faceMac, string aliveId, string nodeNo, string mngPort, string port)
        {
            bool ret = false;

            //  接続文字列の差し替え
            string tmpConnectDb = OMM_CONNECT_SQL1;
            // OMM_CONNECT_SQL3 selects the BRK database on connIp.
            tmpConnectDb += connIp + ";" + OMM_CONNECT_SQL3;

            //  接続処理
            NpgsqlConnection connBrk = new NpgsqlConnection(tmpConnectDb);

            try
            {
                connBrk.Open();
            }
            catch (Exception ee)
            {
                System.Windows.MessageBox.Show("Database Connect Error !!" + System.Environment.NewLine + ee.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return ret;
            }
            //  共通処理
            ret = parameterInfoUpdateCommon(connBrk, brokerIp, brokerMac, faceIp, faceMac, aliveId, nodeNo, mngPort, port);

            connBrk.Close();

            return ret;
        }
        //  ビーアイデータベース：パラメータ情報テーブル(ブローカー情報)更新処理。コネクション単位で記述

        private bool parameterInfoUpdateCommon(NpgsqlConnection conn, string brokerIp, string brokerMac, string faceIp, string faceMac, string aliveId, string nodeNo, string mngPort, string port)
        {
            // Thirteen UPDATEs run inside one transaction on conn. If any of them throws, Commit is
            // never reached, and the caller's Close discards the open transaction, so no key
            // changes.
            bool ret = false;

            try
            {
                //  共通SQL
                DateTime dt = System.DateTime.Now;
                // One timestamp, taken once, goes into update_datetime on all thirteen rows.
                string updDt = DtimeConvert.Instance.ConvertLocalToUtcDatetime(dt);

                // Only existing rows change: a key pair with no row matches nothing and raises no
                // error, because the row count from ExecuteNonQuery is ignored.
                string updSql = "UPDATE parameter_info SET value = :value, update_datetime = '" + updDt + "' where key1 = :key1 and key2 = :key2";
                NpgsqlCommand updCmd = new NpgsqlCommand(updSql, conn);
                updCmd.Parameters.Add(new NpgsqlParameter("key1", DbType.String));
                updCmd.Parameters.Add(new NpgsqlParameter("key2", DbType.String));
                updCmd.Parameters.Add(new NpgsqlParameter("value", DbType.String));

                // Prepared once and then executed thirteen times with only the parameter values
                // changed.
                updCmd.Prepare();

                NpgsqlTransaction tran = conn.BeginTransaction();

                //  ブローカーIP（ブローカーのIPアドレス）
                updCmd.Parameters["key1"].Value = KEY1_BROKER1;
                // broker_1 gets the broker address twice, as brokermanager_ip_address and as
                // ip_address, with mngPort as brokermanager_port and port as port.
                updCmd.Parameters["key2"].Value = KEY2_MANAGE_IPA;
                updCmd.Parameters["value"].Value = brokerIp;
                updCmd.ExecuteNonQuery();
                updCmd.Parameters["key2"].Value = KEY2_MANAGE_PORT;
                updCmd.Parameters["value"].Value = mngPort;
                updCmd.ExecuteNonQuery();

                //  画像保存先path
                updCmd.Parameters["key1"].Value = KEY1_BROKER1;
                updCmd.Parameters["key2"].Value = KEY2_IMAGE_PATH;
                updCmd.Parameters["value"].Value = "http://" + brokerIp + ":" + port;
                updCmd.ExecuteNonQuery();


                //  broker_1
                updCmd.Parameters["key1"].Value = KEY1_BROKER1;
                updCmd.Parameters["key2"].Value = KEY2_IP_ADR;
                updCmd.Parameters["value"].Value = brokerIp;
                updCmd.ExecuteNonQuery();

                //  broker_1
                updCmd.Parameters["key1"].Value = KEY1_BROKER1;
                updCmd.Parameters["key2"].Value = KEY2_PORT;
                updCmd.Parameters["value"].Value = port;
                updCmd.ExecuteNonQuery();
                //  broker_1
                updCmd.Parameters["key1"].Value = KEY1_BROKER1;
                updCmd.Parameters["key2"].Value = KEY2_MAC_ADR;
                updCmd.Parameters["value"].Value = brokerMac;
                updCmd.ExecuteNonQuery();

                // From here on, basic_Message, rt_alarm and server each take faceIp as ip_address;
                // server also takes faceMac and aliveId, and node takes nodeNo.
                updCmd.Parameters["key1"].Value = KEY1_BASIC_MESSAGE;
                updCmd.Parameters["key2"].Value = KEY2_IP_ADR;
                updCmd.Parameters["value"].Value = faceIp;
                updCmd.ExecuteNonQuery();

                updCmd.Parameters["key1"].Value = KEY1_IMAGE_PATH;
                updCmd.Parameters["key2"].Value = KEY2_URI;
                string imgSavePath = @"http://" + faceIp;
                imgSavePath = imgSavePath + ":" + port;
                updCmd.Parameters["value"].Value = imgSavePath;
                updCmd.ExecuteNonQuery();


                updCmd.Parameters["key1"].Value = KEY1_RT_ALARM;
                updCmd.Parameters["key2"].Value = KEY2_IP_ADR;
                updCmd.Parameters["value"].Value = faceIp;
                updCmd.ExecuteNonQuery();

                updCmd.Parameters["key1"].Value = KEY1_SERVER;
                updCmd.Parameters["key2"].Value = KEY2_IP_ADR;
                updCmd.Parameters["value"].Value = faceIp;
                updCmd.ExecuteNonQuery();

                updCmd.Parameters["key1"].Value = KEY1_SERVER;
                updCmd.Parameters["key2"].Value = KEY2_MAC_ADR;
                updCmd.Parameters["value"].Value = faceMac;
                updCmd.ExecuteNonQuery();

                updCmd.Parameters["key1"].Value = KEY1_SERVER;
                updCmd.Parameters["key2"].Value = KEY2_ID;
                updCmd.Parameters["value"].Value = aliveId;
                updCmd.ExecuteNonQuery();

                updCmd.Parameters["key1"].Value = KEY1_NODE;
                updCmd.Parameters["key2"].Value = KEY2_NODE_NO;
                updCmd.Parameters["value"].Value = nodeNo;
                updCmd.ExecuteNonQuery();


                tran.Commit();
                ret = true;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Database Update Error !!" + System.Environment.NewLine + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return ret;
        }
        #endregion
    }
}
