/*
 * Clears the rows of a DataTable while keeping its columns, for the other table helpers that hold
 * or receive tables.
 */
using System;
using System.Data;

namespace TELRARA900UtilityTool.Utility
{
    class DtCommon
    {
        static DtCommon instance;
        public static DtCommon Instance 
        {
            get
            {
                if (instance == null)
                {
                    instance = new DtCommon();
                }
                return instance;
            }
        }

        /// <summary>
        /// Data Table을 Init한다.
        /// </summary>
        public void dTableInit(System.Data.DataTable dTable)
        {
            if (dTable != null)
            {
                DataRow[] allRows;
                try
                {
                    // Select gives an array snapshot, so rows can be removed without editing the
                    // collection being looped over. A null table is ignored and any exception is
                    // swallowed, which can leave rows behind.
                    allRows = dTable.Select();
                    Array.ForEach(allRows, row => dTable.Rows.Remove(row));
                }
                catch (System.Exception)
                {
                    //do nothing
                }

                allRows = null;
            }
        }



        public void dTableError(string msg)
        {
        }
    }
}
