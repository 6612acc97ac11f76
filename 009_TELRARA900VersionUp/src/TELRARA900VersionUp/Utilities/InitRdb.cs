/*
 * Creates the BRK, OMM and MM roles and databases on a PostgreSQL server through Npgsql, runs SQL
 * script files against each, and measures the age in days of the oldest MM record. The CreateX
 * methods log in as postgres to the postgres database, create the role, then create the database
 * owned by that role. The initilizeX methods log in as that role and run the script list in array
 * order. So CreateX must succeed before its initilizeX. Server address, port and postgres password
 * are instance settings read whenever a connection string is built. Each public method opens and
 * closes its own connection, catches exceptions and reports them through message with a false
 * result.
 */
#region ログ管理


using System;
using System.IO;
using System.Data;
using System.Text;
using Npgsql;

#endregion


namespace TELRARA900VersionUp.Utilities
{
    /// <summary>
    /// BRK/OMM/MM情報
    /// </summary>
    public class InitRdb
    {
        /// <summary>
        /// 各データベースの情報
        /// </summary>
        private static readonly string[] BRK_INFO = new string[] { "BRK", "BRK_USER", "BRK_USER_PASS" };
        /// <summary>
        /// Each array is read by position as [0] database name, [1] role name and [2] password,
        /// both in connection strings and in the CreateX calls.
        /// </summary>
        private static readonly string[] OMM_INFO = new string[] { "OMM", "OMM_USER", "OMM_USER_PASS" };
        private static readonly string[] MM_INFO = new string[] { "MM", "MM_USER", "MM_USER_PASS" };
        /// <summary>
        /// Unlike the arrays above, this one is per instance and not readonly, so PostgresPassword
        /// can replace element [2]; only the CreateX methods connect with it.
        /// </summary>
        private string[] POSTGRES_INFO = new string[] { "postgres", "postgres", "postgres" };

        /// <summary>
        /// BRKのテーブル作成SQL
        /// </summary>
        private static string[] BRK_CREATE_TABLE_SQLS = new string[]
        {
            "\\script\\v2.2\\Broker\\BRK\\01_table\\CREATE_TABLE_client_operation_history.sql",
            "\\script\\v2.2\\Broker\\BRK\\01_table\\CREATE_TABLE_client_operation_history_detail.sql",
            "\\script\\v2.2\\Broker\\BRK\\01_table\\CREATE_TABLE_history_data.sql",
            "\\script\\v2.2\\Broker\\BRK\\01_table\\CREATE_TABLE_monitoring_history.sql",
            "\\script\\v2.2\\Broker\\BRK\\01_table\\CREATE_TABLE_rt_alarm_history_update_data.sql",
            "\\script\\v2.2\\Broker\\BRK\\01_table\\ALTER_TABLE_rt_alarm_matching_info.sql",
            "\\script\\v2.2\\Broker\\BRK\\01_table\\ALTER_TABLE_terminal_info.sql",
            "\\script\\v2.2\\Broker\\BRK\\01_table\\CREATE_TRIGGER_client_operation_history.sql",
            "\\script\\v2.2\\Broker\\BRK\\01_table\\CREATE_TRIGGER_client_operation_history_detail.sql",
            "\\script\\v2.2\\Broker\\BRK\\01_table\\CREATE_TRIGGER_monitoring_history.sql",
            "\\script\\v2.2\\Broker\\BRK\\02_ins\\parameter_info.sql",
            "\\script\\v2.2\\Broker\\UPDATE_terminal_info.sql"
        };

