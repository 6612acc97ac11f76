/*
 * Manages a DataTable that holds AliveID values through one shared instance. Call
 * nodeErrorTableRegist once per table. Rows are then added with nodeErrorTableAdd and removed with
 * nodeErrorTableDel. The two nodeErrorCheck overloads ask whether one id, or any id, is present.
 * Add, delete and check print an exception to the console and return false instead of throwing.
 */
using System;
using System.Data;

namespace CydeRio.Utilities.DataTableUnit
{
    class DtNodeErrorTable
    {
        static DtNodeErrorTable instance;
        /// <summary>
        /// Created on first read of the property and reused afterwards; each DataTable passed to
        /// the methods stays with the caller.
        /// </summary>
        public static DtNodeErrorTable Instance
        {
            get
            {
                if (DtNodeErrorTable.instance == null)
                {
                    DtNodeErrorTable.instance = new DtNodeErrorTable();
                }
                return DtNodeErrorTable.instance;
            }
        }


        //-------------------------------------------------------------------------------------
        // 機器エラーテーブル
        //-------------------------------------------------------------------------------------
        public void nodeErrorTableRegist(DataTable dTable)
        {
            // Adds the column that the add, delete and check methods rely on; calling this twice
            // on one table throws, because the column name already exists.
            dTable.Columns.Add("AliveID", typeof(Int64));

            nodeErrorTableInit(dTable);
        }

        public void nodeErrorTableInit(DataTable dTable)
        {
            DTableCommon.Instance.dTableInit(dTable);
        }

        public bool nodeErrorTableAdd(DataTable dTable, Int64 aid)
        {
            bool blRtn = false;

            try
            {
                var newRow = dTable.NewRow();

                newRow["AliveID"] = aid;
                dTable.Rows.Add(newRow);
                blRtn = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return blRtn;
        }

        public bool nodeErrorTableDel(DataTable dTable, Int64 aid)
        {
            bool blRtn = false;

            try
            {
                // The filter is built as text, so an id of 42 gives AliveID=42 and -7 gives
                // AliveID=-7; every matching row is deleted, so repeated ids all go.
                DataRow[] views = dTable.Select("AliveID=" + aid.ToString());

                if (views.Length > 0)
                {
                    foreach (DataRow deleteRow in views)
                    {
                        if (deleteRow.RowState != DataRowState.Deleted)
                        {
                            deleteRow.Delete();
                        }
                    }
                    // AcceptChanges removes the deleted rows for good and also commits any other
                    // pending edits in the table; RejectChanges in the catch likewise undoes all
                    // pending edits, not just these deletes.
                    dTable.AcceptChanges();
                    blRtn = true;
                }
                else
                {
                    // No match still counts as success, so deleting an absent id returns true.
                    blRtn = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                dTable.RejectChanges();
            }

            return blRtn;
        }

        public bool nodeErrorCheck(DataTable dTable, Int64 aid)
        {
            bool blRtn = false;

            try
            {
                DataRow[] views = dTable.Select("AliveID=" + aid.ToString());

                if (0 < views.Length)
                {
                    blRtn = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return blRtn;
        }

        public bool nodeErrorCheck(DataTable dTable)
        {
            bool blRtn = false;

            try
            {
                if(0 < dTable.Rows.Count)
                {
                    blRtn = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return blRtn;
        }
    }
}
