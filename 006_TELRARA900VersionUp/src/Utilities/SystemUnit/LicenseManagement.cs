/*
 * Loads license records from the OMM PostgreSQL database at a given address into LicInfoTable. It
 * also adds a display row to MainWindow.licTable for each record that is activated and passes the
 * LicenseKeyManage key check. licenseLoadFromDB opens and closes the connection and passes the
 * reader to licenseDataSet, which walks the rows.
 */
using System;
using System.Data;

using TELRARA900VersionUp.Utilities.FileUnit;
using TELRARA900VersionUp.Utilities.DataBaseUnit;
using TELRARA900VersionUp.Utilities.DataTableUnit;
using TELRARA900VersionUp.Utilities.KMSUnit;
using Npgsql;

namespace TELRARA900VersionUp.Utilities.SystemUnit
{
    class LicenseManagement
    {
        private static LicenseManagement instance;
        public static LicenseManagement Instance
        {
            get
            {
                if (instance == null) instance = new LicenseManagement();
                return instance;
            }
        }
        /// <summary>
        /// Returns true whenever the connection opens, even if reading the license rows fails; such
        /// a failure shows only in emsg. The connection is closed after the try block on every path
        /// where it was assigned.
        /// </summary>
        public bool licenseLoadFromDB(string ipa, ref string emsg ) 
        {
            bool rtc = false;
            string db = "OMM";

            Npgsql.NpgsqlConnection cn = null;

            try
            {
                if (DbConnect.Instance.ConnectPostgre(ipa,db,ref cn) == true)
                {
                    Npgsql.NpgsqlDataReader dr = null;
                    if (DbLicenseInfo.Instance.licenseInfoGet(cn, ref dr) == true)
                    {
                        if (licenseDataSet(dr,ref emsg) == false)
                        {
                        }
                    }
                    rtc = true;
                }
            }
            catch (Exception ex)
            {
            }

            if (cn != null)
            {
                DbConnect.Instance.ClosePostgre(cn);
            }
            return rtc;
        }

        /// <summary>
        /// Reads each row by column position. A null key in column 1 becomes an empty string.
        /// Columns 2 to 5 are cast directly, so a null or a value of another type throws and stops
        /// the loop. Rows already added stay in place, and emsg is set.
        /// </summary>
        private bool licenseDataSet(NpgsqlDataReader dr,ref string emsg)
        {
            bool rtc = false;
            try
            {
                // A 1-based counter passed to LicInfoTable. It counts every row, activated or not.
                int rno = 1;

                while (dr.Read())
                {
                    string regkey;
                    Int16 actf;
                    string model;
                    string date1;
                    Int16 gnum;

                    string rkStr = "";

                    if (dr.IsDBNull(1) == true)
                    {
                    } else {
                        rkStr = (string)dr.GetValue(1);
                    }
                    regkey = rkStr;
                    actf = (Int16)dr.GetValue(2);
                    model = (string)dr.GetValue(3);
                    date1 = (string)dr.GetValue(4);
                    gnum = (Int16)dr.GetValue(5);

                    LicInfoTable.Instance.licenseInfoTableAdd(rno, regkey, actf, model, date1, gnum,"","","","","");

                    //
                    //      認証キーは、認証済みでハードの情報を満たしているかを確認
                    //
                    string PccpuId = string.Empty;
                    string PcsrlNo = string.Empty;
                    string PdevMac = string.Empty;
                    string ModelCode = string.Empty;
                    string PdevModelPartNo = string.Empty;

                    // Only rows whose flag is 1 and whose key passes GetCheckRegistKeyInfo are
                    // added to licTable.
                    if (actf == 1)
                    {
                        if (LicenseKeyManage.Instance.GetCheckRegistKeyInfo(regkey, ref PccpuId,
                            ref ModelCode, ref PcsrlNo, ref PdevMac) == true)
                        {
                            // Groups the first 16 characters in fours, so AAAABBBBCCCCDDDD becomes
                            // AAAA-BBBB-CCCC-DDDD. A key shorter than 16 characters throws and
                            // ends the loop.
                            string regkstr = regkey.Substring(0, 4) + "-" +
                                        regkey.Substring(4, 4) + "-" +
                                        regkey.Substring(8, 4) + "-" +
                                        regkey.Substring(12, 4);

                            LicenseKeyManage.Instance.GetProductNoFromModelCode(ModelCode, ref PdevModelPartNo);

                            DataRow item = MainWindow.licTable.NewRow();

                            item["RegKey"] = regkstr;
                            if (LicenseKeyManage.Instance.GetProductNoFromModelCode(ModelCode, ref PdevModelPartNo) == true)
                            {}
                            item["ModelName"] = model;
                            item["ActFlag"] = actf;
                            // The status text comes from the stpMsg03010 resource.
                            item["Actsts"] = Properties.Resources.stpMsg03010 ;

                            MainWindow.licTable.Rows.Add(item);
                        }
                    }
                    rno++;
                }
                rtc = true;
            }
            catch (Exception ex)
            {
                emsg = ex.Message;
            }
            return rtc;
        }


    }
}
