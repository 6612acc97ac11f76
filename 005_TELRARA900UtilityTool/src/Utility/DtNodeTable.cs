/*
 * Holds one in-memory DataTable of nodes, each row holding a server ID, node number and server IP.
 * nodeTableRegist must run first to build the columns and empty the table. nodeTableAdd appends
 * rows and nodeTableGet hands out a full copy, so callers cannot change the shared table.
 */
using System;
using System.Data;

namespace TELRARA900UtilityTool.Utility
{
    class DtNodeTable
    {
        public const string DEF_SERVER_ID = "ServerId";
        public const string DEF_NODE_NO = "NodeNo";
        /// <summary>
        /// Same column name as DtCamRcvTable.DT_SERVER_IP.
        /// </summary>
        public const string DEF_IP_ADDRESS = "ServerIpa";

        private static DtNodeTable instance;
        public static DtNodeTable Instance 
        {
            get
            {
                if (instance == null)
                {
                    instance = new DtNodeTable();
                }
                return instance;
            }
        }
        private DataTable nodeTable;

        /// <summary>
        /// Node 정보 DataTable 구조로 생성
        /// </summary>
        public void nodeTableRegist()
        {
            nodeTable = new DataTable();
            nodeTable.Columns.Add(DEF_SERVER_ID, typeof(Int64));
            nodeTable.Columns.Add(DEF_NODE_NO, typeof(Int16));
            nodeTable.Columns.Add(DEF_IP_ADDRESS, typeof(string));

            nodeTableInit();
        }

        /// <summary>
        /// Node 정보  DataTable을 Init 
        /// </summary>
        public void nodeTableInit()
        {
            // Does nothing before nodeTableRegist. Otherwise it removes rows from a Select
            // snapshot, swallowing any exception.
            if (nodeTable != null)
            {
                DataRow[] allRows;
                try
                {
                    allRows = nodeTable.Select();
                    Array.ForEach(allRows, row => nodeTable.Rows.Remove(row));
                }
                catch (Exception)
                {
                    //do nothing
                }

                allRows = null;
            }
        }


        /// <summary>
        /// Node 정보 DataTable Get 
        /// </summary>
        public bool nodeTableGet(ref DataTable tmpTable)
        {
            bool bRet = false;

            if (nodeTable != null)
            {
                // Returns false, leaving tmpTable as passed, before nodeTableRegist has run.
                tmpTable = nodeTable.Copy();
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Node 정보 DataTable에 add
        /// </summary>
        public bool nodeTableAdd(Int64 svId, Int16 nodeNo, string svIpa)
        {   
            // Nothing is caught here, so before nodeTableRegist the null table throws. Rows are
            // appended without a duplicate check, and true is the only value returned.
            DataRow newRow = nodeTable.NewRow();
            newRow[DEF_SERVER_ID] = svId;
            newRow[DEF_NODE_NO] = nodeNo;
            newRow[DEF_IP_ADDRESS] = svIpa;
            nodeTable.Rows.Add(newRow);

            return true;
        }
    }
}
