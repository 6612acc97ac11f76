/*
 * Loads license rows from the OMM database on a given server and copies them into two tables.
 * Every row goes to LicInfoTable with a running number. Rows that are active and whose key passes
 * LicenseKeyManage's check also go to MainWindow.licTable for display. licenseLoadFromDB owns the
 * connection and hands the reader to licenseDataSet, which reads it to the end.
 */
using System;
using System.Data.Common;
using Npgsql;
using TELRARA900VersionUp.Utilities.DataBaseUnit;
using TELRARA900VersionUp.Utilities.DataTableUnit;
using TELRARA900VersionUp.Utilities.KMSUnit;

namespace TELRARA900Startup.Utilities.SystemUnit
{
    class LicenseManagement
    {
        #region インスタンス生成

        private static LicenseManagement instance;
        public static LicenseManagement Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LicenseManagement();
                }
                return instance;
                
            }
        }

        #endregion

        public bool licenseLoadFromDB(string ipa, ref string emsg)
        {
            bool ret = false;
            string dbName = "OMM";

            NpgsqlConnection conn = null;
            try
            {
                if (DbConnect.Instance.ConnectPostgre(ipa, dbName, ref conn))
                {
                    NpgsqlDataReader dr = null;
                    if (DbLicenseInfo.Instance.licenseInfoGet(conn, ref dr))
                    {
                        licenseDataSet(dr, ref emsg);
                    }
                    // ret shows only that the connection opened. A failed query, or a read error
                    // inside licenseDataSet, still returns true, and any read error is left in
                    // emsg.
                    ret = true;
                }
            }
            catch (Exception ex)
            {
            }

            // Closed after the try block, so the connection is released whether the read succeeded
            // or threw.
            if (conn != null)
            {
                DbConnect.Instance.ClosePostgre(conn);
            }

            return ret;
        }

        private bool licenseDataSet(NpgsqlDataReader dr, ref string emsg)
        {
            bool ret = false;

            try
            {
                // Running number for LicInfoTable, starting at 1 and counting every row read,
                // including rows not added to licTable.
                int number = 1;
                while (dr.Read())
                {
                    string regKey;
                    short licAct;
                    string vkey;
                    string modelCode;
                    short contents;

                    // RegKey
                    string getStr = "";
                    // Only RegKey may be null, and it then becomes an empty string. The other
                    // columns are cast directly, so a DBNull or a non-smallint value in column 2
                    // or 5 throws. That ends the loop with emsg set, and rows already added stay
                    // in the tables.
                    if (!dr.IsDBNull(1))
                    {
                        getStr = (string)dr.GetValue(1);
                    }
                    regKey = getStr;

                    // ActFlag
                    licAct = (short)dr.GetValue(2);

                    // ProductNo → vKey
                    vkey = (string)dr.GetValue(3);

                    // CnntNo --> modelCode
                    modelCode = (string)dr.GetValue(4);

                    // PrimaryFlg --> contents
                    contents = (short)dr.GetValue(5);

                    LicInfoTable.Instance.licenseInfoTableAdd(number,
                                regKey, licAct, vkey, modelCode, contents, "", "", "", "", "");

                    // keyname, kind, modelname, productNo
                    string keyname = string.Empty;
                    string kind = string.Empty;
                    string modelname = string.Empty;
                    string productNo = string.Empty;
                    string pno = string.Empty;
                    if (licAct == 1)
                    {
                        if (LicenseKeyManage.Instance.GetCheckRegistKeyInfo(regKey,
                                ref keyname, ref kind, ref modelname, ref productNo))
                        {
                            // Needs a key of at least 16 characters, or Substring throws and ends
                            // the whole loop. Example: "ABCD1234EFGH5678" becomes
                            // "ABCD-1234-EFGH-5678".
                            string buff = regKey.Substring(0, 4) + "-" + regKey.Substring(4, 4) + "-" + regKey.Substring(8, 4) + "-" + regKey.Substring(12, 4);
                            LicenseKeyManage.Instance.GetProductNoFromModelCode(kind, ref pno);
                            System.Data.DataRow newRec = MainWindow.licTable.NewRow();
                            newRec["RegKey"] = buff;
                            LicenseKeyManage.Instance.GetProductNoFromModelCode(kind, ref pno);
                            // The ModelName cell takes vkey, which was read from column 3.
                            newRec["ModelName"] = vkey;
                            newRec["ActFlag"] = licAct;
                            newRec["Actsts"] = TELRARA900Startup.Properties.Resources.stpMsg03010;
                            MainWindow.licTable.Rows.Add(newRec);
                        }
                    }

                    number++;
                }
                ret = true;
            }
            catch (Exception ex)
            {
                emsg = ex.Message;
            }

            return ret;
        }
    }
}
