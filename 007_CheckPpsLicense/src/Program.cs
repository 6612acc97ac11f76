/*
 * Prints 0 if a local PostgreSQL license_info table has a row for either listed product, and -1
 * otherwise, including after any connection or query error. Main uses only GetPpsLicense's boolean
 * result and discards lic and message.
 */
using System;
using System.Linq;

using Npgsql;


namespace CheckPpsLicense
{
    class Program
    {


        static void Main(string[] args)
        {
            short nLicense = -1;
            string strMessage = string .Empty ;
            // Stays -1 unless the lookup succeeds, so every failure path prints -1.
            Int32 nResult = -1;
            if (GetPpsLicense(out nLicense, out strMessage))
            {
                nResult = 0;

            }


            Console.WriteLine(nResult.ToString());

        }

        /// <summary>
        /// Read by index: 0 is the database name, 1 the user, 2 the password.
        /// </summary>
        private static readonly string[] OMM_INFO = { "OMM", "OMM_USER", "<db-password>" };

        public static bool GetPpsLicense(out short lic, out string message)
        {
            bool bSuccess = false;
            message = "";
            lic = -1;
            string strConnInfo = "Server=127.0.0.1;Port=5432;User Id=" + OMM_INFO[1] + ";Password=" + OMM_INFO[2] + ";Database=" + OMM_INFO[0] + ";";
            NpgsqlConnection conn = new NpgsqlConnection(strConnInfo);
            try
            {
                conn.Open();

                string strQuery = "select  seq from license_info where product='WV-ASFE9000' or product='WV-ASFE9000W'";
                NpgsqlCommand command = new NpgsqlCommand(strQuery, conn);

                NpgsqlDataReader reader = command.ExecuteReader();

                // lic becomes 0 once the query runs, match or not, and stays -1 if Open or
                // ExecuteReader throws.
                lic = 0;
                // Only whether a first row exists matters; seq itself is never read.
                if (reader.Read())
                {
                    bSuccess = true;
                }
            }
            catch (NpgsqlException ex)
            {
                message = message + "\r\n" + ex.StackTrace;
                bSuccess = false;
            }
            catch (Exception e)
            {
                message = e.Message + "\r\n";
                message = message + e.StackTrace.ToString();
                bSuccess = false;
            }
            finally
            {
                // Runs after success or either catch, so the connection is closed on every path.
                conn.Close();
            }
            return bSuccess;
        }

    }
}
