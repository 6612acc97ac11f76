/*
 * Sets up three PostgreSQL databases, BRK, OMM and MM, each with its own login role, and fills
 * them from SQL script files on disk. A caller sets the server address, port and superuser
 * password through the properties and can test them with CheckConnection. It then calls CreateBRK,
 * CreateOMM or CreateMM, which log in as the postgres role and run createRole before createDB. The
 * matching initilizeBRK, initilizeMM or initilizeOMM logs in as the new role to the new database,
 * so it only works after that Create call, and runs every listed script through executeSql in
 * array order. The Create, initilize and CheckConnection methods return true on success and put
 * the PostgreSQL or I/O error text in their out message.
 */
using System;
using System.IO;
using System.Text;
using Npgsql;

namespace TELRARA900Startup.Utilities
{
	/// <summary>
	/// モジュールの初期化を行うクラス
	/// </summary>
	public class InitRdb
	{
		// BRK用のデータベース、ロール、パスワード
		private static readonly string[] BRK_INFO = { "BRK", "BRK_USER", "BRK_USER_PASS" };
		// OMM用のデータベース、ロール、パスワード
		private static readonly string[] OMM_INFO = { "OMM", "OMM_USER", "OMM_USER_PASS" };
		// MM用者データベース、ロール、パスワード
		private static readonly string[] MM_INFO = { "MM", "MM_USER", "MM_USER_PASS" };

		/// <summary>
		/// 初期化スクリプト(BRK)
		/// </summary>
		private static string[] BRK_CREATE_TABLE_SQLS = {
			@"\script\v2\Broker\BRK\01_table\CREATE_TABLE_alive_monitoring_info.sql",
			@"\script\v2\Broker\BRK\01_table\CREATE_TABLE_camera_info.sql",
			@"\script\v2\Broker\BRK\01_table\CREATE_TABLE_parameter_info.sql",
			@"\script\v2\Broker\BRK\01_table\CREATE_TABLE_rt_alarm_matching_info.sql",
			@"\script\v2\Broker\BRK\01_table\CREATE_TABLE_server_linked_camera_info.sql",
			@"\script\v2\Broker\BRK\01_table\CREATE_TABLE_terminal_info.sql",
			@"\script\v2.21\Broker\BRK\01_table\CREATE_TABLE_client_operation_history.sql",
			@"\script\v2.21\Broker\BRK\01_table\CREATE_TABLE_client_operation_history_detail.sql",
			@"\script\v2.21\Broker\BRK\01_table\CREATE_TABLE_history_data.sql",
			@"\script\v2.21\Broker\BRK\01_table\CREATE_TABLE_monitoring_history.sql",
			@"\script\v2.21\Broker\BRK\01_table\CREATE_TABLE_rt_alarm_history_update_data.sql",
			@"\script\v2.21\Broker\BRK\01_table\ALTER_TABLE_rt_alarm_matching_info.sql",
			@"\script\v2.21\Broker\BRK\01_table\ALTER_TABLE_terminal_info.sql",
			@"\script\v2.21\Broker\BRK\01_table\CREATE_TRIGGER_client_operation_history.sql",
			@"\script\v2.21\Broker\BRK\01_table\CREATE_TRIGGER_client_operation_history_detail.sql",
			@"\script\v2.21\Broker\BRK\01_table\CREATE_TRIGGER_monitoring_history.sql",
			@"\script\v3.0\Broker\BRK\02_ins\parameter_info.sql",
			@"\script\v4.0\Broker\BRK\01_table\ALTER_TABLE_rt_alarm_matching_info.sql",
			@"\script\v4.0\Broker\BRK\02_ins\parameter_info.sql",
		};