        /// <summary>
        /// OMMのテーブル作成SQL
        /// </summary>
        private static string[] OMM_CREATE_TABLE_SQLS = new string[]
        {
            "\\script\\v2.2\\FMnode\\OMM\\01_table\\CREATE_TABLE_rt_alarm_reservation.sql",
            "\\script\\v2.2\\FMnode\\OMM\\01_table\\CREATE_TABLE_tmp_receive_info.sql",
            "\\script\\v2.2\\FMnode\\OMM\\01_table\\CREATE_TABLE_tmp_receive_info_process_history.sql",
            "\\script\\v2.2\\FMnode\\OMM\\01_table\\ALTER_TABLE_rt_alarm_history.sql",
            "\\script\\v2.2\\FMnode\\OMM\\01_table\\ALTER_TABLE_rt_alarm_matching_info.sql",
            "\\script\\v2.2\\FMnode\\OMM\\01_table\\ALTER_TABLE_terminal_info.sql",
            "\\script\\v2.2\\FMnode\\OMM\\01_table\\CREATE_TRIGGER_age_and_sex_statistical_info.sql",
            "\\script\\v2.2\\FMnode\\OMM\\01_table\\CREATE_TRIGGER_age_and_sex_statistical_info_detail.sql",
            "\\script\\v2.2\\FMnode\\OMM\\01_table\\DROP_TABLE_notification_method.sql",
            "\\script\\v2.2\\FMnode\\TRUNCATE_TABLE_terminal_info.sql"
        };

        /// <summary>
        /// MMのテーブル作成SQL
        /// </summary>
        private static string[] MM_CREATE_TABLE_SQLS = new string[]
        {
            "\\script\\v2.1\\ALTER_TABLE_face_md_data_related_info.sql",
            "\\script\\v2.1\\ALTER_TABLE_mddb_info.sql",
            "\\script\\v2.2\\FMnode\\MM\\01_table\\CREATE_TABLE_regist_work.sql",
            "\\script\\v2.2\\FMnode\\MM\\01_table\\ALTER_TABLE_face_md_data_related_info.sql",
            "\\script\\v2.2\\FMnode\\MM\\01_table\\ALTER_TABLE_regist_work.sql",
            "\\script\\v2.2\\FMnode\\MM\\01_table\\CREATE_TRIGGER_FACE_MD.sql"
        };

	/// <summary>
	/// サーバIP
	/// </summary>
        private string m_ServerIp = "127.0.0.1";
	/// <summary>
	/// サーバポート
	/// </summary>
        private int m_ServerPort = 5432;
	/// <summary>
	/// カレントディレクトリ
	/// </summary>
        private string m_CurrentDir = "";

	/// <summary>
	/// サーバIP
	/// </summary>
        public string SrvIp
        {
            // Read at the moment each method builds its connection string, so a new value affects
            // only later calls.
            get
            {
                return m_ServerIp;
            }
            set
            {
                m_ServerIp = value;
            }
        }

	/// <summary>
	/// サーバポート
	/// </summary>
        public int SrvPort
        {
            // Defaults to 5432, the standard PostgreSQL port.
            get
            {
                return m_ServerPort;
            }
            set
            {
                m_ServerPort = value;
            }
        }

	/// <summary>
	/// postgresユーザのパスワード
	/// </summary>
        public string PostgresPassword
        {
            // The setter changes only the postgres login used by CreateBRK, CreateOMM and
            // CreateMM; the other methods use the passwords in the per-database arrays.
            get
            {
                return POSTGRES_INFO[2];
            }
            set
            {
                POSTGRES_INFO[2] = value;
            }
        }

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="currentDir"></param>
        public InitRdb(string currentDir)
        {
            // Each script path begins with a backslash and is appended to this value as plain
            // text; Program passes the application base directory.
            m_CurrentDir = currentDir;
        }

