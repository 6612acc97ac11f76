/*
 * Runs a SELECT of every row in license_info on a connection the caller supplies and returns the
 * open reader through a ref parameter. The shared object is reached through Instance.
 */
using Npgsql;
using System;

namespace TELRARA900VersionUp.Utilities.DataBaseUnit
{
    class DbLicenseInfo
    {
        static DbLicenseInfo instance;
        public static DbLicenseInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DbLicenseInfo();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns true once the reader exists; on failure dr is unchanged. The caller must close
        /// the reader before issuing another command on conn.
        /// </summary>
        public bool licenseInfoGet(NpgsqlConnection conn, ref NpgsqlDataReader dr)
        {
            bool ret = false;
            string sql = "SELECT * FROM license_info;";

            try
            {
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                dr = cmd.ExecuteReader();
                ret = true;
            }
            catch (Exception ex)
            {
            }

            return ret;
        }
    }
}
