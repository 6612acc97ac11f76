/*
 * Keeps a caller-owned DataTable of AliveID values, one row per node alive ID in error, and
 * answers whether a given ID or any ID is present. nodeErrorTableRegist adds the single Int64
 * column and must run before Add, Del or Check. Every method works on the table passed in, so the
 * singleton holds no state of its own.
 */
using System;
using System.Data;

namespace TELRARA900UtilityTool.Utility.DataTableUnit
{
    class DtNodeErrorTable
    {
        private static DtNodeErrorTable instance;
        public static DtNodeErrorTable Instance 
        {
            get
            {
                if (instance == null)
                {
                    instance = new DtNodeErrorTable();
                }
                return instance;
            }
        }

        /// <summary>
        /// Node alive error 확인 data DataTable 구조로 생성
        /// </summary>
        public void nodeErrorTableRegist(System.Data.DataTable dTable)
        {
            // Adding the same column twice throws, uncaught here, so call this once per table.
            dTable.Columns.Add("AliveID", typeof(Int64));
            nodeErrorTableInit(dTable);
        }

        /// <summary>
        /// Node alive error 확인 data DataTable을 Init 
        /// </summary>
        public void nodeErrorTableInit(System.Data.DataTable dTable)
        {
            DtCommon.Instance.dTableInit(dTable);
        }

        /// <summary>
        /// Node alive error 확인 data DataTable에 add
        /// </summary>
        public bool nodeErrorTableAdd(System.Data.DataTable dTable, long aid)
        {
            bool bRet = false;
            try
            {
                DataRow newRow = dTable.NewRow();
                newRow["AliveID"] = aid;
                dTable.Rows.Add(newRow);
                bRet = true;
            }
            catch(Exception e)
            {
                // Failures, such as a table without the AliveID column, are only printed to the
                // console and reported as false.
                Console.WriteLine("nodeErrorTableAdd: " + e.Message);
            }

            return bRet;
        }

        /// <summary>
        /// Node alive error 확인 data DataTable에 delete
        /// </summary>
        public bool nodeErrorTableDel(System.Data.DataTable dTable, long aid)
        {
            bool bRet = false;

            try
            {
                // The filter is built from the number, e.g. aid 42 gives "AliveID=42", and every
                // matching row is taken, so duplicates are all removed.
                DataRow[] deleteRow = dTable.Select("AliveID=" + aid);

                if (deleteRow.Length > 0)
                {
                    foreach (DataRow dr in deleteRow)
                    {
                        if (dr.RowState != DataRowState.Deleted)
                        {
                            dr.Delete();
                        }
                    }
                    // Commits the deletions so the rows leave Rows for good. This also commits any
                    // other pending change in the table, such as rows added by nodeErrorTableAdd.
                    dTable.AcceptChanges();

                    bRet = true;
                }
                else
                {
                    // An ID that is not in the table counts as success.
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("nodeErrorTableDel: " + e.Message);
                // Rolls back every uncommitted change in the table, not only those made by this
                // call.
                dTable.RejectChanges();
            }

            return bRet;
        }

        /// <summary>
        /// Node alive error chack method
        /// </summary>
        public bool nodeErrorCheck(System.Data.DataTable dTable, long aid)
        {
            bool bRet = false;

            try
            {
                DataRow[] selRow = dTable.Select("AliveID=" + aid);

                if (selRow.Length > 0)
                {
                    bRet = true;
                }
            }
            catch(Exception e)
            {
                Console.WriteLine("nodeErrorCheck("+ aid + "): " + e.Message);
            }

            return bRet;
        }


        /// <summary>
        /// Node alive error chack method
        /// </summary>
        public bool nodeErrorCheck(System.Data.DataTable dTable)
        {
            bool bRet = false;

            try
            {
                // True when any alive ID is recorded, that is, at least one node is in error.
                if (dTable.Rows.Count > 0)
                {
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("nodeErrorCheck: " + e.Message);
            }

            return bRet;
        }
    }
}