		/// <summary>
		/// 初期化スクリプト(OMM)
		/// </summary>
		private static string[] OMM_CREATE_TABLE_SQLS = {
			@"\script\v1\Create_Table_OMM.sql",
			@"\script\v1\fnc_age_and_sex_statistical_info_update.sql",
			@"\script\v1\notification_method.sql",
			@"\script\v1\addtional.sql",
			@"\script\v2\FMnode\OMM\01_table\ALTER_TABLE_notification_destination_information.sql",
			@"\script\v2\FMnode\OMM\01_table\ALTER_TABLE_rt_alarm_history.sql",
			@"\script\v2\FMnode\OMM\01_table\ALTER_TABLE_tmp_receive_info.sql",
			@"\script\v2\FMnode\OMM\01_table\CREATE_TABLE_rt_alarm_reservation.sql",
			@"\script\v2\FMnode\OMM\01_table\CREATE_TABLE_terminal_info.sql",
			@"\script\v2\FMnode\OMM\01_table\CREATE_TABLE_tmp_receive_info_process_history.sql",
			@"\script\v2\FMnode\OMM\01_table\ALTER_TABLE_camera_info.sql",
			@"\script\v2\FMnode\OMM\01_table\ALTER_TABLE_rt_alarm_matching_info.sql",
			@"\script\v2.21\FMnode\OMM\01_table\CREATE_TABLE_rt_alarm_reservation.sql",
			@"\script\v2.21\FMnode\OMM\01_table\CREATE_TABLE_tmp_receive_info.sql",
			@"\script\v2.21\FMnode\OMM\01_table\CREATE_TABLE_tmp_receive_info_process_history.sql",
			@"\script\v2.21\FMnode\OMM\01_table\ALTER_TABLE_rt_alarm_history.sql",
			@"\script\v2.21\FMnode\OMM\01_table\ALTER_TABLE_rt_alarm_matching_info.sql",
			@"\script\v2.21\FMnode\OMM\01_table\ALTER_TABLE_terminal_info.sql",
			@"\script\v2.21\FMnode\OMM\01_table\CREATE_TRIGGER_age_and_sex_statistical_info.sql",
			@"\script\v2.21\FMnode\OMM\01_table\CREATE_TRIGGER_age_and_sex_statistical_info_detail.sql",
			@"\script\v2.21\FMnode\OMM\01_table\DROP_TABLE_notification_destination_information.sql",
			@"\script\v2.21\FMnode\OMM\01_table\DROP_TABLE_notification_method.sql",
			@"\script\v3.0\FMnode\OMM\01_table\CREATE_TABLE_rt_alarm_history_delete_work.sql",
			@"\script\v3.0\FMnode\OMM\01_table\CREATE_TABLE_attribute_info.sql",
			@"\script\v3.0\FMnode\OMM\01_table\fnc_rt_alarm_history_delete_trigger.sql",
			@"\script\v3.0\FMnode\OMM\02_ins\parameter_info.sql",
			@"\script\v3.0\FMnode\OMM\02_ins\attribute_info.sql",
			@"\script\v4.0\FMnode\OMM\01_table\ALTER_TABLE_rt_alarm_matching_info.sql",
			@"\script\v4.0\FMnode\OMM\02_ins\parameter_info.sql",
		};

		/// <summary>
		/// 初期化スクリプト(MM)
		/// </summary>
		private static string[] MM_CREATE_TABLE_SQLS = {
			@"\script\v1\Create_Table_MM.sql",
			@"\script\v1\face_md_data_related_info_index.sql",
			@"\script\v2\FMnode\MM\01_table\CREATE_TABLE_mddb_info.sql",
			@"\script\v2\FMnode\MM\01_table\ALTER_TABLE_mddb_info.sql",
			@"\script\v2\FMnode\MM\01_table\ALTER_TABLE_face_md_data_related_info.sql",
			@"\script\v2\FMnode\MM\01_table\ALTER_TABLE_regist_work.sql",
			@"\script\v2\FMnode\MM\01_table\CREATE_TRIGGER_FACE_MD.sql",
			@"\script\v2\FMNode\MM\02_ins\mddb_info.sql",
			@"\script\v2.21\FMnode\MM\01_table\CREATE_TABLE_regist_work.sql",
			@"\script\v2.21\FMnode\MM\01_table\ALTER_TABLE_face_md_data_related_info.sql",
			@"\script\v2.21\FMnode\MM\01_table\ALTER_TABLE_regist_work.sql",
			@"\script\v2.21\FMnode\MM\01_table\ALTER_TABLE_mddb_info.sql",
			@"\script\v2.21\FMnode\MM\01_table\CREATE_TRIGGER_FACE_MD.sql",
			@"\script\v3.0\FMnode\MM\01_table\ALTER_TABLE_face_md_data_related_info.sql",
			@"\script\v3.0\FMnode\MM\01_table\CREATE_TABLE_person_face_md_data_related_info.sql",
			@"\script\v3.0\FMnode\MM\01_table\CREATE_TABLE_person_regist_work.sql",
			@"\script\v3.0\FMnode\MM\02_ins\mddb_info.sql",
			@"\script\v3.0\FMnode\MM\03_pgsql\fnc_person_face_md_data_related_info_update.sql",
			@"\script\v4.0\FMnode\MM\01_table\ALTER_TABLE_face_md_data_related_info.sql",
			@"\script\v4.0\FMnode\MM\01_table\ALTER_TABLE_person_regist_work.sql",
			@"\script\v4.0\FMnode\MM\01_table\ALTER_TABLE_regist_work.sql",
			@"\script\v4.0\FMnode\MM\03_pgsql\fnc_person_face_md_data_related_info_update.sql",
		};