	/// <summary>
	/// 最も古いデータの取得
	/// </summary>
	/// <param name="brkIpa"></param>
	/// <param name="del_term"></param>
	/// <param name="message"></param>
	/// <returns></returns>
        public bool GetLastDataDatetime(string brkIpa, out int del_term, out string message)
        {
            // Becomes true only when a date_ge row has actually been read.
            bool result = false;
            message = "";
            // -1 stays in place when no row is found or an exception occurs; Program treats a
            // negative value as failure.
            del_term = -1;
            // Logs in as the MM role to the MM database, so CreateMM must have run before.
            string connectionString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString() + ";User Id=" +
                MM_INFO[1] + ";Password=" + MM_INFO[2] + ";Database=" + MM_INFO[0] + ";";
            NpgsqlConnection conn = new NpgsqlConnection(connectionString);
            try
            {
                conn.Open();

                // テーブル名（年毎）を取得
                string tbl_NM = "";
                // Picks the name that sorts first among tables starting with
                // face_md_data_related_info_; with year suffixes that is the earliest year. In
                // LIKE each underscore matches any single character.
                string sql_Select_ExistTable = "select relname from pg_stat_user_tables where relname  like 'face_md_data_related_info_%' order by relname asc limit 1";
                NpgsqlCommand cmd_Select_ExistTable = new NpgsqlCommand(sql_Select_ExistTable, conn);
                NpgsqlDataReader reader_Select_ExistTable = cmd_Select_ExistTable.ExecuteReader();
                // If no table matches, tbl_NM stays empty, the next query fails into the catch
                // blocks, and del_term stays -1.
                if (reader_Select_ExistTable.Read())
                {
                    tbl_NM = reader_Select_ExistTable.GetString(0);
                }
                // The reader must be closed before another command runs on the same connection,
                // because Npgsql allows only one open reader per connection.
                reader_Select_ExistTable.Close();

                // 最も古いデータの日時を取得
                string sql_Select_date_ge = "select date_ge from \"" + tbl_NM.Replace("\"", "\"\"") + "\" order by date_ge asc limit 1";
                NpgsqlCommand cmd_Select_date_ge = new NpgsqlCommand(sql_Select_date_ge, conn);
                NpgsqlDataReader reader_Select_date_ge = cmd_Select_date_ge.ExecuteReader();
                if (reader_Select_date_ge.Read())
                {
                    DateTime date_ge = reader_Select_date_ge.GetDateTime(0);
                    // Days truncates toward zero and the +1 counts the partial day: data 2.5 days
                    // old gives Days 2 and del_term 3.
                    TimeSpan ts = DateTime.UtcNow - date_ge;
                    del_term = ts.Days + 1;
                    result = true;
                }
            }
            catch (NpgsqlException ne)
            {
                message += "\r\n" + ne.StackTrace;
                result = false;
            }
            catch (Exception e)
            {
                // Replaces message with the exception text followed by its stack trace.
                message = e.Message + "\r\n";
                message += e.StackTrace.ToString();
                result = false;
            }
            finally
            {
                // Runs on every path, so the connection is closed whether the query succeeded or
                // threw.
                conn.Close();
            }
            return result;
        }


	/// <summary>
	/// BRKの作成
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
        public bool initilizeBRK(out string message)
        {
            // Logs in as the BRK role created by CreateBRK, then runs the BRK script list.
            return initilizeDatabase(BRK_INFO, BRK_CREATE_TABLE_SQLS, out message);
        }

	/// <summary>
	/// MMの作成
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
        public bool initilizeMM(out string message)
        {
            // Same as initilizeBRK, using the MM role and the MM script list.
            return initilizeDatabase(MM_INFO, MM_CREATE_TABLE_SQLS, out message);
        }

	/// <summary>
	/// OMMの作成
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
        public bool initilizeOMM(out string message)
        {
            // Same as initilizeBRK, using the OMM role and the OMM script list.
            return initilizeDatabase(OMM_INFO, OMM_CREATE_TABLE_SQLS, out message);
        }

