/*
 * Builds date-range filters for PostgreSQL queries. CheckDateRange accepts text in the form
 * "yyyy/MM/dd HH:mm". CheckInputDataDirect appends the bounds as quoted literals, while
 * CheckInputData validates the text and appends :from and :to placeholders. SetParameter then
 * creates the NpgsqlCommand and fills those placeholders. It must get the same from and to strings
 * as the CheckInputData call that built the SQL, because the emptiness of each string decides both
 * whether its placeholder is in the text and whether its parameter is added.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Npgsql;
using System.Data;
using System.Text.RegularExpressions;
using System.Data.Common;
namespace TELRARA900UtilityTool.Utility
{
    class npgsqlcmd
    {
        private static npgsqlcmd instance;
        public static npgsqlcmd Instance {
            get
            {
                if (instance == null)
                {
                    instance = new npgsqlcmd();
                }
                return instance;
            }
        }

        /// <summary>
        /// 日付の範囲チェック
        /// </summary>
        /// <param name="strTxtDate">日付の文字列</param>
        public bool CheckDateRange(string strTxtDate)
        {
            bool rtn = false;

            // The pattern fixes the shape, and ECMAScript makes \d match only ASCII digits. A
            // string of the right shape with month 13 passes the pattern but fails DateTime.Parse,
            // which also depends on the current culture, so the method returns false.
            if (Regex.IsMatch(strTxtDate, "^\\d{4}/\\d{2}/\\d{2} \\d{2}:\\d{2}$", RegexOptions.ECMAScript))
            {
                try
                {
                    DateTime.Parse(strTxtDate + ":00");
                    rtn = true;
                }
                catch
                {
                    return rtn;
                }
            }
            return rtn;
        }

        /// <summary>
        /// 日付が入力しているかどうかを確認して、SQL文字列を作る
        /// </summary>
        /// <param name="sql">もともとあるSQL文字列</param>
        /// <param name="order">BY句</param>
        /// <param name="strTxtFrom">FROM文字列</param>
        /// <param name="strTxtTo">TO文字列</param>
        public string CheckInputDataDirect(string sql, string order, string strTxtFrom, string strTxtTo)
        {
            bool where_flag = false;
            // where_flag starts false, so the first bound always opens with WHERE; the sql passed
            // in must not already contain a WHERE clause.
            if (strTxtFrom.Length > 0)
            {
                if (where_flag)
                {
                    sql += " AND ";
                }
                else
                {
                    sql += " WHERE ";
                }
                sql += order;
                // Single quotes are doubled so the value stays inside its literal. order is
                // inserted as given, as a column name.
                sql += ">='" + strTxtFrom.Replace("'", "''") + "'";
                where_flag = true;
            }
            if (strTxtTo.Length > 0)
            {
                if (where_flag)
                {
                    sql += " AND ";
                }
                else
                {
                    sql += " WHERE ";
                }
                sql += order;
                sql += "<='" + strTxtTo.Replace("'", "''") + "'";
                where_flag = true;
            }
            // For example, with order "ts", from "a" and to "b", the text added is " WHERE ts>='a'
            // AND ts<='b' ORDER BY ts DESC".
            if (order != string.Empty)
            {
                sql += " ORDER BY " + order + " DESC";
            }

            return sql;
        }

        /// <summary>
        /// 日付が入力しているかどうかを確認して、SQL文字列を作る
        /// </summary>
        /// <param name="sql">もともとあるSQL文字列</param>
        /// <param name="order">BY句</param>
        /// <param name="strTxtFrom">FROM文字列</param>
        /// <param name="strTxtTo">TO文字列</param>
        public string CheckInputData(string sql, string order, string strTxtFrom, string strTxtTo)
        {
            bool where_flag = false;

            if (strTxtFrom.Length > 0)
            {
                // Invalid text shows a message box and returns null instead of SQL, so callers
                // must check for null before running the query.
                if (!CheckDateRange(strTxtFrom))
                {
                    MessageBox.Show("'From' is invalid.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return null;
                }
                if (where_flag)
                {
                    sql += " AND";
                }
                else
                {
                    sql += " WHERE";
                }

                // The column is formatted with to_char as "YYYY/MM/DD HH24:MI", the same fixed,
                // zero-padded layout that SetParameter gives the values, so comparing the text
                // follows time order.
                sql += " to_char(" + order;
                sql += ", 'YYYY/MM/DD HH24:MI') >= :from";
                where_flag = true;
            }
            if (strTxtTo.Length > 0)
            {
                if (!CheckDateRange(strTxtTo))
                {
                    MessageBox.Show("'To' is invalid.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return null;
                }
                if (where_flag)
                {
                    sql += " AND";
                }
                else
                {
                    sql += " WHERE";
                }
                sql += " to_char(" + order;
                sql += ", 'YYYY/MM/DD HH24:MI') <= :to";

                where_flag = true;
            }
            if (order != string.Empty)
            {
                // Results are sorted newest first on the same column used for the bounds.
                sql += " ORDER BY " + order + " DESC";
            }

            return sql;
        }

        public NpgsqlCommand SetParameter(NpgsqlConnection conn, string sql, string strTxtFrom, string strTxtTo)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);

            if (strTxtFrom.Length > 0)
            {
                cmd.Parameters.Add(new Npgsql.NpgsqlParameter("from", DbType.String));
            }
            if (strTxtTo.Length > 0)
            {
                cmd.Parameters.Add(new Npgsql.NpgsqlParameter("to", DbType.String));
            }
            // Prepare runs after the parameters are added but before their values are set.
            cmd.Prepare();
            if (strTxtFrom.Length > 0)
            {
                // Each bound gets ":00" appended, is converted from local time to UTC by
                // DateTimeUtil.ConvLocalToUTCDateTime, and is formatted back to minute precision,
                // so the SQL compares against UTC times.
                cmd.Parameters["from"].Value = DateTimeUtil.ConvLocalToUTCDateTime(strTxtFrom + ":00")
                    .ToString("yyyy/MM/dd HH:mm");
            }
            if (strTxtTo.Length > 0)
            {
                cmd.Parameters["to"].Value = DateTimeUtil.ConvLocalToUTCDateTime(strTxtTo + ":00")
                    .ToString("yyyy/MM/dd HH:mm");
            }

            return cmd;
        }
    }
}