		// POSTGRESSのデータベース、ロール、パスワード
		private string[] POSTGRES_INFO = {"postgres", "postgres", "postgres"};
		// データベースのIPアドレス
		private string m_ServerIp = "127.0.0.1";
		// データベースのポート番号
		private int m_ServerPort = 5432;
		// カレントディレクトリ
		private string m_CurrentDir = "";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public InitRdb(string currentDir)
		{
			// Each script path is appended to this directory by plain string concatenation, and
			// the paths begin with a backslash, so C:\app plus \script\v1\Create_Table_MM.sql
			// gives C:\app\script\v1\Create_Table_MM.sql.
			m_CurrentDir = currentDir;
		}

		/// <summary>
		/// データベースのIPアドレス
		/// </summary>
		public string SrvIp
		{
			get { return m_ServerIp; }
			// Read each time a connection string is built, so a new value takes effect on the next
			// Check, Create or initilize call; until set it is 127.0.0.1.
			set { m_ServerIp = value; }
		}

		/// <summary>
		/// データベースのポート番号
		/// </summary>
		public Int32 SrvPort
		{
			get { return m_ServerPort; }
			// Used in every connection string; 5432 until set.
			set { m_ServerPort = value; }
		}

		/// <summary>
		/// PostgreSqlのパスワード
		/// </summary>
		public string PostgresPassword
		{
			get { return POSTGRES_INFO[2]; }
			// Writes element 2, the password slot, of this instance's POSTGRES_INFO, which
			// CheckConnection and the three Create methods log in with; the role and database name
			// in slots 1 and 0 stay postgres.
			set { POSTGRES_INFO[2] = value; }
		}

		/// <summary>
		/// BRKを初期化する
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <returns>成功するかどうか</returns>
		public bool initilizeBRK(out string message)
		{
			// Logs in with BRK_INFO's role and password to database BRK and runs
			// BRK_CREATE_TABLE_SQLS, so CreateBRK has to have made that role and database first.
			return initilizeDatabase(BRK_INFO, BRK_CREATE_TABLE_SQLS, out message);
		}

		/// <summary>
		/// MMを初期化する
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <returns>成功するかどうか</returns>
		public bool initilizeMM(out string message)
		{
			// Same as initilizeBRK with MM_INFO and MM_CREATE_TABLE_SQLS.
			return initilizeDatabase(MM_INFO, MM_CREATE_TABLE_SQLS, out message);
		}

		/// <summary>
		/// OMMを初期化する
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <returns>成功するかどうか</returns>
		public bool initilizeOMM(out string message)
		{
			// Same as initilizeBRK with OMM_INFO and OMM_CREATE_TABLE_SQLS.
			return initilizeDatabase(OMM_INFO, OMM_CREATE_TABLE_SQLS, out message);
		}