	/// <summary>
	/// DBの作成
	/// </summary>
	/// <param name="db_info"></param>
	/// <param name="sqls"></param>
	/// <param name="message"></param>
	/// <returns></returns>
        private bool initilizeDatabase(string[] db_info, string[] sqls, out string message)
        {
            bool results = false;
            message = "";

            // コネクションを取得する
            string connectionString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString() + ";User Id=" +
                db_info[1] + ";Password=" + db_info[2] + ";Database=" + db_info[0] + ";";
            // The database name, role and password come from db_info positions 0, 1 and 2.
            NpgsqlConnection conn = new NpgsqlConnection(connectionString);
            try
            {
                conn.Open();
            }
            catch (Exception e)
            {
                // An open failure returns here, before the try/finally below, with only the
                // exception text in message.
                message = e.Message;
                return results;
            }

            try
            {
                // Scripts run in array order because later ones build on earlier ones; in the MM
                // list, CREATE_TABLE_regist_work runs before ALTER_TABLE_regist_work.
                foreach (string sqlName in sqls)
                {
                    string sql = "";
                    string message1 = "";

                    // SQL読み出し
                    using (StreamReader reader = new StreamReader(m_CurrentDir + sqlName, Encoding.GetEncoding("Shift_JIS")))
                    {
                        sql = reader.ReadToEnd();
                    }

                    // SQL実行
                    if (!executeSql(sql, conn, out message1))
                    {
                        message = message1;
                        // Returning inside the try still runs the finally block, which closes the
                        // connection.
                        return results;
                    }
                }

                // 処理成功
                results = true;
            }
            catch (NpgsqlException ne)
            {
                message = ne.Message;
                results = false;
            }
            catch (Exception e)
            {
                message = e.Message;
                results = false;
            }
            finally
            {
                conn.Close();
            }
            return results;
        }

