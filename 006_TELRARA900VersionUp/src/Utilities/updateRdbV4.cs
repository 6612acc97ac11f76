/*
 * Upgrades the PostgreSQL databases named in BRK_INFO, OMM_INFO and MM_INFO with v4.0 script
 * files, and moves notification destinations from the OMM database into terminal_info in the BRK
 * database. A caller builds updateRdbV4 with the tool's base directory and sets SrvIp, SrvPort and
 * PostgresPassword. It can then test the postgres login with CheckConnection and make roles and
 * databases with CreateBRK, CreateOMM and CreateMM. Next, updateBRK, updateOMM and updateMM run
 * the script lists, and ConvertNotificationDestination runs last. The update methods log in as the
 * roles the Create methods make, so those must run first. Each public method opens its own Npgsql
 * connections and reports a bool result plus an out message.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using TELRARA900VersionUp.Utilities.SystemUnit;
using TELRARA900UtilityTool.Utility;

namespace TELRARA900VersionUp.Utilities
{
    public class updateRdbV4
    {

        /// <summary>
        /// Each *_INFO array holds the database name, the role name and that role's password, in
        /// that order. Connection strings, createRole and createDB read them as [0], [1] and [2].
        /// </summary>
        private static readonly string[] BRK_INFO = { "BRK", "BRK_USER", "BRK_USER_PASS" };
        private static readonly string[] OMM_INFO = { "OMM", "OMM_USER", "OMM_USER_PASS" };
        private static readonly string[] MM_INFO = { "MM", "MM_USER", "MM_USER_PASS" };

        /// <summary>
        /// Each *_CREATE_TABLE_SQLS list is one upgrade step for its database, and executeSqls runs
        /// its files in array order on one shared connection.
        /// </summary>
        private static string[] BRK_CREATE_TABLE_SQLS = 
        {
              @"\script\v4.0\Broker\BRK\01_table\ALTER_TABLE_rt_alarm_matching_info.sql"
            , @"\script\v4.0\Broker\BRK\02_ins\parameter_info.sql"
        };


        private static string[] OMM_CREATE_TABLE_SQLS = 
        { 
               @"\script\v4.0\FMnode\OMM\clear.sql"
             , @"\script\v4.0\FMNode\OMM\01_table\ALTER_TABLE_rt_alarm_matching_info.sql"
             , @"\script\v4.0\FMnode\OMM\02_ins\parameter_info.sql"
        };

        private static string[] MM_CREATE_TABLE_SQLS ={
              @"\script\v4.0\FMnode\MM\clear.sql",
 @"\script\v4.0\FMNode\MM\01_table\ALTER_TABLE_face_md_data_related_info.sql",
 @"\script\v4.0\FMNode\MM\01_table\ALTER_TABLE_regist_work.sql",
 @"\script\v4.0\FMNode\MM\01_table\ALTER_TABLE_person_regist_work.sql",
 @"\script\v4.0\FMNode\MM\03_pgsql\fnc_person_face_md_data_related_info_update.sql"
 
        };




        /// <summary>
        /// postgres user info
        /// </summary>
        private string[] POSTGRES_INFO = { "postgres", "postgres", "postgres" };

        /// <summary>
        /// Used as the server for every connection except the BRK one in
        /// ConvertNotificationDestination, which takes its host from OMM's parameter_info.
        /// m_ServerPort is used for all of them.
        /// </summary>
        private string m_ServerIp = "127.0.0.1";
        private int m_ServerPort = 5432;

        /// <summary>
        /// Base directory that executeSqls puts in front of each script path by plain string
        /// concatenation.
        /// </summary>
        private string m_CurrentDir = "";

        public string SrvIp
        {
            get { return m_ServerIp; }
            set { m_ServerIp = value; }
        }

        public int SrvPort
        {
            get { return m_ServerPort; }
            set { m_ServerPort = value; }
        }

        /// <summary>
        /// Writes the password slot of this instance's postgres login array, which CheckConnection
        /// and the Create methods use. The per-database passwords in the static *_INFO arrays do
        /// not change.
        /// </summary>
        public string PostgresPassword
        {
            get { return POSTGRES_INFO[2]; }
            set { POSTGRES_INFO[2] = value; }
        }

        /// <summary>
        /// Stored unchanged. For example, "C:\tool" plus
        /// "\script\v4.0\Broker\BRK\02_ins\parameter_info.sql" gives
        /// "C:\tool\script\v4.0\Broker\BRK\02_ins\parameter_info.sql".
        /// </summary>
        public updateRdbV4(string currentDir)
        {
            m_CurrentDir = currentDir;
        }

        /// <summary>
        /// Needs the BRK role and database made by CreateBRK, because executeSqls connects with the
        /// BRK_INFO login.
        /// </summary>
        public bool updateBRK(out string message)
        {
            return executeSqls(BRK_INFO, BRK_CREATE_TABLE_SQLS, out message);
        }

        public bool updateMM(out string message)
        {
            return executeSqls(MM_INFO, MM_CREATE_TABLE_SQLS, out message);
        }
        public bool updateOMM(out string message)
        {
            return executeSqls(OMM_INFO, OMM_CREATE_TABLE_SQLS, out message);
        }


        /// <summary>
        /// Only proves that the postgres role can open the postgres database on SrvIp:SrvPort; no
        /// statement is run.
        /// </summary>
        public bool CheckConnection(out string message)
        {
            bool rtnFlag = false;
            message = "";

            string connString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString()
                + ";User Id=" + POSTGRES_INFO[1] + ";Password=" + POSTGRES_INFO[2] + ";Database=" + POSTGRES_INFO[0] + ";";
            // Command and connect timeouts come from the application settings DBCMDTO and DBCONTO,
            // and only this connection string sets them.
            connString += "CommandTimeOut=" + TELRARA900VersionUp.Properties.Settings.Default.DBCMDTO + ";";
            connString += "TimeOut=" + TELRARA900VersionUp.Properties.Settings.Default.DBCONTO + ";";

            Npgsql.NpgsqlConnection conn = new Npgsql.NpgsqlConnection(connString);
            try
            {
                string strSql;

                conn.Open();
                rtnFlag = true;
            }
            catch (Npgsql.NpgsqlException pe)
            {
                message += pe.Message;
                rtnFlag = false;
            }
            catch (Exception e)
            {
                message = e.Message;
                rtnFlag = false;
            }
            finally
            {
                //close sql connection
                conn.Close();
            }

            return rtnFlag;
        }
        /// <summary>
        /// Connects as the target database's own role, not as postgres, so the role and database
        /// must already exist. If the connection fails, nothing is run. A file-read error or a failed
        /// script stops the remaining files and makes the method return false.
        /// </summary>
        private bool executeSqls(string[] db_info, string[] sqls, out string message)
        {
            // Stays false on every early return and becomes true only after the last file has run
            // without error.
            bool rtn = false;
            message = "";

            //database connection
            string connString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString()
                + ";User Id=" + db_info[1] + ";Password=" + db_info[2] + ";Database=" + db_info[0] + ";";
            Npgsql.NpgsqlConnection conn = new Npgsql.NpgsqlConnection(connString);
            try
            {
                // This one connection serves every file in the list, so all scripts run in one
                // session in array order.
                conn.Open();
            }
            catch (Exception e)
            {
                message = e.Message;
                return rtn;
            }

            try
            {
                foreach (string sqlFile in sqls)
                {
                    string sql = "";
                    string strMessage = "";
                    // Files are decoded as Shift_JIS, and the whole text goes to executeSql as a
                    // single command text, so one file may hold several statements.
                    using (StreamReader sr = new StreamReader(
                        m_CurrentDir + sqlFile, Encoding.GetEncoding("Shift_JIS")))
                    {
                        // 読み込んだ結果をすべて取得する
                        sql = sr.ReadToEnd();
                    }
                    // A script that fails stops the remaining files with its message.
                    if (!executeSql( sql, conn, out strMessage ))
                    {
                        // Returning from inside the try still runs the finally block, so the
                        // connection is closed on this path too.
                        message = strMessage;
                        return rtn;
                    }
                }
                

                //すべて処理が終わったらtrue
                rtn = true;
            }
            catch (Npgsql.NpgsqlException pe)
            {

                //データベースのエラー処理
                message = pe.Message;

                rtn = false;
            }
            catch (Exception e)
            {
                //エラー処理
                message = e.Message;
                rtn = false;
            }
            finally
            {
                //データベースの接続をクローズ
                conn.Close();
            }
            return rtn;
        }

        /// <summary>
        /// Logs in as postgres and creates the BRK role, then a database owned by it. The role must
        /// come first because CREATE DATABASE names it as owner. Both steps accept an existing
        /// object, so a second call also succeeds.
        /// </summary>
        public bool CreateBRK(out string message)
        {
            bool rtnFlag = false;
            message = "";

            string connString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString()
                + ";User Id=" + POSTGRES_INFO[1] + ";Password=" + POSTGRES_INFO[2] + ";Database=" + POSTGRES_INFO[0] + ";";

            Npgsql.NpgsqlConnection conn = new Npgsql.NpgsqlConnection(connString);
            try
            {
                string strCrateDbLog = "";
                conn.Open();

                //ロール作成
                if (!createRole(BRK_INFO[1], BRK_INFO[2], conn, out strCrateDbLog))
                {
                    message = strCrateDbLog;
                    return rtnFlag;
                }

                //データベース作成
                if (!createDB(BRK_INFO[0], BRK_INFO[1], conn, out strCrateDbLog))
                {
                    message = strCrateDbLog;
                    return rtnFlag;
                }


                rtnFlag = true;
            }
            catch (Npgsql.NpgsqlException pe)
            {
                message += pe.Message;
                rtnFlag = false;
            }
            catch (Exception e)
            {
                message = e.Message;
                rtnFlag = false;
            }
            finally
            {
                conn.Close();
            }

            return rtnFlag;
        }

        /// <summary>
        /// OMMデータベース作成
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool CreateOMM(out string message)
        {
            // Same steps as CreateBRK with the OMM names: role first, then the database that role
            // owns.
            bool rtnFlag = false;
            message = "";

            //database connection
            string connString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString()
                + ";User Id=" + POSTGRES_INFO[1] + ";Password=" + POSTGRES_INFO[2] + ";Database=" + POSTGRES_INFO[0] + ";";

            Npgsql.NpgsqlConnection conn = new Npgsql.NpgsqlConnection(connString);

            try
            {
                string strCrateDbLog = "";
                conn.Open();

                //ロール作成
                if (!createRole(OMM_INFO[1], OMM_INFO[2], conn, out strCrateDbLog))
                {
                    message = strCrateDbLog;
                    return rtnFlag;
                }

                //データベース作成
                if (!createDB(OMM_INFO[0], OMM_INFO[1], conn, out strCrateDbLog))
                {
                    message = strCrateDbLog;
                    return rtnFlag;
                }


                rtnFlag = true;
            }
            catch (Npgsql.NpgsqlException pe)
            {
                message += pe.Message;
                rtnFlag = false;
            }
            catch (Exception e)
            {
                message = e.Message;
                rtnFlag = false;
            }
            finally
            {
                conn.Close();
            }

            return rtnFlag;
        }

        /// <summary>
        /// Same two steps for MM. Either failure returns false with the PostgreSQL error text and
        /// leaves the BRK and OMM objects alone.
        /// </summary>
        public bool CreateMM(out string message)
        {
            bool rtnFlag = false;
            message = "";

            string connString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString()
                + ";User Id=" + POSTGRES_INFO[1] + ";Password=" + POSTGRES_INFO[2] + ";Database=" + POSTGRES_INFO[0] + ";";

            Npgsql.NpgsqlConnection conn = new Npgsql.NpgsqlConnection(connString);
            try
            {
                string strCrateDbLog = "";
                conn.Open();

                //ロール作成
                if (!createRole(MM_INFO[1], MM_INFO[2], conn, out strCrateDbLog))
                {
                    message = strCrateDbLog;
                    return rtnFlag;
                }

                //データベース作成
                if (!createDB(MM_INFO[0], MM_INFO[1], conn, out strCrateDbLog))
                {
                    message = strCrateDbLog;
                    return rtnFlag;
                }


                rtnFlag = true;
            }
            catch (Npgsql.NpgsqlException pe)
            {
                message += pe.Message;
                rtnFlag = false;
            }
            catch (Exception e)
            {
                message = e.Message;
                rtnFlag = false;
            }
            finally
            {
                conn.Close();
            }

            return rtnFlag;
        }


        /// <summary>
        /// Runs three phases, each on a fresh connection: read OMM destinations and the broker
        /// address, write them into BRK terminal_info, then drop the OMM source table. A failure in
        /// the first or second phase returns false before the next phase starts, so the source
        /// table is dropped only after all BRK writes finish.
        /// </summary>
        public bool ConvertNotificationDestination( out string message )
        {
            bool rtn = false;
            message = "";


            string hostAddr = "";

            // ommList holds OMM_NotificationDestinationInfo items. brkMac and brkHost map a MAC
            // address string or a host string to its terminal_info seq as a string.
            ArrayList ommList = new ArrayList();
            ArrayList brkList = new ArrayList();

            Hashtable brkMac = new Hashtable();
            Hashtable brkHost = new Hashtable();


            //OMMデータベース接続
            string connString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString()
                + ";User Id=" + OMM_INFO[1] + ";Password=" + OMM_INFO[2] + ";Database=" + OMM_INFO[0] + ";";
            Npgsql.NpgsqlConnection cnOMM = new Npgsql.NpgsqlConnection(connString);
            try
            {
                cnOMM.Open();
            }
            catch (Exception e)
            {
                message = e.Message;
                return rtn;
            }

            try
            {
                // Only the value column is kept. If several rows match, the last one read wins,
                // and that value becomes the server for the BRK connection.
                string strOmmServerIp = "SELECT key1, key2, value FROM parameter_info where key1='broker_1' and key2='ip_address';";
                string strOmmServerPort = "";

                // NpgsqlCommand クラスのインスタンス化
                //
                Npgsql.NpgsqlCommand command1 = new Npgsql.NpgsqlCommand(strOmmServerIp, cnOMM);

                //
                // NpgsqlDataReader クラスのインスタンス化
                //
                Npgsql.NpgsqlDataReader dr = command1.ExecuteReader();

                while (dr.Read())
                {
                    hostAddr = dr.GetString(2);
                }
                // Closed before the next command runs, because a Npgsql connection carries only
                // one open reader at a time.
                dr.Close();

                //
                // SELECT
                string sql = "SELECT host, port FROM notification_destination_information ;";

                // NpgsqlCommand クラスのインスタンス化
                //
                Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand(sql, cnOMM);

                //
                // NpgsqlDataReader クラスのインスタンス化
                //
                Npgsql.NpgsqlDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    OMM_NotificationDestinationInfo nInfo = new OMM_NotificationDestinationInfo();

                    // Host and port are kept as strings, and the port is later written into
                    // terminal_info as a quoted literal.
                    nInfo._host = reader.GetString(0);
                    nInfo._port = reader.GetString(1);

                    try
                    {
                        // Each destination host is resolved to a MAC address here. If this throws,
                        // the destination is kept without a MAC and migrated by host.
                        byte[] blHostMac = MacGet.Instance.getMacAddress(nInfo._host);
                        string strHostMac = string.Empty;

                        // If the bytes cannot be formatted, _mac keeps its default null, the same
                        // as when the lookup throws. A result of twelve zeros is stored as an
                        // empty string, which the BRK phase treats like a missing MAC and matches
                        // by host instead.
                        if (ParseAddress.Instance.macAddressSet(blHostMac, ref strHostMac))
                        {
                            //MACアドレスを取得できた場合
                            if (strHostMac != "000000000000")
                            {
                                nInfo._mac = strHostMac;
                            }
                            else
                            {
                                nInfo._mac = "";
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        nInfo._mac = null;
                    }
                    ommList.Add(nInfo);
                }

                rtn = true;

            }
            catch (Npgsql.NpgsqlException pe)
            {
                //データベースのエラー処理
                message = pe.Message;

                rtn = false;
            }
            catch (Exception e)
            {
                //エラー処理
                message = e.Message;
                rtn = false;
            }
            finally
            {
                //データベースの接続をクローズ
                cnOMM.Close();
            }
            // Stops before BRK is touched when reading OMM failed; message already holds the
            // reason.
            if (!rtn)
            {
                return rtn;
            }


            //BRKデータベース接続
            connString = "Server=" + hostAddr + ";Port=" + m_ServerPort
                + ";User Id=" + BRK_INFO[1] + ";Password=" + BRK_INFO[2] + ";Database=" + BRK_INFO[0] + ";";

            // The variable cnOMM is reused here for the BRK database, reached at the
            // parameter_info address on SrvPort.
            cnOMM = new Npgsql.NpgsqlConnection(connString);

            try
            {
                cnOMM.Open();

                // Only rows with delete_flg=0 are indexed, so a MAC or host that appears only on
                // deleted rows is not found and leads to an insert.
                string strSql = "SELECT seq, mac_address, host FROM terminal_info WHERE delete_flg=0;";

                Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(strSql, cnOMM);

                Npgsql.NpgsqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // A row with a null MAC or host is left out of that map, so it can be found
                    // only through its other column.
                    if ( !dr.IsDBNull(1) )
                    {
                        // When two live terminal_info rows share the same MAC or the same host,
                        // the seq of the later row is kept.
                        brkMac[dr.GetString(1)] = dr.GetInt32(0).ToString();
                    }

                    if (!dr.IsDBNull(2) )
                    {
                        brkHost[dr.GetString(2)] = dr.GetInt32(0).ToString();
                    }
                }
                dr.Close();

                foreach (Object o in ommList)
                {
                    OMM_NotificationDestinationInfo info = (OMM_NotificationDestinationInfo)o;
                    string strSql2 = "";


                    //MAC アドレスをキーにして探す
                    if (info._mac == null) info._mac = "";
                    // Null becomes an empty string first because a Hashtable lookup with a null
                    // key throws. A missing key returns null and selects the insert branch. If a
                    // live row has an empty mac_address, an empty _mac finds it and takes the
                    // update branch.
                    string strSeq = (string)brkMac[info._mac];
                    if (strSeq == null)
                    {
                        //新規追加
                        if (info._mac.Length != 0)
                        {
                            // A MAC not yet in BRK is inserted with type 2 and
                            // rt_alarm_notification_division '3'. For example, host h, port p and
                            // MAC m give VALUES ('m', 'h', 'p', '3', '0', 2, 'system', now(),
                            // 'system', now()).
                            strSql2 = "INSERT INTO terminal_info(mac_address, host, port,";
                            strSql2 += " rt_alarm_notification_division, notification_flag, type,";
                            strSql2 += " create_user, create_datetime, update_user, update_datetime)";
                            strSql2 += " VALUES ('" + escapeLiteral(info._mac) + "', '" + escapeLiteral(info._host) + "', '"
                                + escapeLiteral(info._port) + "',";
                            strSql2 += " '3', '0', 2,  'system', now(), 'system', now());";
                        }
                        else
                        {
                            // Without a MAC, the destination is matched by host. An unknown host
                            // is inserted with type 1 and no mac_address, while a known host
                            // leaves strSql2 empty.
                            strSeq = (string)brkHost[info._host];
                            if (strSeq == null)
                            {
                                strSql2 = "INSERT INTO terminal_info(host, port,";
                                strSql2 += " rt_alarm_notification_division, notification_flag, type,";
                                strSql2 += " create_user, create_datetime, update_user, update_datetime)";
                                strSql2 += " VALUES ('" + escapeLiteral(info._host) + "', '"
                                    + escapeLiteral(info._port) + "',";
                                strSql2 += " '3', '0', 1,  'system', now(), 'system', now());";
                            }
                        }
                    }
                    else
                    {
                        //更新
                        strSql2 = "UPDATE terminal_info";
                        // A MAC already in BRK gets its host and port rewritten and type set to 2.
                        // The WHERE clause filters only on mac_address, so every row with that
                        // address changes, not only the live rows read above.
                        strSql2 += " SET host='" + escapeLiteral(info._host) + "', port='" + escapeLiteral(info._port) + "', ";
                        strSql2 += " update_datetime=now(), rt_alarm_notification_division='3', type=2";

                        //MAC アドレス
                        strSql2 += " WHERE mac_address='" + escapeLiteral(info._mac) + "';";
                    }

                    //
                    // NpgsqlCommand クラスのインスタンス化
                    //
                    if (strSql2.Length == 0) continue;
                    // strSql2 is empty only for a destination without a MAC whose host is already
                    // in BRK. Each statement commits on its own, so if one fails, rows written for
                    // earlier destinations stay written.
                    Npgsql.NpgsqlCommand cmd2 = new Npgsql.NpgsqlCommand(strSql2, cnOMM);

                    //
                    // ExecuteNonQuery メソッドで INSERT
                    //
                    int i = cmd2.ExecuteNonQuery();

                }

            }
            catch (Npgsql.NpgsqlException pe)
            {
                //データベースのエラー処理
                message += "\r\n" + pe.Message;

                rtn = false;
            }
            catch (Exception e)
            {
                //エラー処理
                message = e.Message + "\r\n";
                // For errors that are not database errors, the stack trace is added to the message
                // as well.
                message += e.StackTrace.ToString();
                rtn = false;
            }
            finally
            {
                //データベースの接続をクローズ
                cnOMM.Close();
            }

            if (!rtn)
            {
                return rtn;
            }

            //OMMデータベース接続
            connString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString()
                + ";User Id=" + OMM_INFO[1] + ";Password=" + OMM_INFO[2] + ";Database=" + OMM_INFO[0] + ";";
            cnOMM = new Npgsql.NpgsqlConnection(connString);
            try
            {
                cnOMM.Open();

                // Reached only after every destination has been written to BRK, so the source rows
                // are not lost if an earlier phase fails.
                string sql = "DROP TABLE notification_destination_information;";
                //
                // NpgsqlCommand クラスのインスタンス化
                //
                Npgsql.NpgsqlCommand cmd = new Npgsql.NpgsqlCommand(sql, cnOMM);

                //
                // ExecuteNonQuery メソッドで DROP
                //
                int i = cmd.ExecuteNonQuery();
            }
            catch (Npgsql.NpgsqlException pe)
            {
                //データベースのエラー処理
                message += "\r\n" + pe.Message;

                rtn = false;
            }
            catch (Exception e)
            {
                //エラー処理
                message = e.Message + "\r\n";
                message += e.StackTrace.ToString();
                rtn = false;
            }
            finally
            {
                //データベースの接続をクローズ
                cnOMM.Close();
            }


            return true;
        }

        /// <summary>
        /// SQL文字列リテラル用のエスケープ
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string escapeLiteral(string value)
        {
            // Doubles each single quote so a value can sit inside a '...' literal; for example,
            // a'b becomes 'a''b'. Null gives null, which string concatenation turns into an empty
            // literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// データベースの作成
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="owner"></param>
        /// <param name="conn"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool createDB(string dbName, string owner, Npgsql.NpgsqlConnection conn, out string message)
        {
            bool bRtn = false;
            message = "";

            // Names are double-quoted so PostgreSQL keeps them exactly as written, including case.
            // The database is created as UTF8 and owned by the given role.
            string strSql = "create database \"" + dbName + "\" WITH OWNER = \"" + owner + "\" ENCODING = 'UTF8'";

            // NpgsqlCommand クラスのインスタンス化
            //
            Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand(strSql, conn);

            //
            // ExecuteNonQuery メソッドで実行
            try
            {
                int i = command.ExecuteNonQuery();
                bRtn = true;
            }
            catch (Npgsql.NpgsqlException pe)
            {
                message += pe.Message;
                // Only a PostgresException carries SqlState; for other Npgsql errors the switch
                // sees null and the result stays false. 42P04 (duplicate database) counts as
                // success so a rerun passes this step, though message still holds the error text.
                switch ((pe as Npgsql.PostgresException)?.SqlState)
                {
                    case "42P04":
                        //データベースは既に作成されています。
                        bRtn = true;
                        break;
                    default: break;
                }
            }

            return bRtn;
        }

        /// <summary>
        /// ロールの作成
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="conn"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool createRole(string userName, string password, Npgsql.NpgsqlConnection conn, out string message)
        {
            bool bRtn = false;
            message = "";

            // The role gets LOGIN so executeSqls and ConvertNotificationDestination can connect as
            // it with the password from its *_INFO array.
            string strSql = "CREATE ROLE \"" + userName + "\" WITH LOGIN PASSWORD '" + password + "'";

            // NpgsqlCommand クラスのインスタンス化
            //
            Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand(strSql, conn);

            //
            // ExecuteNonQuery メソッドで実行
            try
            {
                int i = command.ExecuteNonQuery();
                bRtn = true;
            }
            catch (Npgsql.NpgsqlException pe)
            {
                message += pe.Message;
                // 42710 (duplicate object) counts as success, so the Create methods go on to the
                // database step when the role already exists.
                switch ((pe as Npgsql.PostgresException)?.SqlState)
                {
                    case "42710":
                        //'ROLE"は既に存在しています。。
                        bRtn = true;
                        break;
                    default: break;
                }
            }

            return bRtn;
        }

        /// <summary>
        /// SQLの実行
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="conn"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool executeSql(string sql, Npgsql.NpgsqlConnection conn, out string message)
        {
            bool bRtn = false;
            message = "";

            // NpgsqlCommand クラスのインスタンス化
            //
            Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand(sql, conn);

            //
            // ExecuteNonQuery メソッドで実行
            try
            {
                // Exceptions other than NpgsqlException are not caught here and reach the catch
                // blocks in executeSqls.
                int i = command.ExecuteNonQuery();
                bRtn = true;
            }
            catch (Npgsql.NpgsqlException pe)
            {
                message += pe.Message;
                // A script that hits 42710 (duplicate object) counts as run, so reapplying a file
                // that creates an existing object does not stop the list. executeSqls then ignores
                // the message.
                switch ((pe as Npgsql.PostgresException)?.SqlState)
                {
                    case "42710":
                        //オブジェクトは既に存在しています。
                        bRtn = true;
                        break;
                    default: break;
                }
            }

            return bRtn;
        }
    }

    /// <summary>
    /// 通知先情報（OMM)
    /// </summary>
    class OMM_NotificationDestinationInfo
    {
        public string _host;
        public string _port;
        /// <summary>
        /// Holds a formatted address, an empty string for a twelve-zero result, or null when the
        /// lookup threw or the bytes could not be formatted. Null becomes an empty string before
        /// matching.
        /// </summary>
        public string _mac;
    }

    /// <summary>
    /// 端末情報（BRK）
    /// </summary>
    class BRK_TerminalInfo
    {
        /// <summary>
        /// Fields mirror the seq, mac_address and host columns that ConvertNotificationDestination
        /// reads from terminal_info.
        /// </summary>
        public string _seq;
        public string _mac;
        public string _host;
    }

}