		/// <summary>
		/// 接続チェック
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <returns>成功するかどうか</returns>
		public bool CheckConnection(out string message)
		{
			// Builds the same postgres-role connection string as the Create methods, including the
			// command and connection timeouts from application settings, then only opens and
			// closes it; no query runs, so true means the server answered and accepted the login.
			bool res = false;
			message = "";
			string connStr;

			// 接続文字列を作る
			connStr = "Server=" + m_ServerIp + ";" + 
					  "Port=" + m_ServerPort + ";" + 
					  "User Id=" + POSTGRES_INFO[1] + ";" +
					  "Password=" + POSTGRES_INFO[2] + ";" +
					  "Database=" + POSTGRES_INFO[0] + ";";

			// コマンドタイムアウト
			connStr += "CommandTimeOut=" + Properties.Settings.Default.DBCMDTO + ";";

			// コネクションタイムアウト
			connStr += "TimeOut=" + Properties.Settings.Default.DBCONTO + ";";

			NpgsqlConnection con = new NpgsqlConnection(connStr);
			try
			{
				// Throws on an unreachable host or port, a rejected password, or an expired
				// connection timeout; the exception text becomes the out message.
				con.Open();
				res = true;
			}
			catch (NpgsqlException ex)
			{
				message += ex.Message;
				res = false;
			}
			catch (Exception ex)
			{
				message = ex.Message;
				res = false;
			}
			finally
			{
				// 接続を閉じる
				con.Close();
			}

			// False whenever Open threw; the connection has been closed by the finally either way.
			return res;
		}
			
		/// <summary>
		/// データベースの初期化を行う
		/// </summary>
		/// <param name="db_info">データベースの情報</param>
		/// <param name="sqls">SQLコマンド一覧</param>
		/// <param name="message">メッセージ</param>
		/// <returns>成功するかどうか</returns>
		private bool initilizeDatabase(string[] db_info, string[] sqls, out string message)
		{
			// db_info is read by position: 0 is the database name, 1 the role, 2 the password, the
			// layout of BRK_INFO, OMM_INFO and MM_INFO.
			bool res = false;
			message = "";
			string connStr;

			connStr = "Server=" + m_ServerIp + ";" + 
					"Port=" + m_ServerPort + ";" + 
					"User Id=" + db_info[1] + ";" +
					"Password=" + db_info[2] + ";" +
					"Database=" + db_info[0] + ";";

			NpgsqlConnection con = new NpgsqlConnection(connStr);
			// データベースに接続
			try
			{
				// The open step and a failed script return early. Each script opens, reads and runs on
				// the same connection, one after another.
				con.Open();
			}
			catch (Exception ex)
			{
				message = ex.Message;
				return res;
			}

			try
			{
				// SQLファイルからクエリを実行し、テーブルなどを作る
				foreach (string sql in sqls)
				{
					// Each file is read whole as Shift_JIS text and its entire contents go to
					// executeSql as one command text.
					string temp_sql = "";
					string message_temp = "";

					// SQLファイルを開く
					using (StreamReader sr = new StreamReader(m_CurrentDir + sql, Encoding.GetEncoding("Shift_JIS")))
					{
						// ファイルの読み込み
						temp_sql = sr.ReadToEnd();
					}

					// SQLを実行
					if (!executeSql(temp_sql, con, out message_temp))
					{
						// Only the failing script's error text is returned, and nothing here
						// undoes the scripts that already ran before it.
						message = message_temp;
						// Returning from inside the try still runs the finally below, so the
						// connection is closed on this path.
						return res;
					}
				}

				// This is reached once every file has been read and executeSql has succeeded for
				// each one. An error while reading a file goes to the catch below and skips the
				// remaining scripts.
				res = true;
			}
			catch (NpgsqlException ex)
			{
				message = ex.Message;
				res = false;
			}
			catch (Exception ex)
			{
				message = ex.Message;
				res = false;
			}
			finally
			{
				// 切断
				con.Close();
			}
					
			return res;
		}