	/// <summary>
	/// BRKの作成
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
        public bool CreateBRK(out string message)
        {
            bool result = false;
            message = "";
            string connectionString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString() + ";User Id=" +
                POSTGRES_INFO[1] + ";Password=" + POSTGRES_INFO[2] + ";Database=" + POSTGRES_INFO[0] + ";";
            // Connects as postgres to the postgres database, because the role and database to be
            // created do not exist yet.
            NpgsqlConnection conn = new NpgsqlConnection(connectionString);
            try
            {
                string message1 = "";
                conn.Open();
                // Create RoleとDBの作成
                if (!createRole(BRK_INFO[1], BRK_INFO[2], conn, out message1) ||
                    !createDB(BRK_INFO[0], BRK_INFO[1], conn, out message1))
                {
                    message = message1;
                    return result;
                }

                // Both helpers catch database errors themselves, so their results are checked
                // above.
                result = true;
            }
            catch (NpgsqlException ne)
            {
                // message is still empty here, so += leaves just the exception text.
                message += ne.Message;
                result = false;
            }
            catch (Exception e)
            {
                message = e.Message;
                result = false;
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

	/// <summary>
	/// OMMの作成
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
        public bool CreateOMM(out string message)
        {
            bool result = false;
            message = "";
            string connectionString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString() + ";User Id=" +
                POSTGRES_INFO[1] + ";Password=" + POSTGRES_INFO[2] + ";Database=" + POSTGRES_INFO[0] + ";";
            // Same flow as CreateBRK, using OMM_INFO.
            NpgsqlConnection conn = new NpgsqlConnection(connectionString);
            try
            {
                string message1 = "";
                conn.Open();
                // Create RoleとDBの作成
                if (!createRole(OMM_INFO[1], OMM_INFO[2], conn, out message1) ||
                    !createDB(OMM_INFO[0], OMM_INFO[1], conn, out message1))
                {
                    message = message1;
                    return result;
                }

                result = true;
            }
            catch (NpgsqlException ne)
            {
                message += ne.Message;
                result = false;
            }
            catch (Exception e)
            {
                message = e.Message;
                result = false;
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

	/// <summary>
	/// MMの作成
	/// </summary>
	/// <param name="message"></param>
	/// <returns></returns>
        public bool CreateMM(out string message)
        {
            bool result = false;
            message = "";
            string connectionString = "Server=" + m_ServerIp + ";Port=" + m_ServerPort.ToString() + ";User Id=" +
                POSTGRES_INFO[1] + ";Password=" + POSTGRES_INFO[2] + ";Database=" + POSTGRES_INFO[0] + ";";
            // Same flow as CreateBRK, using MM_INFO.
            NpgsqlConnection conn = new NpgsqlConnection(connectionString);
            try
            {
                string message1 = "";
                conn.Open();
                // Create RoleとDBの作成
                if (!createRole(MM_INFO[1], MM_INFO[2], conn, out message1) ||
                    !createDB(MM_INFO[0], MM_INFO[1], conn, out message1))
                {
                    message = message1;
                    return result;
                }

                result = true;
            }
            catch (NpgsqlException ne)
            {
                message += ne.Message;
                result = false;
            }
            catch (Exception e)
            {
                message = e.Message;
                result = false;
            }
            finally
            {
                conn.Close();
            }
            return result;
        }

	/// <summary>
	/// DBの作成
	/// </summary>
	/// <param name="dbName"></param>
	/// <param name="owner"></param>
	/// <param name="conn"></param>
	/// <param name="message"></param>
	/// <returns></returns>
        private bool createDB(string dbName, string owner, NpgsqlConnection conn, out string message)
        {
            bool result = false;
            message = "";
            // UTF-8でDB作成
            string sql = "create database \"" + (dbName ?? "").Replace("\"", "\"\"") + "\" WITH OWNER = \"" + (owner ?? "").Replace("\"", "\"\"") + "\" ENCODING = \'UTF8\'";
            // Names are double-quoted with inner quotes doubled, so upper-case names such as MM
            // keep their case. That matches the Database= value in the connection strings. A null
            // name or owner becomes an empty string.
            NpgsqlCommand commandCreateDB = new NpgsqlCommand(sql, conn);
            try
            {
                commandCreateDB.ExecuteNonQuery();
                result = true;
            }
            catch (NpgsqlException ne)
            {
                // The error text is kept in message even when the error is then treated as
                // success.
                message += ne.Message;
                // DBがすでに存在しているかを判定
                if ((ne as PostgresException)?.SqlState == "42P04")
                {
                    // SQLSTATE 42P04 means the database already exists, so creating it again
                    // counts as success.
                    result = true;
                }
            }
            return result;
        }

	/// <summary>
	/// Roleの作成
	/// </summary>
	/// <param name="userName"></param>
	/// <param name="password"></param>
	/// <param name="conn"></param>
	/// <param name="message"></param>
	/// <returns></returns>
        private bool createRole(string userName, string password, NpgsqlConnection conn, out string message)
        {
            bool result = false;
            message = "";
            string sql = "CREATE ROLE \"" + (userName ?? "").Replace("\"", "\"\"") + "\" WITH LOGIN PASSWORD '" + (password ?? "").Replace("'", "''") + "'";
            // The role name is quoted as an identifier, and the password sits in a single-quoted
            // literal with inner single quotes doubled.
            NpgsqlCommand commandCreateDB = new NpgsqlCommand(sql, conn);
            try
            {
                commandCreateDB.ExecuteNonQuery();
                result = true;
            }
            catch (NpgsqlException ne)
            {
                message += ne.Message;
                // Roleがすでに存在しているかを判定
                if ((ne as PostgresException)?.SqlState == "42710")
                {
                    // SQLSTATE 42710 means the role already exists. This counts as success, but
                    // the existing role's password is left unchanged.
                    result = true;
                }
            }
            return result;
        }


	/// <summary>
	/// SQLの実行
	/// </summary>
	/// <param name="sql"></param>
	/// <param name="conn"></param>
	/// <param name="message"></param>
	/// <returns></returns>
        private bool executeSql(string sql, NpgsqlConnection conn, out string message)
        {
            bool result = false;
            message = "";
            // The whole script file text is sent as one command.
            NpgsqlCommand commandCreateDB = new NpgsqlCommand(sql, conn);
            try
            {
                commandCreateDB.ExecuteNonQuery();
                result = true;
            }
            catch (NpgsqlException ne)
            {
                message += ne.Message;
                // すでに実行済のSQLかを判定
                if ((ne as PostgresException)?.SqlState == "42710")
                {
                    // Only SQLSTATE 42710 (an object that already exists, such as a trigger) is
                    // forgiven. Other errors, such as a table that already exists, fail the script
                    // and stop initilizeDatabase.
                    result = true;
                }
            }
            return result;
        }
    }
}