		/// <summary>
		/// BRKのデータベースを作成する
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <returns>成功するかどうか</returns>
		public bool CreateBRK(out string message)
		{
			// Logs in as the postgres role to the postgres database, since the BRK role and
			// database may not exist yet. The role comes first because createDB names it as the
			// database owner, and PostgreSQL rejects an owner role that does not exist.
			bool res = false;
			message = "";
			string connStr;

			connStr = "Server=" + m_ServerIp + ";" + 
					  "Port=" + m_ServerPort + ";" + 
					  "User Id=" + POSTGRES_INFO[1] + ";" +
					  "Password=" + POSTGRES_INFO[2] + ";" +
					  "Database=" + POSTGRES_INFO[0] + ";";

			// コマンドタイムアウト
			connStr += "CommandTimeOut=" + Properties.Settings.Default.DBCMDTO + ";";

			// コネクションタイムアウト
			connStr += "TimeOut=" + Properties.Settings.Default.DBCONTO + ";";

			NpgsqlConnection con = new NpgsqlConnection(connStr);

			try
			{
				string temp_msg = "";
				con.Open();

				// ロールを作成し、データベースを作成する
				if (!createRole(BRK_INFO[1], BRK_INFO[2], con, out temp_msg))
				{
					message = temp_msg;
					// A role error other than an existing role stops here, before createDB would
					// drop any database.
					return res;
				}
				// This runs only when createRole succeeded. A role that already exists is treated as
				// success, so running this again on the same server still reaches database
				// creation.
				if (!createDB(BRK_INFO[0], BRK_INFO[1], con, out temp_msg))
				{
					message = temp_msg;
					return res;
				}

				res = true;
			}
			catch (NpgsqlException ex)
			{
				message += ex.Message;
				res = false;
			}
			catch (Exception ex)
			{
				message = ex.Message;
				res = false;
			}
			finally
			{
				// 切断
				con.Close();
			}

			return res;
		}

		/// <summary>
		/// OMMのデータベースを作成する
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <returns>成功するかどうか</returns>
		public bool CreateOMM(out string message)
		{
			// Same steps as CreateBRK with OMM_INFO: role OMM_USER, then database OMM owned by it.
			bool res = false;
			message = "";
			string connStr;

			connStr = "Server=" + m_ServerIp + ";" + 
					  "Port=" + m_ServerPort + ";" + 
					  "User Id=" + POSTGRES_INFO[1] + ";" +
					  "Password=" + POSTGRES_INFO[2] + ";" +
					  "Database=" + POSTGRES_INFO[0] + ";";

			// コマンドタイムアウト
			connStr += "CommandTimeOut=" + Properties.Settings.Default.DBCMDTO + ";";

			// コネクションタイムアウト
			connStr += "TimeOut=" + Properties.Settings.Default.DBCONTO + ";";

			NpgsqlConnection con = new NpgsqlConnection(connStr);

			try
			{
				string temp_msg = "";
				con.Open();

				// ロールを作成し、データベースを作成する
				if (!createRole(OMM_INFO[1], OMM_INFO[2], con, out temp_msg))
				{
					message = temp_msg;
					return res;
				}
				if (!createDB(OMM_INFO[0], OMM_INFO[1], con, out temp_msg))
				{
					message = temp_msg;
					return res;
				}

				res = true;
			}
			catch (NpgsqlException ex)
			{
				message += ex.Message;
				res = false;
			}
			catch (Exception ex)
			{
				message = ex.Message;
				res = false;
			}
			finally
			{
				// 切断
				con.Close();
			}

			return res;
		}

		/// <summary>
		/// MMのデータベースを作成する
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <returns>成功するかどうか</returns>
		public bool CreateMM(out string message)
		{
			// Same steps as CreateBRK with MM_INFO: role MM_USER, then database MM owned by it.
			bool res = false;
			message = "";
			string connStr;

			connStr = "Server=" + m_ServerIp + ";" + 
					  "Port=" + m_ServerPort + ";" + 
					  "User Id=" + POSTGRES_INFO[1] + ";" +
					  "Password=" + POSTGRES_INFO[2] + ";" +
					  "Database=" + POSTGRES_INFO[0] + ";";

			// コマンドタイムアウト
			connStr += "CommandTimeOut=" + Properties.Settings.Default.DBCMDTO + ";";

			// コネクションタイムアウト
			connStr += "TimeOut=" + Properties.Settings.Default.DBCONTO + ";";

			NpgsqlConnection con = new NpgsqlConnection(connStr);

			try
			{
				string temp_msg = "";
				con.Open();

				// ロールを作成し、データベースを作成する
				if (!createRole(MM_INFO[1], MM_INFO[2], con, out temp_msg))
				{
					message = temp_msg;
					return res;
				}
				if (!createDB(MM_INFO[0], MM_INFO[1], con, out temp_msg))
				{
					message = temp_msg;
					return res;
				}

				res = true;
			}
			catch (NpgsqlException ex)
			{
				message += ex.Message;
				res = false;
			}
			catch (Exception ex)
			{
				message = ex.Message;
				res = false;
			}
			finally
			{
				// 切断
				con.Close();
			}

			return res;
		}

		/// <summary>
		/// データベースを作成する
		/// </summary>
		/// <param name="dbName">データベース名</param>
		/// <param name="owner">オーナー</param>
		/// <param name="conn">コネクション</param>
		/// <param name="message">メッセージ</param>
		/// <returns>成功するかどうか</returns>
		private bool createDB(string dbName, string owner, NpgsqlConnection conn, out string message)
		{
			bool res = false;
			message = "";

			// Drops first, so calling a Create method against a server that already has this
			// database discards its tables and data, leaving an empty database for the initilize
			// scripts. PostgreSQL refuses the drop while other sessions are connected to that
			// database, and that error comes back as false.
			string sql = "drop database IF EXISTS \"" + dbName + "\"";
			// Names are double-quoted, so PostgreSQL keeps them upper case, as in BRK and
			// BRK_USER, instead of folding them to lower case.
			string sql2 = "create database \"" + dbName + "\" WITH OWNER = \"" + owner + "\" ENCODING = 'UTF8'";

			NpgsqlCommand command = new NpgsqlCommand(sql, conn);
			NpgsqlCommand command2 = new NpgsqlCommand(sql2, conn);

			// Both commands run one after another on the caller's open connection outside any
			// transaction block, which PostgreSQL requires for DROP DATABASE and CREATE DATABASE.
			try
			{
				// 削除
				command.ExecuteNonQuery();

				// 作成
				command2.ExecuteNonQuery();

				res = true;
			}
			catch(NpgsqlException ex)
			{
				// The as-cast gives null for an NpgsqlException that is not a PostgresException,
				// such as a lost connection, so the comparison is false and res stays false; any
				// SqlState other than 42P04, PostgreSQL's duplicate_database code, likewise stays
				// a failure.
				message += ex.Message;

				// すでに同じ名前のデータベースがある場合は成功とする
				if((ex as PostgresException)?.SqlState == "42P04")
				{
					res = true;
				}
			}

			return res;
		}

		/// <summary>
		/// ロールを作成する
		/// </summary>
		/// <param name="userName">ロール名</param>
		/// <param name="password">パスワード</param>
		/// <param name="conn">コネクション</param>
		/// <param name="message">メッセージ</param>
		/// <returns>成功するかどうか</returns>
		private bool createRole(string userName, string password, NpgsqlConnection conn, out string message)
		{
			bool res = false;
			message = "";
			// The password goes inside single quotes in the statement text. When the role already
			// exists the statement fails with 42710 and changes nothing, so that role keeps its
			// earlier password even if the *_INFO value differs.
			string sql = "CREATE ROLE \"" + userName + "\" WITH LOGIN PASSWORD '" + password + "'";

			NpgsqlCommand command = new NpgsqlCommand(sql, conn);

			try
			{
				// 作成
				command.ExecuteNonQuery();

				res = true;
			}
			catch(NpgsqlException ex)
			{
				message += ex.Message;

				// すでに同じ名前のロールがある場合は成功とする
				if((ex as PostgresException)?.SqlState == "42710")
				{
					// 42710 is PostgreSQL's duplicate_object code, the one raised for an existing
					// role.
					res = true;
				}
			}

			return res;
		}

		/// <summary>
		/// Sqlを実行する
		/// </summary>
		/// <param name="sql">Sql</param>
		/// <param name="conn">コネクション</param>
		/// <param name="message">メッセージ</param>
		/// <returns>成功するかどうか</returns>
		private bool executeSql(string sql, NpgsqlConnection conn, out string message)
		{
			bool res = false;
			message = "";
			// Runs the whole script text with ExecuteNonQuery on the connection opened by
			// initilizeDatabase; the affected-row count is ignored.
			NpgsqlCommand command = new NpgsqlCommand(sql, conn);

			try
			{
				// 実行
				command.ExecuteNonQuery();

				res = true;
			}
			catch(NpgsqlException ex)
			{
				// Only duplicate_object (42710) is forgiven, so a rerun script that meets an
				// existing trigger or role counts as done, while for example an existing table
				// raises 42P07 and still fails the script and stops the loop.
				message += ex.Message;

				// すでに同じオブジェクトがある場合は成功とする
				if((ex as PostgresException)?.SqlState == "42710")
				{
					res = true;
				}
			}

			return res;
		}
	}
}
